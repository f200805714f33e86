// Stand-in for the Internet Explorer engine behind WinForms' WebBrowser, which Mono lacks (its
// Document stays null): a control that loads pages through the UI thread's message queue, keeps
// them as an HtmlAgilityPack DOM, and shows the page's URL and text. Pages of www.linkedin.com come
// from the in-process LinkedInStandIn site; there is no other network.
#if !WINDOWS
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
	public class WebBrowser : Control
	{
		private int navigation;

		public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

		public bool ScriptErrorsSuppressed { get; set; }
		public WebBrowserReadyState ReadyState { get; private set; }
		public Uri Url { get; private set; }
		public string DocumentText { get; private set; }
		public HtmlDocument Document { get; private set; }

		public WebBrowser()
		{
			BackColor = Color.White;
			ReadyState = WebBrowserReadyState.Uninitialized;
		}

		public void Navigate(string url)
		{
			Navigate(url, null);
		}

		/// <summary>
		/// Starts loading and returns at once: the page is requested when the message queue is next
		/// pumped. A newer navigation cancels one whose page has not been requested yet.
		/// </summary>
		internal void Navigate(string url, string postData)
		{
			int current = ++navigation;
			ReadyState = WebBrowserReadyState.Loading;
			SynchronizationContext context = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
			context.Post(state => Load(current, url, postData), null);
		}

		private void Load(int current, string url, string postData)
		{
			if (current != navigation || IsDisposed)
			{
				return;
			}
			Uri target = new Uri(url);
			string html;
			if (target.Host.Equals("www.linkedin.com", StringComparison.OrdinalIgnoreCase))
			{
				html = LinkedInStandIn.Request(ref target, postData);
			}
			else
			{
				html = "<html><head><title>Cannot display the page</title></head><body><h1>This page can't be displayed</h1><p>" + System.Security.SecurityElement.Escape(url) + "</p></body></html>";
			}
			Url = target;
			DocumentText = html;
			Document = new HtmlDocument(this, html);
			ReadyState = WebBrowserReadyState.Complete;
			Invalidate();
			if (DocumentCompleted != null)
			{
				DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(target));
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Url == null)
			{
				return;
			}
			string text = Url + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine,
				(Document.Body != null ? Document.Body.InnerText : "").Split('\n').Select(line => line.Trim()).Where(line => line != ""));
			TextRenderer.DrawText(e.Graphics, text, Font, new Rectangle(8, 8, Width - 16, Height - 16), ForeColor, TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
		}
	}
}
#endif
