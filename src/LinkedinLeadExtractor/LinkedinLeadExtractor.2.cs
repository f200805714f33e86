using LinkedInProcessorLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
    public partial class LinkedinLeadExtractor : Form
    {
        /// <summary>
        /// Walks a JSON array. Object elements go through B1AAA's filter, nested arrays recurse,
        /// and scalar elements are reported under the array's own name, so every string in
        /// "websites" is reported as "websites". Only string elements carry isWebsite; numbers are
        /// always reported with false.
        /// </summary>
        private void hs(JsonTool.JsonArray array, string name, bool isWebsite = false)
        {
            try
            {
                int index = 0;
                while (index < array.Count)
                {
                    object value = array[index];
                    switch (JsonTool.JsonHelper.GetValueKind(value))
                    {
                        case JsonTool.EnumJsonValueKind.Null:
                            {
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Object:
                            {
                                B1AAA(value as JsonTool.JsonObject, index.ToString());
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Array:
                            {
                                // The flag is passed down, so strings in nested website arrays
                                // stay flagged.
                                hs(value as JsonTool.JsonArray, index.ToString(), isWebsite);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.String:
                            {
                                hr(name, value.ToString(), isWebsite);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Int:
                            {
                                hr(name, value.ToString(), false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Double:
                            {
                                hr(name, value.ToString(), false);
                                break;
                            }
                    }

                    index = index + 1;
                }
            }
            catch (Exception ex)
            {
                // An exception ends the walk of this array, so later elements are not reported;
                // the caller carries on with its next member.
                kg(ex);
            }
        }

        /// <summary>
        /// Reports every scalar member of obj under its own member name and recurses into nested
        /// objects. Only an array named "websites" turns the website flag on.
        /// </summary>
        private void ht(JsonTool.JsonObject obj, string name)
        {
            try
            {
                foreach (JsonTool.JsonObjectMember member in obj)
                {
                    switch (member.ValueKind)
                    {
                        case JsonTool.EnumJsonValueKind.Null:
                            {
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Object:
                            {
                                ht(member.Value as JsonTool.JsonObject, member.Name);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Array:
                            {
                                if (member.Name == "websites")
                                {
                                    hs(member.Value as JsonTool.JsonArray, member.Name, true);
                                }
                                else
                                {
                                    hs(member.Value as JsonTool.JsonArray, member.Name, false);
                                }
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.String:
                            {
                                hr(member.Name, ((object)member.Value).ToString(), false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Int:
                            {
                                hr(member.Name, ((object)member.Value).ToString(), false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Double:
                            {
                                hr(member.Name, ((object)member.Value).ToString(), false);
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                kg(ex);
            }
        }

        /// <summary>
        /// Top-level filter. Of the nested objects, only "profile", "currentPosition" and
        /// "contactInfo" are descended, and scalars at this level are ignored. Arrays are always
        /// walked, and their object elements come back through this filter.
        /// </summary>
        private void B1AAA(JsonTool.JsonObject obj, string name)
        {
            try
            {
                foreach (JsonTool.JsonObjectMember member in obj)
                {
                    switch (member.ValueKind)
                    {
                        case JsonTool.EnumJsonValueKind.Null:
                            {
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Object:
                            {
                                if (member.Name == "profile" || member.Name == "currentPosition" || member.Name == "contactInfo")
                                {
                                    ht(member.Value as JsonTool.JsonObject, member.Name);
                                }
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Array:
                            {
                                hs(member.Value as JsonTool.JsonArray, member.Name, false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.String:
                            {
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Int:
                            {
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Double:
                            {
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                kg(ex);
            }
        }

        /// <summary>
        /// Handler for a lead profile page. Every field slot is cleared first because hr fills them
        /// while the JSON is walked; without the reset, a field missing from this profile would
        /// carry the previous lead's value into its row.
        /// </summary>
        private void C1AA1(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            bu = "";
            bv = "";
            bw = "";
            bx = "";
            BDAAA = "";
            CDAA1 = "";
            bz = "";
            ca = "";
            cb = "";
            cc = "";
            cd = "";
            ce = "";
            cf = "";
            cg = "";
            ci = "";
            ch = "";
            object lockObject = null;
            try
            {
                // These two exits return before the handler is detached below.
                if (C3AA1(0))
                {
                    ij(true, false);
                    return;
                }
                if (av)
                {
                    ij(true, false);
                    return;
                }

                var webBrowser = sender as WebBrowser;
                if (webBrowser == null)
                    return;

                // Detaching first means the rest of this body runs once per navigation, even
                // though the control can raise DocumentCompleted again for frames.
                webBrowser.DocumentCompleted -= C1AA1;
                
                if (ij(false, false))
                {
                    return;
                }

                // The lead ID is the path after the sales profile prefix, up to the first '?'. For
                // example, ".../sales/profile/123%2Cab?authType=X" gives "123%2Cab".
                string id = this.C8AA1;
                id = id.Replace("https://www.linkedin.com/sales/profile/", "").Replace("http://www.linkedin.com/sales/profile/", "");
                string leadID = id.Substring(0, id.IndexOf('?'));

                var document = webBrowser.Document;
                if (document == null)
                    return;
                var startKey = "<code id=\"embedded-json\"><!--";
                var endKey = "--></code>";
                var HTMLData = webBrowser.DocumentText;
                var title = Regex.Match(HTMLData, @"\<title\b[^>]*\>\s*(?<Title>[\s\S]*?)\</title\>", RegexOptions.IgnoreCase).Groups["Title"].Value;
                // The limit is assumed only when the title matches and the embedded JSON is
                // absent; a page that still carries the data is processed normally.
                if (title.Contains("Page View Limit Reached") && !HTMLData.Contains(startKey))
                {
                    ij(true, true);
                    MessageBox.Show(this, "LinkedIn has given the following message:" + Environment.NewLine + Environment.NewLine + "Sorry, we were unable to process your request." + Environment.NewLine + Environment.NewLine + "We noticed that an excessively high number of pages were being viewed through your Sales Navigator account. To protect our members' information, our User Agreement prohibits systematically viewing large numbers of Sales Navigator pages." + Environment.NewLine + Environment.NewLine + "Please try again after 24 hours.", "Sales Navigator Limit Reached", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                if (!HTMLData.Contains(startKey))
                    return;
                // The profile JSON sits inside an HTML comment in the embedded-json code element.
                // If there is no end marker, IndexOf returns -1, which is below startIndex, so the
                // page is skipped.
                int startIndex = HTMLData.IndexOf(startKey) + startKey.Length;
                int endIndex = HTMLData.IndexOf(endKey, startIndex);
                if (endIndex < startIndex)
                    return;
                var endHTML = HTMLData.Substring(startIndex, endIndex - startIndex);
                JsonTool.JsonObject jsonObject = new JsonTool.JsonObject((endHTML).ToString());
                B1AAA(jsonObject, "");

                // Used only when bi is set and the JSON gave no value for bu: ie then scans the
                // raw page text. A null result is normalised to "" so the Contains test below
                // cannot throw.
                if (bi && bu == "")
                {
                    bu = ie(webBrowser.DocumentText);
                }

                if (bu == null)
                {
                    bu = "";
                }

                // TryAdd records the lead as seen before the filter and the empty-name check, so a
                // lead rejected here is still marked and is not added if it comes up again in this
                // session.
                if (ak.TryAdd(leadID, null) && !bu.Contains(cq.Text.Trim()))
                {
                    if (BDAAA != "" || CDAA1 != "")
                    {
                        // The argument order has to match the grid's column order.
                        cj.Rows.Add(cg, BDAAA, CDAA1, bu, bz, cb, bv, cc, cd, ci, cf, ca, ce, bw, ch, ck.Text.Trim(), leadID);
                        // Setting B8AAA to 1 ends the wait loop in hu, hy or ia that navigated
                        // here.
                        B8AAA = 1;
                        dx.Text = "Contacts Found: " + (cj.RowCount - 1);
                        // Once the row count reaches bo + bq, C4AA1 runs.
                        if (cj.RowCount >= bo + bq)
                        {
                            C4AA1();
                        }
                    }
                }

                // With ah cleared, hx, hz and ib do not start another results pass until ah is set
                // to "Search" again.
                ah = "";
                // The locked block runs only when ar differs from B9AAA and the grid holds more
                // than 100 rows.
                if (ar == B9AAA || cj.RowCount <= 100)
                {
                    return;
                }
                bool lockTaken = false;
                try
                {
                    // lockObject captures the object that was actually locked, so Exit releases
                    // that same object even if ba is reassigned. lockTaken guards against calling
                    // Exit when Enter failed.
                    Monitor.Enter(lockObject = ba, ref lockTaken);
                    if (aw)
                    {
                        av = true;
                        ij(true, false);
                        // aw is cleared inside the lock, so this block runs once for each time aw
                        // is set.
                        aw = false;
                        MessageBox.Show(bb);
                        if (aq.Activate() == B9AAA)
                        {
                            ar = B9AAA;
                            cz.Visible = false;
                            da.Visible = false;
                            if (!BA0AA.IsBusy)
                            {
                                BA0AA.RunWorkerAsync();
                            }
                            cj.Invoke(new MethodInvoker(() =>
                            {
                                cj.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
                            }));                            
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
            catch (Exception ex)
            {
                kg(ex);
            }
        }

        /// <summary>
        /// The \1 backreference makes the closing tag match the opening one, Singleline lets the
        /// lazy .*? span newlines, and matching stops at the first closing tag.
        /// </summary>
        public string RemoveScriptAndStyle(string HTML)
        {
            string regex = @"<(script|style)\b[^>]*?>.*?</\1>";
            return Regex.Replace(HTML, regex, "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Tags are replaced with a space so text on either side of a tag is not joined. For
        /// example, "&lt;b&gt;A&lt;/b&gt;&lt;i&gt;B&lt;/i&gt;" gives " A  B ".
        /// </summary>
        public string StripHTML(string htmlString)
        {
            string pattern = @"<(.|\n)*?>";
            return Regex.Replace(RemoveScriptAndStyle(htmlString), pattern, " ").Replace("\n", " ");
        }

        /// <summary>
        /// Clears the seen-lead set, then opens one profile URL per line that passes ks in
        /// history.dat, waiting for each in turn.
        /// </summary>
        private void hu()
        {
            List<string> l = new List<string>();
            ak.Clear();

            try
            {
                string filePath = iy("history.dat");
                if (!File.Exists(filePath))
                    return;
                foreach (var ann in File.ReadLines(filePath).Where(ks))
                    l.Add(ann);
            }
            catch (Exception ex)
            {
                // If reading fails part way, the lines read before the exception are still
                // processed.
                MessageBox.Show("Loading Save data exception: " + ex.Message);
            }

            foreach (string annex in l)
            {
                C8AA1 = "https://www.linkedin.com/profile/view?id=" + annex;
                this.df = new WebBrowser();
                this.df.ScriptErrorsSuppressed = true;
                df.DocumentCompleted += hq;
                df.Navigate(C8AA1);
                B8AAA = 0;
                // Navigate is asynchronous. The handler runs from the DoEvents in this loop, which
                // polls every 500 ms and stops early once B8AAA is 1.
                while (df.ReadyState != WebBrowserReadyState.Complete)
                {
                    Thread.Sleep(500);
                    if (B8AAA == 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                }

                df.Dispose();
                // Pauses bp seconds in 500 ms steps, keeping the UI responsive; for example, bp =
                // 3 gives six steps. A pause that has started is not cut short by a stop request.
                if (bp > 0 && !ij(false, false))
                {
                    int delay = bp * 1000;
                    int start = 0;
                    while (start < delay)
                    {
                        Thread.Sleep(500);
                        start += 500;
                        Application.DoEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the digits after "page_num=" in the lower-cased URL; for example,
        /// "...&amp;page_num=12&amp;sort=1" gives 12. An empty or overflowing number makes Convert
        /// throw, and the catch returns -1.
        /// </summary>
        private int hv(string url)
        {
            try
            {
                string ann = url.ToLower();
                int start = ann.IndexOf("page_num=") + "page_num=".Length;
                char[] array = ann.ToCharArray();
                int end = ann.Length;
                for (int j = start; j < ann.Length; j++)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        end = j;
                        break;
                    }
                }
                if (end < start)
                {
                    return -1;
                }
                string item = ann.Substring(start, end - start);
                array = item.ToCharArray();
                for (int j = item.Length - 1; j >= 0; j--)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        return -1;
                    }
                }
                return Convert.ToInt32(item);
            }
            catch (Exception ex)
            {
                kg(ex);
                return -1;
            }
        }

        /// <summary>
        /// Returns the page implied by start and count, start / count + 1; for example, start=50
        /// and count=25 give page 3. start is written before count is parsed, so it can be updated
        /// even when -1 is returned. A count of 0 throws in the division and returns -1.
        /// </summary>
        private int hw(string url, ref int start, ref int count)
        {
            try
            {
                string ann = url.ToLower();
                int newStart = ann.IndexOf("start=") + "start=".Length;
                char[] array = ann.ToCharArray();
                int newEnd = ann.Length;
                for (int j = newStart; j < ann.Length; j++)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        newEnd = j;
                        break;
                    }
                }
                if (newEnd < newStart)
                {
                    return -1;
                }
                string arg = ann.Substring(newStart, newEnd - newStart);
                array = arg.ToCharArray();
                for (int j = arg.Length - 1; j >= 0; j--)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        return -1;
                    }
                }
                start = Convert.ToInt32(arg);
                newStart = ann.IndexOf("count=") + "count=".Length;
                array = ann.ToCharArray();
                newEnd = ann.Length;
                for (int j = newStart; j < ann.Length; j++)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        newEnd = j;
                        break;
                    }
                }
                if (newEnd < newStart)
                {
                    return -1;
                }
                string arg2 = ann.Substring(newStart, newEnd - newStart);
                array = arg2.ToCharArray();
                for (int j = arg2.Length - 1; j >= 0; j--)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        return -1;
                    }
                }
                count = Convert.ToInt32(arg2);
                return start / count + 1;
            }
            catch (Exception ex)
            {
                kg(ex);
                return -1;
            }
        }

        /// <summary>
        /// Detaches itself so hy's own navigations do not re-enter through this handler; hy
        /// re-attaches it before it jumps pages. The visibility swap is undone after the catch, so
        /// it is restored on error too.
        /// </summary>
        private void hx(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                this.fa.Visible = true;
                this.de.Visible = false;
                var webBrowser = sender as WebBrowser;
                if (webBrowser != null)
                    webBrowser.DocumentCompleted -= hx;
                if (!ij(false, false) && ah == "Search")
                {
                    hy();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Message: " + ex.Message);
                kg(ex);
            }
            this.fa.Visible = false;
            this.de.Visible = true;
        }

        /// <summary>
        /// Handles one results page in fa. HTMLData is captured before the next-page link is
        /// clicked, so the profiles opened below come from this page even though the browser has
        /// already moved on; the method then recurses for the newly loaded page.
        /// </summary>
        private void hy()
        {
            try
            {
                string newStart = fa.Url.ToString();
                if (fa.Document != null)
                {
                    if (fa.Document.Body == null)
                        return;
                    var HTMLData = fa.Document.Body.InnerHtml;
                    bool isClicked = false;
                    if (!newStart.Contains("page_num="))
                    {
                        en.Text = "Page No.: 1";
                        var elementsByTag = fa.Document.GetElementsByTagName("a");
                        var elems = elementsByTag.Cast<HtmlElement>().Where(kt);
                        foreach (var elem in elems)
                        {
                            elem.InvokeMember("click");
                            // Up to 0x50 waits of 100 ms each, about 8 seconds, for the clicked
                            // page to load; the wait ends early if ij reports a stop.
                            for (int j = 0; j < 0x50 && !ij(false, false); j++)
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            isClicked = true;
                            break;
                        }
                        if (HTMLData.Contains("i18n_reached_limit_with_name") && HTMLData.Contains("i18n_reached_limit_upsell_upgrade"))
                        {
                            MessageBox.Show("LinkedIn given you the message:" + Environment.NewLine + Environment.NewLine + "You’ve reached the commercial use limit on search." + Environment.NewLine + Environment.NewLine + "Please upgrade to LinkedIn Business Plus, Sales Navigator, or Recruiter to get unlimited searches.", "LinkedIn Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // Runs hy again on the page the click loaded, without opening this page's
                        // profiles. That page has page_num set, so the branch below can jump to
                        // page an.
                        if (!ey.Checked && ap && an > 2)
                        {
                            hy();
                            return;
                        }
                    }
                    else
                    {
                        int pageNumber = hv(newStart);
                        en.Text = "Page No.: " + pageNumber;
                        // Skips ahead by rewriting the page 2 URL to page an; the loaded page is
                        // handled through hx.
                        if (pageNumber == 2 && ap && an > 2)
                        {
                            newStart = newStart.Replace("page_num=2", "page_num=" + an);
                            fa.DocumentCompleted += hx;
                            fa.Navigate(newStart);
                            while (fa.ReadyState != WebBrowserReadyState.Complete)
                            {
                                Thread.Sleep(500);
                                Application.DoEvents();
                            }
                            return;
                        }
                        // A -1 from hv means no next-page click is made, so isClicked stays false
                        // and the run finishes after this page.
                        if (pageNumber >= 0)
                        {
                            int nextPage = pageNumber + 1;
                            // am caps the last page followed.
                            if (nextPage <= am)
                            {
                                var elementsByTag = fa.Document.GetElementsByTagName("a");
                                foreach (HtmlElement item in elementsByTag)
                                {
                                    if (ij(false, false))
                                    {
                                        hf(true);
                                        MessageBox.Show("Extraction Stopped");
                                        hb(true);
                                        return;
                                    }
                                    if (item.GetAttribute("href").ToLower().Contains("page_num=" + nextPage))
                                    {
                                        item.InvokeMember("click");
                                        for (int j = 0; j < 0x50 && !ij(false, false); j++)
                                        {
                                            Thread.Sleep(100);
                                            Application.DoEvents();
                                        }
                                        isClicked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    var jsArray = ExtractProfileLinks(HTMLData);
                    foreach (var item2 in jsArray)
                    {
                        if (ij(false, false))
                        {
                            hf(true);
                            MessageBox.Show("Lead Extraction Stopped");
                            hb(true);
                            return;
                        }
                        // When bh is false, only links marked authType=OUT_OF_NETWORK are opened.
                        if (!bh && !item2.Contains("authType=OUT_OF_NETWORK"))
                            continue;
                        C8AA1 = item2.Replace("&amp;", "&").Replace(":", "%3A").Replace(",", "%2C").Replace("https%3A", "https:").Replace("http%3A", "http:");
                        this.df = new WebBrowser();
                        this.df.ScriptErrorsSuppressed = true;
                        df.DocumentCompleted += hq;
                        df.Navigate(C8AA1);
                        B8AAA = 0;
                        while (df.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Thread.Sleep(500);
                            if (B8AAA == 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                        }
                        df.Dispose();
                        if (bp > 0 && !ij(false, false))
                        {
                            int delay = bp * 1000;
                            int elapsed = 0;
                            while (elapsed < delay)
                            {
                                Thread.Sleep(500);
                                elapsed += 500;
                                Application.DoEvents();
                            }
                        }
                    }
                    // Each page adds a level of recursion, so stack depth grows with the number of
                    // pages walked.
                    if (isClicked)
                    {
                        hy();
                    }
                    else
                    {
                        hf(true);
                        MessageBox.Show("Lead Extraction has Finished");
                        hb(true);
                    }
                }
                else
                {
                    hf(true);
                    MessageBox.Show("Lead Extraction has Finished");
                    hb(true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                kg(ex);
            }
        }

        private void hz(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                var webBrowser = sender as WebBrowser;
                if (webBrowser != null)
                    webBrowser.DocumentCompleted -= hz;
                if (!ij(false, false) && ah == "Search")
                {
                    ia();
                }
            }
            catch (Exception ex)
            {
                kg(ex);
                MessageBox.Show("Error Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Same walk as hy but on de. On the first page it recurses whenever an &gt; 2, and it
        /// jumps ahead whenever the current page is below an.
        /// </summary>
        private void ia()
        {
            try
            {
                string newStart = de.Url.ToString();
                if (de.Document != null)
                {
                    if (de.Document.Body == null)
                        return;
                    var HTMLData = de.Document.Body.InnerHtml;
                    bool isClicked = false;
                    if (!newStart.Contains("page_num="))
                    {
                        en.Text = "Page No.: 1";
                        var elementsByTag = de.Document.GetElementsByTagName("a");
                        var elems = elementsByTag.Cast<HtmlElement>().Where(ku);
                        foreach (var elem in elems)
                        {
                            elem.InvokeMember("click");
                            for (int j = 0; j < 0x50 && !ij(false, false); j++)
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            isClicked = true;
                            break;
                        }
                        if (HTMLData.Contains("i18n_reached_limit_with_name") && HTMLData.Contains("i18n_reached_limit_upsell_upgrade"))
                        {
                            MessageBox.Show("LinkedIn given you the message:" + Environment.NewLine + Environment.NewLine + "You’ve reached the commercial use limit on search." + Environment.NewLine + Environment.NewLine + "Please upgrade to LinkedIn Business Plus, Sales Navigator, or Recruiter to get unlimited searches.", "LinkedIn Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        if (an > 2)
                        {
                            ia();
                            return;
                        }
                    }
                    else
                    {
                        int pageNumber = hv(newStart);
                        en.Text = "Page No.: " + pageNumber;
                        if (an > 2 && pageNumber < an)
                        {
                            newStart = newStart.Replace("page_num=2", "page_num=" + an);
                            de.DocumentCompleted += hz;
                            de.Navigate(newStart);
                            while (de.ReadyState != WebBrowserReadyState.Complete)
                            {
                                Thread.Sleep(500);
                                Application.DoEvents();
                            }
                            return;
                        }
                        if (pageNumber >= 0)
                        {
                            int nextPage = pageNumber + 1;
                            if (nextPage <= am)
                            {
                                var elementsByTag = de.Document.GetElementsByTagName("a");
                                foreach (HtmlElement item in elementsByTag)
                                {
                                    if (ij(false, false))
                                    {
                                        hf(true);
                                        MessageBox.Show("Extraction Stopped");
                                        hb(true);
                                        return;
                                    }
                                    if (item.GetAttribute("href").ToLower().Contains("page_num=" + nextPage))
                                    {
                                        item.InvokeMember("click");
                                        for (int j = 0; j < 0x50 && !ij(false, false); j++)
                                        {
                                            Thread.Sleep(100);
                                            Application.DoEvents();
                                        }
                                        isClicked = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    var jsArray = ExtractProfileLinks(HTMLData);
                    foreach (var item2 in jsArray)
                    {
                        if (ij(false, false))
                        {
                            hf(true);
                            MessageBox.Show("Lead Extraction Stopped");
                            hb(true);
                            return;
                        }
                        if (!bh && !item2.Contains("authType=OUT_OF_NETWORK"))
                            continue;                        
                        C8AA1 = item2.Replace("&amp;", "&").Replace(":", "%3A").Replace(",", "%2C").Replace("https%3A", "https:").Replace("http%3A", "http:");
                        this.df = new WebBrowser();
                        this.df.ScriptErrorsSuppressed = true;
                        df.DocumentCompleted += hq;
                        df.Navigate(C8AA1);
                        B8AAA = 0;
                        while (df.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Thread.Sleep(500);
                            if (B8AAA == 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                        }
                        df.Dispose();
                        if (bp > 0 && !ij(false, false))
                        {
                            int delay = bp * 1000;
                            int elapsed = 0;
                            while (elapsed < delay)
                            {
                                Thread.Sleep(500);
                                elapsed += 500;
                                Application.DoEvents();
                            }
                        }
                    }
                    if (isClicked)
                    {
                        ia();
                    }
                    else
                    {
                        hf(true);
                        MessageBox.Show("Lead Extraction has Finished");
                        hb(true);
                    }
                }
                else
                {
                    hf(true);
                    MessageBox.Show("Lead Extraction has Finished");
                    hb(true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                kg(ex);
            }
        }

        /// <summary>
        /// Detaches itself and runs ic only when no stop is reported and ah is "Search".
        /// </summary>
        private void ib(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                var webBrowser = sender as WebBrowser;
                if (webBrowser != null)
                    webBrowser.DocumentCompleted -= ib;
                if (!ij(false, false) && ah == "Search")
                {
                    ic();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Message: " + ex.Message);
                kg(ex);
            }
        }
    }
}
