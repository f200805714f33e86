/*
 * Turns LinkedIn search-result pages and lead profile pages, loaded in WinForms WebBrowser
 * controls, into rows of the dgvResults grid. A results-page DocumentCompleted handler detaches
 * itself and hands off to ProcessPeoplePage or ProcessMainPeoplePage. Each of those clicks through
 * to the next page, opens every accepted profile link in a fresh profileBrowser, and spins on
 * Thread.Sleep plus Application.DoEvents until a profile handler sets resultsFound to 1, then
 * recurses for the page the click loaded. salesProfile_DocumentCompleted cuts the embedded JSON
 * out of a profile page and walks it with WalkLeadJson, WalkJsonObject and WalkJsonArray, which
 * report scalars through SetVar into shared fields such as fname and email. It then adds one row
 * for each lead ID not yet in allKeys. The handlers share profilePageUrl, resultsFound, fromStr
 * and the field slots with the waiting loops, and they run when those loops pump messages through
 * DoEvents.
 */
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
        /// Walks a JSON array. Object elements go through WalkLeadJson's filter, nested arrays recurse,
        /// and scalar elements are reported under the array's own name, so every string in
        /// "websites" is reported as "websites". Only string elements carry isWebsite; numbers are
        /// always reported with false.
        /// </summary>
        private void WalkJsonArray(JsonTool.JsonArray array, string name, bool isWebsite = false)
        {
            try
            {
                // The index counts up to array.Count, which is read again on every pass, so each
                // element is visited once in order.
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
                                // An object element is not reported directly but passed through
                                // WalkLeadJson's filter. Only its profile, currentPosition and
                                // contactInfo objects and its arrays are descended; its own
                                // scalars are dropped.
                                WalkLeadJson(value as JsonTool.JsonObject, index.ToString());
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Array:
                            {
                                // A nested array is named by its position, so its strings are
                                // reported under "0", "1" and so on rather than the outer name;
                                // for example websites: [["a"]] ends in SetVar("0", "a", true),
                                // with isWebsite carried down.
                                WalkJsonArray(value as JsonTool.JsonArray, index.ToString(), isWebsite);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.String:
                            {
                                // Each string element of the array is reported separately under
                                // the same name, so SetVar sees one call per element, e.g. two
                                // calls named "websites" for a two-entry list.
                                SetVar(name, value.ToString(), isWebsite);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Int:
                            {
                                SetVar(name, value.ToString(), false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Double:
                            {
                                SetVar(name, value.ToString(), false);
                                break;
                            }
                    }

                    index = index + 1;
                }
            }
            catch (Exception ex)
            {
                // An exception on any element ends this array's walk at that element; it is logged
                // and the caller's own loop goes on with its next member.
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Descends every member of a nested object with no name filter and no depth limit. Each
        /// scalar is reported under its own member name with isWebsite false. A key that occurs in
        /// several nested objects therefore reaches SetVar once per occurrence, in document order.
        /// </summary>
        private void WalkJsonObject(JsonTool.JsonObject obj, string name)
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
                                // Nested objects recurse with their member name, so depth follows
                                // the JSON itself.
                                WalkJsonObject(member.Value as JsonTool.JsonObject, member.Name);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Array:
                            {
                                // Only an array whose member name is exactly "websites"
                                // (case-sensitive string comparison) marks its strings as
                                // websites; every other array is walked with false.
                                if (member.Name == "websites")
                                {
                                    WalkJsonArray(member.Value as JsonTool.JsonArray, member.Name, true);
                                }
                                else
                                {
                                    WalkJsonArray(member.Value as JsonTool.JsonArray, member.Name, false);
                                }
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.String:
                            {
                                // Strings, ints and doubles all go to SetVar as their ToString
                                // text, never flagged as websites.
                                SetVar(member.Name, member.Value.ToString(), false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Int:
                            {
                                SetVar(member.Name, member.Value.ToString(), false);
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Double:
                            {
                                SetVar(member.Name, member.Value.ToString(), false);
                                break;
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
        /// Top-level filter for one lead's JSON. Scalars at this level are ignored; only the three
        /// named objects are descended with WalkJsonObject, while every array is walked with
        /// isWebsite false. A top-level "websites" array would therefore not be flagged; only one
        /// inside a walked object is.
        /// </summary>
        private void WalkLeadJson(JsonTool.JsonObject obj, string name)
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
                                // Any other object member at this level, whatever it contains,
                                // contributes nothing to the row.
                                if (member.Name == "profile" || member.Name == "currentPosition" || member.Name == "contactInfo")
                                {
                                    WalkJsonObject(member.Value as JsonTool.JsonObject, member.Name);
                                }
                                break;
                            }

                        case JsonTool.EnumJsonValueKind.Array:
                            {
                                WalkJsonArray(member.Value as JsonTool.JsonArray, member.Name, false);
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
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Handler for a lead profile page. Every field slot is cleared first because SetVar fills them
        /// while the JSON is walked; without the reset, a field missing from this profile would
        /// carry the previous lead's value into its row.
        /// </summary>
        private void salesProfile_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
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
            // Declared outside the try so the finally block further down can release exactly the
            // object that Monitor.Enter took; it stays null until then.
            object lockObject = null;
            try
            {
                // These two early exits happen before the handler detaches itself below, so in
                // these cases it stays attached to the browser. The slots are already cleared, so
                // no earlier lead's data survives.
                if (SetIsDemo(0))
                {
                    StopFlag(true, false);
                    return;
                }
                if (checkInternetActivationMessage)
                {
                    StopFlag(true, false);
                    return;
                }

                var webBrowser = sender as WebBrowser;
                if (webBrowser == null)
                    return;

                // Detached before parsing so that further DocumentCompleted events from the same
                // browser, such as frames or later loads, do not parse the page a second time.
                webBrowser.DocumentCompleted -= salesProfile_DocumentCompleted;
                
                if (StopFlag(false, false))
                {
                    return;
                }

                string id = this.profilePageUrl;
                // Both prefix replacements are case-sensitive; leadID is the text before the first
                // '?'. For example ".../sales/profile/123,abc?x=1" gives "123,abc". With no '?',
                // IndexOf returns -1, Substring throws, and the catch at the end logs it with no
                // row added.
                id = id.Replace("https://www.linkedin.com/sales/profile/", "").Replace("http://www.linkedin.com/sales/profile/", "");
                string leadID = id.Substring(0, id.IndexOf('?'));

                var document = webBrowser.Document;
                if (document == null)
                    return;
                var startKey = "<code id=\"embedded-json\"><!--";
                var endKey = "--></code>";
                var HTMLData = webBrowser.DocumentText;
                // This local title holds the page's <title> text and hides the title field; the
                // row further down uses this.title, the value SetVar filled during the walk.
                var title = Regex.Match(HTMLData, @"\<title\b[^>]*\>\s*(?<Title>[\s\S]*?)\</title\>", RegexOptions.IgnoreCase).Groups["Title"].Value;
                // The limit notice only stops the run when the page also lacks the embedded JSON;
                // a page that has both is still parsed.
                if (title.Contains("Page View Limit Reached") && !HTMLData.Contains(startKey))
                {
                    // The stop is raised before the modal message box, so waiting loops see it as
                    // soon as they next check StopFlag.
                    StopFlag(true, true);
                    MessageBox.Show(this, "LinkedIn has given the following message:" + Environment.NewLine + Environment.NewLine + "Sorry, we were unable to process your request." + Environment.NewLine + Environment.NewLine + "We noticed that an excessively high number of pages were being viewed through your Sales Navigator account. To protect our members' information, our User Agreement prohibits systematically viewing large numbers of Sales Navigator pages." + Environment.NewLine + Environment.NewLine + "Please try again after 24 hours.", "Sales Navigator Limit Reached", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                if (!HTMLData.Contains(startKey))
                    return;
                // startIndex points just past the opening marker, and the closing marker is
                // searched from there. If it is missing, IndexOf gives -1, which is below
                // startIndex, and the handler returns with no row.
                int startIndex = HTMLData.IndexOf(startKey) + startKey.Length;
                int endIndex = HTMLData.IndexOf(endKey, startIndex);
                if (endIndex < startIndex)
                    return;
                // The JSON is exactly the text inside the HTML comment that wraps the
                // embedded-json code element.
                var json = HTMLData.Substring(startIndex, endIndex - startIndex);
                JsonTool.JsonObject jsonObject = new JsonTool.JsonObject(json);
                // The walk fills the cleared field slots through SetVar; fields the JSON does not
                // mention stay "".
                WalkLeadJson(jsonObject, "");

                // Used only when _emailAnyLoc is set and the JSON gave no value for email: ExtractEmail then scans the
                // raw page text. A null result is normalised to "" so the Contains test below
                // cannot throw.
                if (_emailAnyLoc && email == "")
                {
                    email = ExtractEmail(webBrowser.DocumentText);
                }

                if (email == null)
                {
                    email = "";
                }

                // TryAdd records the lead ID before the name test, so a profile first seen without
                // a name is skipped on every later visit in this run. An email containing the
                // trimmed login text excludes the row; if that text is empty, Contains is true for
                // every email and no row is added.
                if (allKeys.TryAdd(leadID, null) && !email.Contains(txt_login.Text.Trim()))
                {
                    // A row needs at least a first or last name; a profile with only other fields
                    // is dropped even though its ID is already recorded.
                    if (fname != "" || lname != "")
                    {
                        // The column order here must match the grid's columns; the trimmed keyword
                        // box text is stored as the search term and leadID goes last.
                        dgvResults.Rows.Add(profileUrl, fname, lname, email, phone, twitter, imAccount, this.title, company, websites, industry, address, location, connections, skills, txt_keyword.Text.Trim(), leadID);
                        // Setting resultsFound to 1 ends the wait loop in OpenHistoryProfiles,
                        // ProcessPeoplePage or ProcessMainPeoplePage that navigated here.
                        resultsFound = 1;
                        lbl_contacts.Text = "Contacts Found: " + (dgvResults.RowCount - 1);
                        // Once the row count reaches lastAutoSavedRowPos + _autoSaveNumRecords, StartSaveThread runs.
                        if (dgvResults.RowCount >= lastAutoSavedRowPos + _autoSaveNumRecords)
                        {
                            StartSaveThread();
                        }
                    }
                }

                // With fromStr cleared, resultsBrowser_DocumentCompleted, mainPeoplePage_DocumentCompleted
                // and salesResultsPage_DocumentCompleted do not start another results pass until
                // fromStr is set to "Search" again.
                fromStr = "";
                // The locked block runs only when activationState differs from RegData.STANDARD and the grid holds more
                // than 100 rows.
                if (activationState == RegData.STANDARD || dgvResults.RowCount <= 100)
                {
                    return;
                }
                bool lockTaken = false;
                try
                {
                    // lockObject captures the object that was actually locked, so Exit releases
                    // that same object even if activationLock is reassigned. lockTaken guards against calling
                    // Exit when Enter failed.
                    Monitor.Enter(lockObject = activationLock, ref lockTaken);
                    // needToCheckActivation is read and cleared only while the lock is held, so
                    // two handlers cannot both show the activation message for the same setting.
                    if (needToCheckActivation)
                    {
                        checkInternetActivationMessage = true;
                        StopFlag(true, false);
                        // needToCheckActivation is cleared inside the lock, so this block runs once for each time needToCheckActivation
                        // is set.
                        needToCheckActivation = false;
                        // The message box is modal and is shown while the lock is still held, so
                        // any other entry into this block waits until the dialog and the Activate
                        // call below are done.
                        MessageBox.Show(closeMessageDlg);
                        // Only a STANDARD result from Activate changes state: both panels are
                        // hidden and backgroundWorker1 starts if it is idle. Any other result
                        // leaves the run stopped by the StopFlag call above.
                        if (clsGlobalVariable.Activate() == RegData.STANDARD)
                        {
                            activationState = RegData.STANDARD;
                            panel2.Visible = false;
                            panel1.Visible = false;
                            if (!backgroundWorker1.IsBusy)
                            {
                                backgroundWorker1.RunWorkerAsync();
                            }
                            // Grid copies to the clipboard no longer include the header row.
                            dgvResults.Invoke(new MethodInvoker(() =>
                            {
                                dgvResults.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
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
                // Any failure while parsing is logged here; whatever the walk had already set
                // stays in the field slots until the next profile page clears them.
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Removes whole script and style elements, content included. The backreference \1 makes
        /// the closing tag match the opening name, and Singleline lets the lazy .*? cross newlines.
        /// For example "&lt;script&gt;a&lt;/script&gt;b" becomes "b".
        /// </summary>
        public string RemoveScriptAndStyle(string HTML)
        {
            string regex = @"<(script|style)\b[^>]*?>.*?</\1>";
            return Regex.Replace(HTML, regex, "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Script and style blocks are removed first so their contents do not survive as text.
        /// Every remaining tag then becomes a space, and each "\n" becomes a space; "\r" is kept.
        /// For example "&lt;b&gt;Hi&lt;/b&gt;\nyo" becomes " Hi  yo".
        /// </summary>
        public string StripHTML(string htmlString)
        {
            string pattern = @"<(.|\n)*?>";
            return Regex.Replace(RemoveScriptAndStyle(htmlString), pattern, " ").Replace("\n", " ");
        }

        /// <summary>
        /// Clears the seen-lead set, then opens one profile URL per line that passes IsNotEmptyRecord in
        /// history.dat, waiting for each in turn.
        /// </summary>
        private void OpenHistoryProfiles()
        {
            List<string> ids = new List<string>();
            // Clearing allKeys lets leads already in the grid be added again during a history run.
            allKeys.Clear();

            try
            {
                // If reading fails partway, the message is shown but the lines read before the
                // error are still opened by the loop below.
                string filePath = GetStgsPath("history.dat");
                if (!File.Exists(filePath))
                    return;
                foreach (var line in File.ReadLines(filePath).Where(IsNotEmptyRecord))
                    ids.Add(line);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Loading Save data exception: " + ex.Message);
            }

            foreach (string id in ids)
            {
                // Each history line is used unchanged as the id query value.
                profilePageUrl = "https://www.linkedin.com/profile/view?id=" + id;
                // A new browser is created for each profile and disposed after its wait, so no
                // events from an earlier profile remain attached.
                this.profileBrowser = new WebBrowser();
                this.profileBrowser.ScriptErrorsSuppressed = true;
                profileBrowser.DocumentCompleted += profile_DocumentCompleted;
                profileBrowser.Navigate(profilePageUrl);
                // The reset comes after Navigate; this is enough because the handler can only run
                // inside the DoEvents of the loop below, not before.
                resultsFound = 0;
                // Navigate is asynchronous. The handler runs from the DoEvents in this loop, which
                // polls every 500 ms and stops early once resultsFound is 1.
                while (profileBrowser.ReadyState != WebBrowserReadyState.Complete)
                {
                    Thread.Sleep(500);
                    if (resultsFound == 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                }

                // The browser is disposed even when the wait ended through resultsFound while the
                // page was still loading.
                profileBrowser.Dispose();
                // Pauses _iDelay seconds in 500 ms steps, keeping the UI responsive; for example, _iDelay =
                // 3 gives six steps. A pause that has started is not cut short by a stop request.
                if (_iDelay > 0 && !StopFlag(false, false))
                {
                    int delay = _iDelay * 1000;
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
        /// Reads the digits after the first "page_num=" in the lowercased URL, so the parameter
        /// name is matched without regard to case. For example "...&amp;page_num=12&amp;x=1" gives
        /// 12. An empty digit run, such as "page_num=&amp;", makes Convert.ToInt32 throw, and the
        /// catch returns -1; a number beyond int range ends the same way.
        /// </summary>
        private int GetPageNumber(string url)
        {
            try
            {
                string lowerUrl = url.ToLower();
                // When the text is absent, IndexOf gives -1 and start becomes 8, so the scan
                // begins at the URL's ninth character. Usually that yields no digits and -1
                // through the catch.
                int start = lowerUrl.IndexOf("page_num=") + "page_num=".Length;
                char[] array = lowerUrl.ToCharArray();
                int end = lowerUrl.Length;
                for (int j = start; j < lowerUrl.Length; j++)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        end = j;
                        break;
                    }
                }
                // end starts at the string length, so end < start only when start lies past the
                // end of the URL.
                if (end < start)
                {
                    return -1;
                }
                string digits = lowerUrl.Substring(start, end - start);
                array = digits.ToCharArray();
                for (int j = digits.Length - 1; j >= 0; j--)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        return -1;
                    }
                }
                return Convert.ToInt32(digits);
            }
            catch (Exception ex)
            {
                catch_exception(ex);
                return -1;
            }
        }

        /// <summary>
        /// Parses the first "start=" and "count=" values and turns them into a 1-based page number.
        /// For example start=50, count=25 gives 50 / 25 + 1 = 3. start is written through its ref
        /// before count is parsed, so a failure on count still leaves the caller's start updated. A
        /// count of 0 throws DivideByZeroException, and the catch returns -1.
        /// </summary>
        private int GetSalesPageNumber(string url, ref int start, ref int count)
        {
            try
            {
                string lowerUrl = url.ToLower();
                // As in GetPageNumber, a missing "start=" makes the scan begin at index 5, and
                // empty or oversized digit runs end in -1 through the catch.
                int newStart = lowerUrl.IndexOf("start=") + "start=".Length;
                char[] array = lowerUrl.ToCharArray();
                int newEnd = lowerUrl.Length;
                for (int j = newStart; j < lowerUrl.Length; j++)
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
                string startDigits = lowerUrl.Substring(newStart, newEnd - newStart);
                array = startDigits.ToCharArray();
                for (int j = startDigits.Length - 1; j >= 0; j--)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        return -1;
                    }
                }
                start = Convert.ToInt32(startDigits);
                // The first "count=" in the whole URL is used, wherever it appears relative to
                // start=.
                newStart = lowerUrl.IndexOf("count=") + "count=".Length;
                array = lowerUrl.ToCharArray();
                newEnd = lowerUrl.Length;
                for (int j = newStart; j < lowerUrl.Length; j++)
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
                string countDigits = lowerUrl.Substring(newStart, newEnd - newStart);
                array = countDigits.ToCharArray();
                for (int j = countDigits.Length - 1; j >= 0; j--)
                {
                    if (!char.IsDigit(array[j]))
                    {
                        return -1;
                    }
                }
                count = Convert.ToInt32(countDigits);
                return start / count + 1;
            }
            catch (Exception ex)
            {
                catch_exception(ex);
                return -1;
            }
        }

        /// <summary>
        /// Detaches itself so ProcessPeoplePage's own navigations do not re-enter through this handler; ProcessPeoplePage
        /// re-attaches it before it jumps pages. The visibility swap is undone after the catch, so
        /// it is restored on error too.
        /// </summary>
        private void resultsBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The browser swap makes resultsBrowser visible while its page is processed, including
            // every profile opened from it.
            try
            {
                this.resultsBrowser.Visible = true;
                this.mainBrowser.Visible = false;
                var webBrowser = sender as WebBrowser;
                if (webBrowser != null)
                    webBrowser.DocumentCompleted -= resultsBrowser_DocumentCompleted;
                // Processing happens only during a search; fromStr is cleared to "" by
                // salesProfile_DocumentCompleted after each profile.
                if (!StopFlag(false, false) && fromStr == "Search")
                {
                    ProcessPeoplePage();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Message: " + ex.Message);
                catch_exception(ex);
            }
            this.resultsBrowser.Visible = false;
            this.mainBrowser.Visible = true;
        }

        /// <summary>
        /// Handles one results page in resultsBrowser. HTMLData is captured before the next-page link is
        /// clicked, so the profiles opened below come from this page even though the browser has
        /// already moved on; the method then recurses for the newly loaded page.
        /// </summary>
        private void ProcessPeoplePage()
        {
            try
            {
                // Url and Body are read before any click. A null Url throws and ends here in the
                // catch, which shows the full exception text.
                string url = resultsBrowser.Url.ToString();
                if (resultsBrowser.Document != null)
                {
                    if (resultsBrowser.Document.Body == null)
                        return;
                    var HTMLData = resultsBrowser.Document.Body.InnerHtml;
                    bool isClicked = false;
                    // A URL without page_num is treated as page 1; the page 2 link is found
                    // through IsPageTwoLink, and only the first match is clicked.
                    if (!url.Contains("page_num="))
                    {
                        lblPage.Text = "Page No.: 1";
                        var elementsByTag = resultsBrowser.Document.GetElementsByTagName("a");
                        var elems = elementsByTag.Cast<HtmlElement>().Where(IsPageTwoLink);
                        foreach (var elem in elems)
                        {
                            elem.InvokeMember("click");
                            // Up to 0x50 waits of 100 ms each, about 8 seconds, for the clicked
                            // page to load; the wait ends early if StopFlag reports a stop.
                            for (int j = 0; j < 0x50 && !StopFlag(false, false); j++)
                            {
                                Thread.Sleep(100);
                                Application.DoEvents();
                            }
                            isClicked = true;
                            break;
                        }
                        // The commercial-limit notice is only shown; it is checked only on this
                        // first-page branch and does not stop the run.
                        if (HTMLData.Contains("i18n_reached_limit_with_name") && HTMLData.Contains("i18n_reached_limit_upsell_upgrade"))
                        {
                            MessageBox.Show("LinkedIn given you the message:" + Environment.NewLine + Environment.NewLine + "You’ve reached the commercial use limit on search." + Environment.NewLine + Environment.NewLine + "Please upgrade to LinkedIn Business Plus, Sales Navigator, or Recruiter to get unlimited searches.", "LinkedIn Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // Runs ProcessPeoplePage again on the page the click loaded, without opening this page's
                        // profiles. That page has page_num set, so the branch below can jump to
                        // page fromPageTotal. With no page 2 to click, the run finishes here.
                        if (!chkExtractFromHistory.Checked && jumpToFromPage && fromPageTotal > 2)
                        {
                            if (isClicked)
                            {
                                ProcessPeoplePage();
                                return;
                            }
                            IsTimerRunning(true);
                            MessageBox.Show("Lead Extraction has Finished");
                            EnableSearchControls(true);
                            return;
                        }
                    }
                    else
                    {
                        int pageNumber = GetPageNumber(url);
                        lblPage.Text = "Page No.: " + pageNumber;
                        // Skips ahead by rewriting the page 2 URL to page fromPageTotal; the loaded page is
                        // handled through resultsBrowser_DocumentCompleted.
                        if (pageNumber == 2 && jumpToFromPage && fromPageTotal > 2)
                        {
                            // Only the literal text "page_num=2" is rewritten. For example, with
                            // fromPageTotal 5 the URL "...page_num=2&x" becomes "...page_num=5&x".
                            // Profiles on page 2 itself are not opened.
                            url = url.Replace("page_num=2", "page_num=" + fromPageTotal);
                            // The handler is re-attached so the jumped-to page is processed by
                            // resultsBrowser_DocumentCompleted. That call runs nested inside the
                            // DoEvents loop below before this method returns.
                            resultsBrowser.DocumentCompleted += resultsBrowser_DocumentCompleted;
                            resultsBrowser.Navigate(url);
                            while (resultsBrowser.ReadyState != WebBrowserReadyState.Complete)
                            {
                                Thread.Sleep(500);
                                Application.DoEvents();
                            }
                            return;
                        }
                        // A -1 from GetPageNumber means no next-page click is made, so isClicked stays false
                        // and the run finishes after this page.
                        if (pageNumber >= 0)
                        {
                            int nextPage = pageNumber + 1;
                            // lastPageTotal caps the last page followed.
                            if (nextPage <= lastPageTotal)
                            {
                                var elementsByTag = resultsBrowser.Document.GetElementsByTagName("a");
                                foreach (HtmlElement anchor in elementsByTag)
                                {
                                    // A stop is checked for each anchor scanned, so a long link
                                    // list can be cut short before any click.
                                    if (StopFlag(false, false))
                                    {
                                        IsTimerRunning(true);
                                        MessageBox.Show("Extraction Stopped");
                                        EnableSearchControls(true);
                                        return;
                                    }
                                    // The first anchor whose lowercased href contains "page_num="
                                    // plus the next number is clicked; the loop then waits up to
                                    // about 8 seconds as on page 1.
                                    if (anchor.GetAttribute("href").ToLower().Contains("page_num=" + nextPage))
                                    {
                                        anchor.InvokeMember("click");
                                        for (int j = 0; j < 0x50 && !StopFlag(false, false); j++)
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
                    // Profile links come from the page's HTML as captured at the top, even when a
                    // next-page click has already replaced the document.
                    var profileLinks = ExtractProfileLinks(HTMLData);
                    foreach (var link in profileLinks)
                    {
                        if (StopFlag(false, false))
                        {
                            IsTimerRunning(true);
                            MessageBox.Show("Lead Extraction Stopped");
                            EnableSearchControls(true);
                            return;
                        }
                        // When _outOfNetwork is false, only links marked authType=OUT_OF_NETWORK are opened.
                        if (!_outOfNetwork && !link.Contains("authType=OUT_OF_NETWORK"))
                            continue;
                        profilePageUrl = link.Replace("&amp;", "&").Replace(":", "%3A").Replace(",", "%2C").Replace("https%3A", "https:").Replace("http%3A", "http:");
                        this.profileBrowser = new WebBrowser();
                        this.profileBrowser.ScriptErrorsSuppressed = true;
                        profileBrowser.DocumentCompleted += profile_DocumentCompleted;
                        profileBrowser.Navigate(profilePageUrl);
                        // Reset after Navigate and before the wait, so a 1 can only come from this
                        // profile's handler running during the DoEvents below.
                        resultsFound = 0;
                        while (profileBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Thread.Sleep(500);
                            if (resultsFound == 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                        }
                        profileBrowser.Dispose();
                        // The pause works the same way as in OpenHistoryProfiles: _iDelay seconds
                        // in 500 ms steps, skipped when a stop is already reported.
                        if (_iDelay > 0 && !StopFlag(false, false))
                        {
                            int delay = _iDelay * 1000;
                            int elapsed = 0;
                            while (elapsed < delay)
                            {
                                Thread.Sleep(500);
                                elapsed += 500;
                                Application.DoEvents();
                            }
                        }
                    }
                    // Each further page is handled by a nested call, so the call depth grows by
                    // one per page followed. The finished message comes from the innermost call,
                    // when no next page was clicked.
                    if (isClicked)
                    {
                        ProcessPeoplePage();
                    }
                    else
                    {
                        IsTimerRunning(true);
                        MessageBox.Show("Lead Extraction has Finished");
                        EnableSearchControls(true);
                    }
                }
                else
                {
                    // A page with no document ends the run as finished.
                    IsTimerRunning(true);
                    MessageBox.Show("Lead Extraction has Finished");
                    EnableSearchControls(true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Detaches first so that later loads in mainBrowser do not re-enter here unless
        /// ProcessMainPeoplePage attaches the handler again before a jump.
        /// </summary>
        private void mainPeoplePage_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                var webBrowser = sender as WebBrowser;
                if (webBrowser != null)
                    webBrowser.DocumentCompleted -= mainPeoplePage_DocumentCompleted;
                if (!StopFlag(false, false) && fromStr == "Search")
                {
                    ProcessMainPeoplePage();
                }
            }
            catch (Exception ex)
            {
                // Here the error is logged before the message box is shown, the reverse of the
                // other results handlers.
                catch_exception(ex);
                MessageBox.Show("Error Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Same walk as ProcessPeoplePage but on mainBrowser. On the first page, when fromPageTotal &gt; 2, it recurses once page 2
        /// is clicked and finishes when there is none, and it jumps ahead whenever the current page is
        /// below fromPageTotal.
        /// </summary>
        private void ProcessMainPeoplePage()
        {
            // Unlike ProcessPeoplePage, this path does not swap browser visibility and does not
            // read chkExtractFromHistory or jumpToFromPage; only fromPageTotal controls skipping
            // ahead.
            try
            {
                string url = mainBrowser.Url.ToString();
                if (mainBrowser.Document != null)
                {
                    if (mainBrowser.Document.Body == null)
                        return;
                    var HTMLData = mainBrowser.Document.Body.InnerHtml;
                    bool isClicked = false;
                    if (!url.Contains("page_num="))
                    {
                        lblPage.Text = "Page No.: 1";
                        var elementsByTag = mainBrowser.Document.GetElementsByTagName("a");
                        // The page 2 link is chosen by IsPageTwoLinkAlt rather than IsPageTwoLink;
                        // again only the first match is clicked.
                        var elems = elementsByTag.Cast<HtmlElement>().Where(IsPageTwoLinkAlt);
                        foreach (var elem in elems)
                        {
                            elem.InvokeMember("click");
                            for (int j = 0; j < 0x50 && !StopFlag(false, false); j++)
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
                        // With fromPageTotal above 2, page 1's profiles are not opened. Without a
                        // page 2 link to click, the run ends here as finished.
                        if (fromPageTotal > 2)
                        {
                            if (isClicked)
                            {
                                ProcessMainPeoplePage();
                                return;
                            }
                            IsTimerRunning(true);
                            MessageBox.Show("Lead Extraction has Finished");
                            EnableSearchControls(true);
                            return;
                        }
                    }
                    else
                    {
                        int pageNumber = GetPageNumber(url);
                        lblPage.Text = "Page No.: " + pageNumber;
                        // Only the literal "page_num=2" is rewritten. For example, page 2 with
                        // fromPageTotal 6 navigates to page_num=6; from there pageNumber equals
                        // fromPageTotal and the normal next-page click resumes.
                        if (fromPageTotal > 2 && pageNumber < fromPageTotal)
                        {
                            url = url.Replace("page_num=2", "page_num=" + fromPageTotal);
                            // Re-attached so the navigated page comes back through
                            // mainPeoplePage_DocumentCompleted, which runs nested inside the
                            // DoEvents loop below.
                            mainBrowser.DocumentCompleted += mainPeoplePage_DocumentCompleted;
                            mainBrowser.Navigate(url);
                            while (mainBrowser.ReadyState != WebBrowserReadyState.Complete)
                            {
                                Thread.Sleep(500);
                                Application.DoEvents();
                            }
                            return;
                        }
                        if (pageNumber >= 0)
                        {
                            int nextPage = pageNumber + 1;
                            // lastPageTotal caps the last page followed, as in ProcessPeoplePage.
                            if (nextPage <= lastPageTotal)
                            {
                                var elementsByTag = mainBrowser.Document.GetElementsByTagName("a");
                                foreach (HtmlElement anchor in elementsByTag)
                                {
                                    if (StopFlag(false, false))
                                    {
                                        IsTimerRunning(true);
                                        MessageBox.Show("Extraction Stopped");
                                        EnableSearchControls(true);
                                        return;
                                    }
                                    if (anchor.GetAttribute("href").ToLower().Contains("page_num=" + nextPage))
                                    {
                                        anchor.InvokeMember("click");
                                        for (int j = 0; j < 0x50 && !StopFlag(false, false); j++)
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
                    // Links are taken from the HTML captured before any click, so they belong to
                    // the page that was current when this call began.
                    var profileLinks = ExtractProfileLinks(HTMLData);
                    foreach (var link in profileLinks)
                    {
                        if (StopFlag(false, false))
                        {
                            IsTimerRunning(true);
                            MessageBox.Show("Lead Extraction Stopped");
                            EnableSearchControls(true);
                            return;
                        }
                        // When _outOfNetwork is false, only links marked authType=OUT_OF_NETWORK
                        // are opened.
                        if (!_outOfNetwork && !link.Contains("authType=OUT_OF_NETWORK"))
                            continue;                        
                        profilePageUrl = link.Replace("&amp;", "&").Replace(":", "%3A").Replace(",", "%2C").Replace("https%3A", "https:").Replace("http%3A", "http:");
                        this.profileBrowser = new WebBrowser();
                        this.profileBrowser.ScriptErrorsSuppressed = true;
                        profileBrowser.DocumentCompleted += profile_DocumentCompleted;
                        profileBrowser.Navigate(profilePageUrl);
                        // Set to 0 after Navigate; the profile handler can only change it during
                        // the DoEvents below, and a 1 ends the wait early.
                        resultsFound = 0;
                        while (profileBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            Thread.Sleep(500);
                            if (resultsFound == 1)
                            {
                                break;
                            }
                            Application.DoEvents();
                        }
                        profileBrowser.Dispose();
                        // The same pause as in the other loops: _iDelay seconds in 500 ms steps,
                        // skipped once a stop is reported.
                        if (_iDelay > 0 && !StopFlag(false, false))
                        {
                            int delay = _iDelay * 1000;
                            int elapsed = 0;
                            while (elapsed < delay)
                            {
                                Thread.Sleep(500);
                                elapsed += 500;
                                Application.DoEvents();
                            }
                        }
                    }
                    // Recursion continues only after a next-page click; otherwise this call ends
                    // the run and re-enables the search controls.
                    if (isClicked)
                    {
                        ProcessMainPeoplePage();
                    }
                    else
                    {
                        IsTimerRunning(true);
                        MessageBox.Show("Lead Extraction has Finished");
                        EnableSearchControls(true);
                    }
                }
                else
                {
                    IsTimerRunning(true);
                    MessageBox.Show("Lead Extraction has Finished");
                    EnableSearchControls(true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Detaches itself and runs ProcessResultsPage only when no stop is reported and fromStr is "Search".
        /// </summary>
        private void salesResultsPage_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                var webBrowser = sender as WebBrowser;
                if (webBrowser != null)
                    webBrowser.DocumentCompleted -= salesResultsPage_DocumentCompleted;
                if (!StopFlag(false, false) && fromStr == "Search")
                {
                    ProcessResultsPage();
                }
            }
            catch (Exception ex)
            {
                // A failure shows only the message text and logs the exception; no page is
                // processed, and the handler is already detached if it got that far.
                MessageBox.Show("Error Message: " + ex.Message);
                catch_exception(ex);
            }
        }
    }
}
