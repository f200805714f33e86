using LinkedInProcessorLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
	public partial class LinkedinLeadExtractor : Form
	{
		/// <summary>
		/// Indexes of the grid columns, in the order of Rows.Add.
		/// </summary>
		private enum GridColumns
		{
			profileLink = 0,
			firstName = 1,
			lastName = 2,
			email = 3,
			phone = 4,
			twitter = 5,
			messenger = 6,
			location = 12
		}

		private string fromStr = "";
		private ConcurrentDictionary<string, object> allKeys = new ConcurrentDictionary<string, object>();
		private int lastPageTotal;
		private int fromPageTotal;
		private RegData activationState = clsGlobalVariable.CheckGridVals();
		private bool checkInternetActivationMessage;
		private bool needToCheckActivation;
		private int resultsFound;
		private readonly object activationLock = new object();
		private readonly string closeMessageDlg = "The demo version extracts up to 100 contacts in a search. Please activate Linkedin Lead Extractor to extract all the contacts.";
		private bool _outOfNetwork = true;
		private bool _dontCrawlTwice;
		private bool _autoSaveData = true;
		private int _iDelay;
		private bool _saveHistory;
		private bool _emailAnyLoc;
		private int _autoSaveNumRecords = 10;
		private int lastAutoSavedRowPos;
		private StreamWriter _autoSaveFile;
		private StreamWriter historyAutoSaveFile;
		private string profilePageUrl = "";
		private string email = "";
		private string imAccount = "";
		private string connections = "";
		private string fullname = "";
		private string fname = "";
		private string lname = "";
		private string phone = "";
		private string address = "";
		private string twitter = "";
		private string title = "";
		private string company = "";
		private string location = "";
		private string industry = "";
		private string profileUrl = "";
		private string skills = "";
		private string websites = "";
		private bool stopRequested;
		private readonly Brush rowNumberBrush = new SolidBrush(Color.Black);
		private bool jumpToFromPage;
		private readonly object stopLock = new object();
		private readonly AdvancedSettings advancedSettings = new AdvancedSettings();
		private StreamWriter logWriter;
		private readonly object timerLock = new object();
		private bool timerRunning;
		private Thread timerThread;
		private Stopwatch stopwatch;
		private bool userCancelled;
		private int fromPageFirstTime;
		private readonly Regex linkRegex = new Regex("/redir/redirect\\?url=[^\"'<>\\s]+");
		private bool _is_Demo;
		private readonly object MyLock = new object();
		private readonly string registerHost = ConfigurationManager.AppSettings["registerHost"];
		private string registerQuery = "?key=";
		private readonly int iCheckOnlineInterval = 3600000;
		private readonly Filter _frmFilter = new Filter();
		private bool _isBusyAutoSave;
		private bool _dontshowRegForm;

#if WINDOWS
		[DllImport("kernel32")]
		private static extern int GetPrivateProfileString(string section, string key, string def, byte[] retVal, int size, string filePath);

		[DllImport("kernel32")]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
#endif

		public LinkedinLeadExtractor()
		{
			InitializeComponent();
			LoadSettings();
			LoadHistory();
			NavigateToLogin();
		}

		/// <summary>
		/// Enables or disables the controls that start or shape a search; Stop stays enabled.
		/// </summary>
		private void EnableSearchControls(bool enable)
		{
			btn_search.Enabled = enable;
			btn_extract.Enabled = enable;
			btn_logout.Enabled = enable;
			cmb_content.Enabled = enable;
			txt_keyword.Enabled = enable;
			txt_from.Enabled = enable;
			txt_to.Enabled = enable;
			chkExtractFromHistory.Enabled = enable;
		}

		private void Clear_lbls()
		{
			lbl_status.Text = "";
			lbl_time.Text = "";
			lblPage.Text = "";
		}

		/// <summary>
		/// Saves the search settings, then opens the people search for the keyword in mainBrowser and waits
		/// for it; nothing is opened when extracting from history or when the keyword is empty.
		/// </summary>
		private void SearchText()
		{
			SaveSettings();
			if (chkExtractFromHistory.Checked || txt_keyword.Text.Trim() == "")
			{
				return;
			}
			string keyword = Uri.EscapeDataString(txt_keyword.Text.Trim());
			mainBrowser.Navigate(cmb_content.SelectedIndex == 1 ? "https://www.linkedin.com/sales/search?keywords=" + keyword : "https://www.linkedin.com/vsearch/f?keywords=" + keyword);
			while (mainBrowser.ReadyState != WebBrowserReadyState.Complete)
			{
				Thread.Sleep(500);
				Application.DoEvents();
			}
		}

		/// <summary>
		/// From history, opens the saved profiles and ends the run; otherwise the "Search" branch
		/// of webBrowser_DocumentCompleted starts the walk of resultsBrowser through
		/// resultsBrowser_DocumentCompleted and ProcessPeoplePage.
		/// </summary>
		private void StartMyTimerStandard()
		{
			jumpToFromPage = true;
			if (chkExtractFromHistory.Checked)
			{
				OpenHistoryProfiles();
				IsTimerRunning(true);
				MessageBox.Show("Lead Extraction has Finished");
				EnableSearchControls(true);
				return;
			}
			webBrowser_DocumentCompleted(mainBrowser, null);
		}

		private void StartSaveThread()
		{
			new Thread(() =>
			{
				if (lastAutoSavedRowPos == 0)
				{
					SaveGridResultsFst();
				}
				SaveGridResultsTimer();
			}).Start();
		}

		private void B4AAA()
		{
			try
			{
				registerQuery += get_machine_key();
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		private void resetLCounter(object sender, EventArgs e)
		{
			lbl_contacts.Text = "Contacts Found: " + Math.Max(0, dgvResults.RowCount - 1);
		}

		private void Search_Click(object sender, EventArgs e)
		{
			try
			{
				this.Clear_lbls();
				this.userCancelled = false;
				if (this.txt_from.Text == "")
				{
					MessageBox.Show(this.Parent, "'From' field is empty. Please enter start page number", "Input data error");
					this.txt_from.Focus();
				}
				else if (this.txt_to.Text == "")
				{
					MessageBox.Show(this.Parent, "'To' field is empty. Please enter end page number", "Input data error");
					this.txt_to.Focus();
				}
				else if (Convert.ToInt32(this.txt_from.Text) > Convert.ToInt32(this.txt_to.Text))
				{
					MessageBox.Show(this.Parent, "'From' page number must be less than 'To' page number", "Input data error");
					this.txt_from.Focus();
				}
				else
				{
					this.userCancelled = true;
					this.fromPageTotal = Convert.ToInt32(this.txt_from.Text);
					this.lastPageTotal = Convert.ToInt32(this.txt_to.Text);
					this.fromPageFirstTime = this.lastPageTotal;
					if (clsGlobalVariable.IsInternetAvailable() == 0)
					{
						this.lbl_status.Text = "Internet is not available";
					}
					else
					{
						this.lbl_status.Text = "Internet is available";
						if (this.SetIsDemo(0))
						{
							MessageBox.Show(this.Parent, "Your registration has been canceled due to refunding amount or any reason. Your software copy will not work properly." + Environment.NewLine + "Please contact support@vendor.example with your purchase information.", "Registeraton Cancelled");
						}
						else
						{
							this.needToCheckActivation = true;
							this.checkInternetActivationMessage = false;
							if (clsGlobalVariable.IsInternetAvailable() == 0)
							{
								MessageBox.Show("Internet connection is not available. Please check your internet connection.", "Internet Failure", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							else if (this.mainBrowser != null)
							{
								HtmlDocument doc = this.mainBrowser.Document;
								if (!(doc == null))
								{
									this.StopFlag(true, false);
									// Index 1 reads the keyword from the filter box and uses
									// ProcessResultsPage. Other choices try the main search box, then
									// the advanced keywords box, and use StartMyTimerStandard.
									if (this.cmb_content.SelectedIndex == 1)
									{
										HtmlElement keywordBox = doc.GetElementById("filter-by-keywords");
										if (keywordBox != null)
										{
											this.txt_keyword.Text = keywordBox.GetAttribute("value");
										}
										this.SearchText();
										this.fromStr = "Search";
										this.timerRunning = true;
										this.timerThread = new Thread(this.ShowTimerProcess);
										this.timerThread.Start();
										this.EnableSearchControls(false);
										this.ProcessResultsPage();
									}
									else
									{
										HtmlElement searchBox = doc.GetElementById("main-search-box");
										if (searchBox != null)
										{
											this.txt_keyword.Text = searchBox.GetAttribute("value");
										}
										if (this.txt_keyword.Text == "")
										{
											HtmlElement advancedBox = doc.GetElementById("advs-keywords");
											if (advancedBox != null)
											{
												this.txt_keyword.Text = advancedBox.GetAttribute("value");
											}
										}
										this.SearchText();
										this.fromStr = "Search";
										this.timerRunning = true;
										this.timerThread = new Thread(this.ShowTimerProcess);
										this.timerThread.Start();
										this.EnableSearchControls(false);
										this.StartMyTimerStandard();
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.catch_exception(ex);
			}
		}

		/// <summary>
		/// The read and the optional stop happen under one lock, so a stop is visible to the next
		/// check on any thread.
		/// </summary>
		private bool IsTimerRunning(bool stop = false)
		{
			bool lockTaken = false;
			bool running;
			object lockObject = null;
			try
			{
				Monitor.Enter(lockObject = this.timerLock, ref lockTaken);
				if (stop)
				{
					this.timerRunning = false;
				}
				running = this.timerRunning;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
			return running;
		}

		/// <summary>
		/// Runs on its own thread and updates the label once a second until IsTimerRunning returns
		/// false. After a stop, the loop can still take up to one second to end.
		/// </summary>
		private void ShowTimerProcess()
		{
			this.stopwatch = new Stopwatch();
			this.stopwatch.Start();
			while (this.IsTimerRunning(false))
			{
				this.TimerProcess();
				Thread.Sleep(1000);
			}
			this.stopwatch.Stop();
		}

		private void TimerProcess()
		{
			// Checked again so that no update is posted after a stop.
			if (!this.IsTimerRunning(false))
			{
				return;
			}
			TimeSpan elapsed = this.stopwatch.Elapsed;
			// For example, 1 hour, 2 minutes and 5 seconds shows as "Time Elapse: 01:02:05".
			// Whole days are not shown.
			string elapsedTime = String.Format("Time Elapse: {0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
			if (this.lbl_time.InvokeRequired)
			{
				// Invoke blocks this thread until the UI thread has run the update.
				this.lbl_time.Invoke(new MethodInvoker(() => { this.lbl_time.Text = elapsedTime; }));
			}
		}

		private void openLinkedIn_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			try
			{
				var browser = sender as WebBrowser;
				if (browser == null) return;
				browser.DocumentCompleted -= openLinkedIn_DocumentCompleted;
				HtmlDocument doc = browser.Document;
				if (doc == null) return;
				string url = mainBrowser.Url.ToString();
				// With the content choice at index 1, landing on a home URL without "sales" shows
				// the account-type warning.
				if (cmb_content.SelectedIndex == 1 && url.Contains("home") && !url.Contains("sales"))
				{
					MessageBox.Show("Seems that your LinkedIn Account is not sales navigator account.", "Account Type", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			try
			{
				var browser = sender as WebBrowser;
				if (browser == null) return;
				browser.DocumentCompleted -= webBrowser_DocumentCompleted;
				HtmlDocument doc = browser.Document;
				if (doc == null) return;
				if (fromStr == "Search")
				{
					String nextUrl = mainBrowser.Url.ToString();
					nextUrl = nextUrl.Replace("vsearch/f", "vsearch/p");
					if (mainBrowser.Document != null)
					{
						// Clicks only the first matching link, after a 500 ms pause.
						foreach (HtmlElement item in mainBrowser.Document.GetElementsByTagName("a").Cast<HtmlElement>().Where(IsSearchPeopleLink))
						{
							Thread.Sleep(500);
							item.InvokeMember("click");
							break;
						}
					}
					resultsBrowser.DocumentCompleted += resultsBrowser_DocumentCompleted;
					resultsBrowser.Navigate(nextUrl);
					// Waits for the navigation by polling every 500 ms. Application.DoEvents pumps
					// the message queue so the browser can finish loading on this UI thread, but
					// any other queued event handler can also run inside this loop.
					while (resultsBrowser.ReadyState != WebBrowserReadyState.Complete) { Thread.Sleep(500); Application.DoEvents(); }
					// Cleared so that later page loads do not repeat this step.
					fromStr = "";
				}
				else if (fromStr == "Login")
				{
					HtmlElement categoryBox = doc.GetElementById("main-search-category");
					if (categoryBox != null)
					{
						categoryBox.SetAttribute("value", "people");
					}
					HtmlElement errorElement = doc.GetElementById("session_key-login-error");
					string loginError = (errorElement != null) ? errorElement.InnerText : "";
					errorElement = doc.GetElementById("session_password-login-error");
					string passwordError = (errorElement != null) ? errorElement.InnerText : "";
					// The credentials are locked only when neither login error element has text.
					if (loginError == "" && passwordError == "")
					{
						txt_login.ReadOnly = true;
						txt_password.ReadOnly = true;
						btn_login.Enabled = false;
						btn_logout.Enabled = true;
						btn_search.Enabled = true;
						btn_extract.Enabled = true;
						resultsBrowser.Visible = false;
						mainBrowser.Visible = true;
						cmb_content.Enabled = true;
					}
					// These controls are enabled whether or not a login error was shown.
					foreach (Control control in splitContainer1.Panel2.Controls)
					{
						control.Enabled = true;
					}
					fromStr = "";
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		/// <summary>
		/// Takes the text between two fixed markers in the raw HTML. A marker found at index 0
		/// counts as absent, and the end marker is searched from the start of the document, so it
		/// must follow the start marker or the result is "". For example, with the start marker at
		/// 100 and 60 characters long and the end at 190, the result is Substring(160, 30).
		/// </summary>
		private string GetPublicProfileUrl(string html)
		{
			string text = "";
			try
			{
				int start = html.IndexOf("class=\"public-profile\"><dt>Public Profile</dt><dd><a href=\"");
				int markerLength = "class=\"public-profile\"><dt>Public Profile</dt><dd><a href=\"".Length;
				int end = html.IndexOf("\" class=\"view-public-profile\">");
				if (start > 0 && end > 0 && end - (start + markerLength) > 0)
				{
					text = html.Substring(start + markerLength, end - (start + markerLength));
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				return text;
			}
			return text;
		}

		private string GetCountry(string html)
		{
			string text = "";
			try
			{
				int start = html.IndexOf("<a href=\"/vsearch/p?countryCode=");
				int markerLength = "<a href=\"/vsearch/p?countryCode=".Length;
				int end = html.IndexOf("</a></span></dd><dt>");
				if (start > 0 && end > 0 && end - (start + markerLength) > 0)
				{
					text = html.Substring(start + markerLength, end - (start + markerLength));
					// Keeps only the text after the last '>', which drops the rest of the anchor
					// tag.
					text = text.Substring(text.LastIndexOf('>') + 1);
				}
			}
			catch (Exception)
			{
				return text;
			}
			return text;
		}

		private string GetHeadline(string html)
		{
			string text = "";
			try
			{
				int start = html.IndexOf("<div id=\"headline\" class=\"editable-item\"><p class=\"title\">");
				int markerLength = "<div id=\"headline\" class=\"editable-item\"><p class=\"title\">".Length;
				int end = html.IndexOf("</p></div></div><div class=\"demographic-info adr editable-item\"");
				if (start > 0 && end > 0 && end - (start + markerLength) > 0)
				{
					text = html.Substring(start + markerLength, end - (start + markerLength));
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				return text;
			}
			return text;
		}

		private string GetLastCompany(string html)
		{
			string text = "";
			try
			{
				int start = html.IndexOf("prof-exp-company-name\" dir=\"auto\">");
				int markerLength = "prof-exp-company-name\" dir=\"auto\">".Length;
				int end = html.IndexOf("</a></strong></span></h5></header>");
				if (start > 0 && end > 0 && end - (start + markerLength) > 0)
				{
					text = html.Substring(start + markerLength, end - (start + markerLength));
					// Drops everything up to the first '>' and then cuts at the next '<', leaving
					// only the link text.
					text = text.Substring(text.IndexOf('>') + 1);
					if (text.IndexOf('<') > 0)
					{
						text = text.Substring(0, text.IndexOf('<'));
					}
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				return text;
			}
			return text;
		}

		/// <summary>
		/// Group 1 is the '@' and group 2 the domain. IdnMapping.GetAscii throws on a domain it
		/// cannot map, and in that case an empty string is returned.
		/// </summary>
		private string EbscMailAt(System.Text.RegularExpressions.Match match)
		{
			try
			{
				System.Globalization.IdnMapping idn = new IdnMapping();
				string domain = match.Groups[2].Value;
				string asciiDomain = idn.GetAscii(domain);
				return match.Groups[1].Value + asciiDomain;
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
			return "";
		}

		private bool IsEBSCValidEmail(string email)
		{
			if (string.IsNullOrEmpty(email))
			{
				return false;
			}
			try
			{
				// The pattern starts at the first '@' and takes everything after it as the domain,
				// which EbscMailAt converts to its ASCII form. If that conversion fails, the whole
				// "@domain" part is replaced with an empty string and validation then fails.
				email = System.Text.RegularExpressions.Regex.Replace(email, "(@)(.+)$", EbscMailAt, System.Text.RegularExpressions.RegexOptions.None);
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				return false;
			}
			try
			{
				// The local part is either a quoted string or dot-separated characters that never
				// hold two dots in a row. The domain is either a bracketed IPv4 literal or dotted
				// labels ending in a 2 to 24 character top-level label.
				return System.Text.RegularExpressions.Regex.IsMatch(email, "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				return false;
			}
		}

		private string ExtractEmails(string text)
		{
			try
			{
				// Returns the first candidate that passes IsEBSCValidEmail, in lower case. It
				// returns "" when none pass or on any error.
				System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(text, "([a-zA-Z0-9_\\-\\.]+)@([a-zA-Z0-9_\\-\\.]+)\\.([a-zA-Z]{2,5})");
				for (int i = 0; i < matches.Count; i++)
				{
					if (IsEBSCValidEmail(matches[i].Groups[0].Value))
					{
						return matches[i].Groups[0].Value.ToLower();
					}
				}
			}
			catch (Exception)
			{
				return "";
			}
			return "";
		}

		private string ShowAllLinks(string html)
		{
			string newLinks = "";
			try
			{
				// Where is evaluated lazily, so each match is tested against the list as built so
				// far. A link already contained in that string is skipped.
				foreach (object item in linkRegex.Matches(html).Cast<object>().Where(o => !newLinks.Contains(o.ToString())))
				{
					string newLink = item.ToString().Replace("/redir/redirect?url=", "").Replace("%3A", ":").Replace("%2F", "/").Replace("%2E", ".").Replace("%20", " ");
					if (newLink.Contains("&urlhash"))
					{
						newLink = newLink.Substring(0, newLink.IndexOf("&urlhash"));
					}
					else if (newLink.Contains("&amp;urlhash="))
					{
						newLink = newLink.Substring(0, newLink.IndexOf("&amp;urlhash="));
					}
					newLinks += ((newLinks == "") ? newLink : " , " + newLink);
				}
			}
			catch (Exception)
			{
				return newLinks;
			}
			return newLinks;
		}

		private void profile_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			// All fields are cleared first so that no value carries over from the previous
			// profile.
			email = "";
			imAccount = "";
			connections = "";
			fullname = "";
			fname = "";
			lname = "";
			phone = "";
			address = "";
			twitter = "";
			title = "";
			company = "";
			location = "";
			industry = "";
			profileUrl = "";
			websites = "";
			skills = "";
			try
			{
				if (this.SetIsDemo(0))
				{
					this.StopFlag(true, false);
				}
				else if (this.checkInternetActivationMessage)
				{
					this.StopFlag(true, false);
				}
				else
				{
					WebBrowser webBrowser = sender as WebBrowser;
					if (!(webBrowser == null) && !(webBrowser.Document == null))
					{
						// Unsubscribing makes this handler run once per subscription rather than
						// on every later load in this browser.
						webBrowser.DocumentCompleted -= profile_DocumentCompleted;
						if (!this.StopFlag(false, false))
						{
							if (!(profilePageUrl == ""))
							{
								// A relative or malformed URL throws here, and the outer catch
								// then skips this profile.
								Uri uri = new Uri(profilePageUrl);
								string profileId = "";
								try
								{
									// ToDictionary throws on a repeated key. The catch then leaves
									// the profile id empty and extraction carries on.
									Dictionary<string, string> dictionary = uri.Query.Split('&').ToDictionary<string, string, string>(GetQueryKey, GetQueryValue);
									foreach (KeyValuePair<string, string> pair in dictionary.Where(IsIdKey))
									{
										profileId = pair.Value;
										break;
									}
								}
								catch (Exception ex)
								{
									catch_exception(ex);
								}
								HtmlDocument doc = webBrowser.Document;
								profileUrl = (this.GetPublicProfileUrl(webBrowser.DocumentText).Trim());
								if (profileUrl.Trim() == "")
								{
									foreach (HtmlElement publicProfileElement in webBrowser.Document.All.Cast<HtmlElement>().Where(IsPublicProfileElement))
									{
										profileUrl = publicProfileElement.InnerText.Trim();
										break;
									}
								}
								try
								{
									foreach (IEnumerable<HtmlElement> skillItems in webBrowser.Document.All.Cast<HtmlElement>().Where(IsSkillsSection).Select(GetChildElements))
									{
										foreach (HtmlElement skill in skillItems)
										{
											string skillText = skill.InnerText.Replace("\r\n", "").Replace("Remove Endorsement", "").Replace("Endorse", "").Trim();
											int digits = 0;
											// Strips a leading run of digits and '+' signs, for
											// example "99+Java" becomes "Java".
											for (int i = 0; i < skillText.Length; i++)
											{
												char c = skillText[i];
												if ((c <= '/' || c >= ':') && c != '+')
												{
													break;
												}
												digits++;
											}
											if (digits > 0)
											{
												skillText = skillText.Substring(digits, skillText.Length - digits);
											}
											skills += ((skills != "") ? " , " + skillText : skillText);
										}
										// Only the first endorsements element is read.
										break;
									}
									HtmlElement websiteElement = doc.GetElementById("website");
									if (websiteElement != null)
									{
										websites = this.ShowAllLinks(websiteElement.InnerHtml);
									}
								}
								catch (Exception)
								{
								}
								HtmlElement emailElement = doc.GetElementById("email");
								if (emailElement != null)
								{
									email = emailElement.InnerText;
									if (email != null && email.Contains("\r\n"))
									{
										email = email.Replace("\r\n", "  ");
									}
									else if (string.IsNullOrEmpty(email) && _emailAnyLoc)
									{
										email = ExtractEmails(webBrowser.DocumentText);
									}
								}
								else if (this._emailAnyLoc)
								{
									email = ExtractEmails(webBrowser.DocumentText);
								}
								// The greedy group cannot cross a line break. The two patterns and
								// the element scan are tried in turn as fallbacks.
								System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("<strong><a href=\"#connections\" class=\"connections-link\">(.*)</a></strong>");
								if (regex.IsMatch(webBrowser.DocumentText))
								{
									System.Text.RegularExpressions.Match match = regex.Match(webBrowser.DocumentText);
									if (match != null)
									{
										connections = match.Groups[1].ToString();
									}
								}
								else
								{
									regex = new System.Text.RegularExpressions.Regex("<div class=\"member-connections\"><strong>(.*)</strong>");
									if (regex.IsMatch(webBrowser.DocumentText))
									{
										System.Text.RegularExpressions.Match match2 = regex.Match(webBrowser.DocumentText);
										if (match2 != null)
										{
											connections = match2.Groups[1].ToString();
										}
									}
									else
									{
										foreach (HtmlElement connectionsElement in webBrowser.Document.All.Cast<HtmlElement>().Where(IsMemberConnections))
										{
											connections = connectionsElement.InnerText.Replace("connections", "").Trim();
											break;
										}
									}
								}
								HtmlElement imElement = doc.GetElementById("im-view");
								if (imElement != null)
								{
									imAccount = imElement.InnerText;
									if (imAccount != null && imAccount.Contains("\r\n"))
									{
										imAccount = imAccount.Replace("\r\n", "  ");
									}
								}
								HtmlElement phoneElement = doc.GetElementById("phone-view");
								if (phoneElement != null)
								{
									phone = phoneElement.InnerText;
									if (phone != null && phone.Contains(","))
									{
										phone = phone.Replace(",", "  ");
									}
								}
								HtmlElement nameElement = doc.GetElementById("name");
								if (nameElement != null)
								{
									fullname = nameElement.InnerText;
									if (fullname != null)
									{
										if (fullname.Contains(","))
										{
											fullname = fullname.Replace(",", "  ");
										}
										// Removes parenthesised parts together with one space
										// before them, for example "A (B) C" becomes "A C".
										fullname = System.Text.RegularExpressions.Regex.Replace(fullname, " ?\\(.*?\\)", string.Empty);
										if (fullname.Contains(' '))
										{
											fname = fullname.Substring(0, fullname.IndexOf(' '));
											lname = fullname.Substring(fname.Length).Trim();
										}
										else
										{
											fname = fullname;
										}
									}
								}
								HtmlElement addressElement = doc.GetElementById("address-view");
								if (addressElement != null)
								{
									address = addressElement.InnerText;
									if (address != null)
									{
										if (address.Contains(","))
										{
											address = address.Replace(",", "  ");
										}
										if (address.Contains("\r\n"))
										{
											address = address.Replace("\r\n", "  ");
										}
										if (address.Contains("<br>") || address.Contains("<br/>"))
										{
											address = address.Replace("<br>", "  ");
											address = address.Replace("<br/>", "  ");
										}
									}
								}
								HtmlElement twitterElement = doc.GetElementById("twitter-view");
								if (twitterElement != null)
								{
									twitter = twitterElement.InnerText;
									if (twitter != null && twitter.Contains(","))
									{
										twitter = twitter.Replace(",", "  ");
									}
								}
								HtmlElement headlineElement = doc.GetElementById("headline");
								if (headlineElement != null)
								{
									try
									{
										title = headlineElement.InnerText;
										// Only " at " is replaced. A headline holding just " At "
										// splits into one part and takes the fallback branch
										// below.
										if (title.Contains(" at ") || title.Contains(" At "))
										{
											title = title.Replace(" at ", "\n");
											string[] headlineParts = title.Split("\n".ToCharArray());
											if (headlineParts.Count() >= 2)
											{
												title = headlineParts[0];
												company = headlineParts[1];
											}
											else
											{
												title = headlineElement.InnerText;
												HtmlElement summaryElement = doc.GetElementById("overview-summary-current");
												if (summaryElement != null)
												{
													HtmlElementCollection children = summaryElement.Children;
													if (children != null)
													{
														// Takes the first child whose text does not contain
														// "Current". If every child contains it, the last
														// child's text remains.
														foreach (object child in children)
														{
															company = ((HtmlElement)child).InnerText;
															if (!company.Contains("Current"))
															{
																break;
															}
														}
													}
												}
											}
										}
										else
										{
											HtmlElement summaryElement = doc.GetElementById("overview-summary-current");
											if (summaryElement != null)
											{
												HtmlElementCollection children = summaryElement.Children;
												if (children != null)
												{
													foreach (object child in children)
													{
														company = ((HtmlElement)child).InnerText;
														if (!company.Contains("Current"))
														{
															break;
														}
													}
												}
											}
										}
									}
									catch (Exception ex)
									{
										catch_exception(ex);
									}
								}
								HtmlElement locationElement = doc.GetElementById("location");
								if (locationElement != null)
								{
									location = locationElement.InnerText;
									if (location != null && (location.Contains("\r\n") || location.Contains("\n")))
									{
										// Handles the multi-line layout: "Location", the value,
										// "Industry", the value.
										location = location.Replace("\r\n", "\n");
										string[] locationLines = location.Split("\n".ToCharArray());
										location = "";
										if (locationLines.Count<string>() >= 2 && locationLines[0] == "Location")
										{
											location = locationLines[1];
										}
										if (locationLines.Count<string>() > 3 && locationLines[2] == "Industry")
										{
											industry = locationLines[3];
										}
									}
									else if (location != null && location.ToLower().Contains("Industry".ToLower()))
									{
										// Handles the single-line layout, where the first part is
										// the location and the second the industry.
										location = location.Replace("Industry", "\n");
										location = location.Replace("Location", "").Trim();
										string[] locationParts = location.Split("\n".ToCharArray());
										location = "";
										if (locationParts.Any<string>())
										{
											location = locationParts[0];
										}
										if (locationParts.Count<string>() >= 2)
										{
											industry = locationParts[1];
										}
									}
								}
								if (email == null)
								{
									email = "";
								}
								// TryAdd runs first, so a profile id is recorded even when the row
								// is then rejected for holding the login e-mail or having no name.
								// Every profile whose id could not be read shares the same empty
								// key, so only the first of them is added.
								if (this.allKeys.TryAdd(profileId, null) && !email.Contains(this.txt_login.Text.Trim()) && (fname != "" || lname != ""))
								{
									this.dgvResults.Rows.Add(new object[]
									{
										profileUrl,
										fname,
										lname,
										email,
										phone,
										twitter,
										imAccount,
										title,
										company,
										websites,
										industry,
										address,
										location,
										connections,
										skills,
										this.txt_keyword.Text.Trim(),
										profileId
									});
									this.resultsFound = 1;
									this.lbl_contacts.Text = "Contacts Found: " + (this.dgvResults.RowCount - 1);
									// A save starts each time the grid grows _autoSaveNumRecords rows
									// beyond lastAutoSavedRowPos.
									if (this.dgvResults.RowCount >= this.lastAutoSavedRowPos + this._autoSaveNumRecords)
									{
										this.StartSaveThread();
									}
								}
								fromStr = "";
								// When not activated, the activation prompt appears once the grid
								// passes 100 rows. needToCheckActivation is cleared under the
								// lock, so it runs once per search; Search_Click sets the flag
								// again.
								if (this.activationState != RegData.STANDARD)
								{
									if (this.dgvResults.RowCount > 100)
									{
										bool lockTaken = false;
										object lockObject = null;
										try
										{
											Monitor.Enter(lockObject = this.activationLock, ref lockTaken);
											if (this.needToCheckActivation)
											{
												checkInternetActivationMessage = true;
												StopFlag(true, false);
												needToCheckActivation = false;
												MessageBox.Show(this.closeMessageDlg);
												if (clsGlobalVariable.Activate() == RegData.STANDARD)
												{
													this.activationState = RegData.STANDARD;
													this.panel2.Visible = false;
													this.panel1.Visible = false;
													if (!this.backgroundWorker1.IsBusy)
													{
														this.backgroundWorker1.RunWorkerAsync();
													}
													this.dgvResults.Invoke(new MethodInvoker(() => { this.dgvResults.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText; }));
												}
											}
										}
										finally
										{
											if (lockTaken)
											{
												Monitor.Exit(lockObject);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		/// <summary>
		/// Maps one profile field by key. Emails and skills append to the existing value, and
		/// location fills both address and location only while address is empty. The website value
		/// is kept only if it contains a dot.
		/// </summary>
		private void SetVar(string key, string value, bool isWebsite = false)
		{
			try
			{
				if (isWebsite)
				{
					if (value.Contains("."))
					{
						this.websites += ((this.websites == "") ? value : (" , " + value));
					}
				}
				else
				{
					switch (key)
					{
					case "publicProfileUrl":
						this.profileUrl = value;
						break;
					case "firstName":
						this.fname = value;
						break;
					case "lastName":
						this.lname = value;
						break;
					case "emails":
						this.email += ((this.email == "") ? value : (", " + value));
						break;
					case "companyName":
						this.company = value;
						break;
					case "location":
						if (this.address == "")
						{
							this.address = this.location = value;
						}
						break;
					case "industry":
						this.industry = value;
						break;
					case "headline":
						this.title = value;
						break;
					case "numConnections":
						// For example, "734" becomes "500+". A non-numeric value throws, and the
						// catch leaves connections unchanged.
						this.connections = ((Convert.ToInt32(value) > 500) ? "500+" : value);
						break;
					case "twitterAccounts":
						this.twitter = value;
						break;
					case "phones":
						this.phone = value;
						break;
					case "skills":
						this.skills = this.skills + ((this.skills == "") ? value : (", " + value));
						break;
					}
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}
	}
}
