// Stand-in for the LinkedIn site (a server, not reachable here): answers in-process every
// https://www.linkedin.com/... request of the WebBrowser stand-in, from a data file of accounts and
// members (path from LINKEDIN_STANDIN_DATA, else linkedin-standin.json beside the exe). It keeps
// one signed-in session; without it every page but the login page sends to the login page.
#if !WINDOWS
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LinkedinLeadExtractor
{
	internal static class LinkedInStandIn
	{
		private const string Site = "https://www.linkedin.com";
		private const int PageSize = 10;

		private class Account
		{
			public string Email = "";
			public string Password = "";
			public bool SalesNavigator;
		}

		private class Member
		{
			public string Id = "", Token = "", FirstName = "", LastName = "", Title = "", Company = "", Location = "", Industry = "";
			public string Email = "", Phone = "", Twitter = "", Messenger = "", Address = "", PublicProfileUrl = "", Summary = "";
			public List<string> Websites = new List<string>();
			public List<string> Skills = new List<string>();
			public int Connections;
			public bool OutOfNetwork;
		}

		private class Data
		{
			public List<Account> Accounts = new List<Account>();
			public List<Member> Members = new List<Member>();
		}

		private static string loadedPath;
		private static Data data;
		private static Account session;

		/// <summary>
		/// Answers one request. A redirect changes url to where it leads, as a browser shows it.
		/// </summary>
		public static string Request(ref Uri url, string postData)
		{
			LoadData();
			for (int redirects = 0; ; redirects++)
			{
				string location;
				string html = Answer(url, postData, out location);
				if (location == null || redirects == 10)
				{
					return html;
				}
				url = new Uri(new Uri(Site), location);
				postData = null;
			}
		}

		private static void LoadData()
		{
			string path = Environment.GetEnvironmentVariable("LINKEDIN_STANDIN_DATA");
			if (string.IsNullOrEmpty(path))
			{
				path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "linkedin-standin.json");
			}
			if (path != loadedPath)
			{
				data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(path));
				loadedPath = path;
				session = null;
			}
		}

		private static string Answer(Uri url, string postData, out string location)
		{
			location = null;
			string path = url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
			Dictionary<string, string> query = Parse(url.Query.TrimStart('?'));
			if (path == "/uas/login")
			{
				return LoginPage("", "", "");
			}
			if (path == "/uas/login-submit")
			{
				return Submit(Parse(postData ?? ""), out location);
			}
			if (path == "/uas/logout")
			{
				session = null;
				location = "/uas/login";
				return "";
			}
			if (session == null)
			{
				location = "/uas/login?session_redirect=" + Uri.EscapeDataString(url.ToString());
				return "";
			}
			if (path == "" || path == "/home")
			{
				if (path == "")
				{
					location = "/home";
				}
				return Page("Welcome! | LinkedIn", "<input type=\"hidden\" id=\"main-search-category\" name=\"category\" value=\"all\">\n<p>Welcome to LinkedIn. Search for people by keyword.</p>");
			}
			if (path.StartsWith("/sales"))
			{
				if (!session.SalesNavigator)
				{
					location = "/home";
					return "";
				}
				if (path == "/sales/search")
				{
					return SalesResults(Get(query, "keywords"), Number(Get(query, "start"), 0), Number(Get(query, "count"), PageSize));
				}
				if (path.StartsWith("/sales/profile/"))
				{
					return SalesProfile(Uri.UnescapeDataString(url.AbsolutePath.Substring("/sales/profile/".Length)).Split(',')[0]);
				}
				return Page("Sales Navigator", "<form action=\"/sales/search\" method=\"get\"><input name=\"keywords\" value=\"\"></form>\n<p>Sales Navigator: search for leads by keyword.</p>");
			}
			if (path == "/vsearch/f" || path == "/vsearch/p")
			{
				return Results(Get(query, "keywords"), Number(Get(query, "page_num"), 1));
			}
			if (path == "/profile/view")
			{
				return Profile(Get(query, "id").Split(',')[0]);
			}
			return Page("Page Not Found | LinkedIn", "<p>This page doesn't exist.</p>");
		}

		private static string Submit(Dictionary<string, string> form, out string location)
		{
			location = null;
			string email = Get(form, "session_key").Trim();
			Account account = data.Accounts.FirstOrDefault(a => a.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
			if (account == null)
			{
				return LoginPage(email, "Hmm, we don't recognize that email. Please try again.", "");
			}
			if (account.Password != Get(form, "session_password"))
			{
				return LoginPage(email, "", "Hmm, that's not the right password. Please try again.");
			}
			session = account;
			location = "/home";
			return "";
		}

		private static string LoginPage(string email, string emailError, string passwordError)
		{
			return Page("Sign In | LinkedIn",
				"<form action=\"/uas/login-submit\" method=\"post\">\n" +
				"<label>Email</label><input id=\"session_key-login\" name=\"session_key\" value=\"" + Encode(email) + "\">\n" +
				(emailError != "" ? "<span id=\"session_key-login-error\">" + Encode(emailError) + "</span>\n" : "") +
				"<label>Password</label><input id=\"session_password-login\" name=\"session_password\" type=\"password\" value=\"\">\n" +
				(passwordError != "" ? "<span id=\"session_password-login-error\">" + Encode(passwordError) + "</span>\n" : "") +
				"<input type=\"submit\" id=\"btn-primary\" value=\"Sign in\">\n</form>");
		}

		private static List<Member> Matching(string keyword)
		{
			string word = keyword.Trim().ToLowerInvariant();
			return data.Members.Where(m => word != "" && new[] { m.FirstName, m.LastName, m.Title, m.Company, m.Location, m.Industry }
				.Concat(m.Skills).Any(field => field.ToLowerInvariant().Contains(word))).ToList();
		}

		private static string Results(string keyword, int page)
		{
			List<Member> found = Matching(keyword);
			StringBuilder body = new StringBuilder(SearchForm(keyword) + "\n<p>" + found.Count + " results</p>\n<ol id=\"results\">\n");
			foreach (Member m in found.Skip((page - 1) * PageSize).Take(PageSize))
			{
				string link = Site + "/profile/view?id=" + m.Id + "&authType=" + (m.OutOfNetwork ? "OUT_OF_NETWORK" : "NAME_SEARCH") + "&trk=vsrp_people_res_name";
				body.Append("<li><a href=\"" + Encode(link) + "\">" + Encode(m.FirstName + " " + m.LastName) + "</a> " + Encode(m.Title + " at " + m.Company) + "</li>\n");
			}
			body.Append("</ol>\n<div class=\"pagination\">");
			for (int other = 1; other <= Pages(found.Count); other++)
			{
				if (other != page)
				{
					body.Append("<a href=\"" + Encode(Site + "/vsearch/p?keywords=" + Uri.EscapeDataString(keyword) + "&page_num=" + other) + "\">" + other + "</a> ");
				}
			}
			return Page("Search | LinkedIn", body.Append("</div>").ToString());
		}

		private static string Profile(string id)
		{
			Member m = data.Members.FirstOrDefault(member => member.Id == id);
			if (m == null)
			{
				return Page("Profile Not Found | LinkedIn", "<p>This profile is not available.</p>");
			}
			List<string> parts = new List<string>
			{
				"<div id=\"name\">" + Encode(m.FirstName + " " + m.LastName) + "</div>",
				"<div id=\"headline\">" + Encode(m.Title + " at " + m.Company) + "</div>",
				"<div id=\"location\">Location\n" + Encode(m.Location) + "\nIndustry\n" + Encode(m.Industry) + "</div>",
				"<div id=\"overview-summary-current\"><span>Current</span><span>" + Encode(m.Company) + "</span></div>",
				m.Email != "" ? "<div id=\"email\">" + Encode(m.Email) + "</div>" : "",
				"<div id=\"phone-view\">" + Encode(m.Phone) + "</div>",
				"<div id=\"im-view\">" + Encode(m.Messenger) + "</div>",
				"<div id=\"twitter-view\">" + Encode(m.Twitter) + "</div>",
				"<div id=\"address-view\">" + Encode(m.Address) + "</div>",
				"<div id=\"website\">" + string.Concat(m.Websites.Select(w => "<a href=\"" + Encode("/redir/redirect?url=" + Uri.EscapeDataString(w) + "&urlhash=" + m.Token) + "\">" + Encode(w) + "</a>")) + "</div>",
				"<ul class=\"skills-section\">" + string.Concat(m.Skills.Select(s => "<li>" + Encode(s) + "</li>")) + "</ul>",
				"<div class=\"member-connections\"><strong>" + (m.Connections > 500 ? "500+" : m.Connections.ToString()) + "</strong> connections</div>",
				"<dl class=\"public-profile\"><dt>Public Profile</dt><dd><a href=\"" + Encode(m.PublicProfileUrl) + "\" class=\"view-public-profile\">" + Encode(m.PublicProfileUrl) + "</a></dd></dl>",
				"<p class=\"summary\">" + Encode(m.Summary) + "</p>"
			};
			return Page(m.FirstName + " " + m.LastName + " | LinkedIn", string.Join("\n", parts));
		}

		private static string SalesResults(string keyword, int start, int count)
		{
			List<Member> found = Matching(keyword);
			StringBuilder body = new StringBuilder("<form action=\"/sales/search\" method=\"get\"><input id=\"filter-by-keywords\" name=\"keywords\" value=\"" + Encode(keyword) + "\"></form>\n<ul id=\"results\">\n");
			foreach (Member m in found.Skip(start).Take(count))
			{
				string link = Site + "/sales/profile/" + m.Id + "%2C" + m.Token + "%2CNAME_SEARCH?authType=" + (m.OutOfNetwork ? "OUT_OF_NETWORK" : "NAME_SEARCH");
				body.Append("<li><a href=\"" + Encode(link) + "\">" + Encode(m.FirstName + " " + m.LastName) + "</a> " + Encode(m.Title) + "</li>\n");
			}
			body.Append("</ul>\n<div class=\"pagination\">");
			for (int page = 1; page <= Pages(found.Count); page++)
			{
				if ((page - 1) * count != start)
				{
					body.Append("<a href=\"" + Encode(Site + "/sales/search?keywords=" + Uri.EscapeDataString(keyword) + "&start=" + (page - 1) * count + "&count=" + count + "#page=" + page) + "\">" + page + "</a> ");
				}
			}
			return Page("Sales Navigator Search", body.Append("</div>").ToString());
		}

		private static string SalesProfile(string id)
		{
			Member m = data.Members.FirstOrDefault(member => member.Id == id);
			if (m == null)
			{
				return Page("Sales Navigator", "<p>This profile is not available.</p>");
			}
			JObject json = new JObject(
				new JProperty("profile", new JObject(
					new JProperty("firstName", m.FirstName), new JProperty("lastName", m.LastName), new JProperty("headline", m.Title),
					new JProperty("location", m.Location), new JProperty("industry", m.Industry), new JProperty("numConnections", m.Connections),
					new JProperty("publicProfileUrl", m.PublicProfileUrl))),
				new JProperty("currentPosition", new JObject(new JProperty("companyName", m.Company))),
				new JProperty("contactInfo", new JObject(
					new JProperty("emails", new JArray(m.Email != "" ? new[] { m.Email } : new string[0])), new JProperty("phones", new JArray(m.Phone)),
					new JProperty("twitterAccounts", new JArray(m.Twitter)), new JProperty("websites", new JArray(m.Websites)))),
				new JProperty("skills", new JArray(m.Skills)));
			return Page(m.FirstName + " " + m.LastName + " | Sales Navigator", "<h1>" + Encode(m.FirstName + " " + m.LastName) + "</h1>\n<code id=\"embedded-json\"><!--" + json.ToString(Formatting.None) + "--></code>");
		}

		private static string SearchForm(string keyword)
		{
			return "<form action=\"/vsearch/f\" method=\"get\"><input id=\"main-search-box\" name=\"keywords\" value=\"" + Encode(keyword) + "\"></form>";
		}

		private static string Page(string title, string body)
		{
			return "<html>\n<head><title>" + Encode(title) + "</title></head>\n<body>\n" + body + "\n</body>\n</html>";
		}

		private static int Pages(int results)
		{
			return (results + PageSize - 1) / PageSize;
		}

		private static string Encode(string text)
		{
			return WebUtility.HtmlEncode(text);
		}

		private static Dictionary<string, string> Parse(string text)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string pair in text.Split('&').Where(p => p != ""))
			{
				int equals = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((equals < 0 ? pair : pair.Substring(0, equals)).Replace('+', ' '));
				values[key] = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
			}
			return values;
		}

		private static string Get(Dictionary<string, string> values, string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : "";
		}

		private static int Number(string text, int fallback)
		{
			int number;
			return int.TryParse(text, out number) ? number : fallback;
		}
	}
}
#endif
