// Stand-in for the DOM that Internet Explorer's engine hands to WinForms' WebBrowser (see
// WebBrowser.cs): HtmlDocument, HtmlElement and HtmlElementCollection over HtmlAgilityPack.
#if !WINDOWS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Hap = HtmlAgilityPack;

namespace LinkedinLeadExtractor
{
	public class HtmlDocument
	{
		private readonly WebBrowser browser;
		private readonly Hap.HtmlDocument document = new Hap.HtmlDocument();

		internal HtmlDocument(WebBrowser browser, string html)
		{
			this.browser = browser;
			document.LoadHtml(html);
		}

		public HtmlElement Body
		{
			get { return Wrap(document.DocumentNode.SelectSingleNode("//body")); }
		}

		public HtmlElementCollection All
		{
			get { return new HtmlElementCollection(browser, document.DocumentNode.Descendants().Where(node => node.NodeType == Hap.HtmlNodeType.Element)); }
		}

		public HtmlElement GetElementById(string id)
		{
			return Wrap(document.GetElementbyId(id));
		}

		public HtmlElementCollection GetElementsByTagName(string tagName)
		{
			return new HtmlElementCollection(browser, document.DocumentNode.Descendants(tagName.ToLowerInvariant()));
		}

		private HtmlElement Wrap(Hap.HtmlNode node)
		{
			return node == null ? null : new HtmlElement(browser, node);
		}
	}

	public class HtmlElement
	{
		private readonly WebBrowser browser;
		private readonly Hap.HtmlNode node;

		internal HtmlElement(WebBrowser browser, Hap.HtmlNode node)
		{
			this.browser = browser;
			this.node = node;
		}

		public string InnerText
		{
			get { return Hap.HtmlEntity.DeEntitize(node.InnerText); }
		}

		public string InnerHtml
		{
			get { return node.InnerHtml; }
		}

		public HtmlElementCollection Children
		{
			get { return new HtmlElementCollection(browser, node.ChildNodes.Where(child => child.NodeType == Hap.HtmlNodeType.Element)); }
		}

		/// <summary>
		/// "className" reads the class attribute, as in Internet Explorer's DOM; a missing
		/// attribute reads "".
		/// </summary>
		public string GetAttribute(string attributeName)
		{
			string name = attributeName == "className" ? "class" : attributeName;
			return Hap.HtmlEntity.DeEntitize(node.GetAttributeValue(name, ""));
		}

		public void SetAttribute(string attributeName, string value)
		{
			node.SetAttributeValue(attributeName == "className" ? "class" : attributeName, value);
		}

		/// <summary>
		/// "click" follows an anchor's href, or posts the form around the element with the names and
		/// values of its inputs.
		/// </summary>
		public object InvokeMember(string memberName)
		{
			if (memberName != "click")
			{
				return null;
			}
			if (node.Name == "a" && GetAttribute("href") != "")
			{
				browser.Navigate(new Uri(browser.Url, GetAttribute("href")).ToString());
				return null;
			}
			Hap.HtmlNode form = node.AncestorsAndSelf("form").FirstOrDefault();
			if (form == null)
			{
				return null;
			}
			string data = string.Join("&", form.Descendants("input").Where(input => input.GetAttributeValue("name", "") != "")
				.Select(input => Uri.EscapeDataString(input.GetAttributeValue("name", "")) + "=" + Uri.EscapeDataString(Hap.HtmlEntity.DeEntitize(input.GetAttributeValue("value", "")))));
			browser.Navigate(new Uri(browser.Url, Hap.HtmlEntity.DeEntitize(form.GetAttributeValue("action", browser.Url.ToString()))).ToString(), data);
			return null;
		}
	}

	public class HtmlElementCollection : IEnumerable
	{
		private readonly List<HtmlElement> elements;

		internal HtmlElementCollection(WebBrowser browser, IEnumerable<Hap.HtmlNode> nodes)
		{
			elements = nodes.Select(node => new HtmlElement(browser, node)).ToList();
		}

		public IEnumerator GetEnumerator()
		{
			return elements.GetEnumerator();
		}
	}
}
#endif
