/*
 * Persists and restores the form's state and runs its periodic registration check. A background
 * worker polls a registration endpoint through CheckOnline and records the answer behind a lock
 * with SetIsDemo, and the completion handler reads that flag. Grid results go to a CSV in a
 * per-tool temp folder: SaveGridResultsFst truncates the file and writes the header, then
 * SaveGridResultsTimer appends only the rows added since the last save, tracked by
 * lastAutoSavedRowPos. The crawl history in allKeys is written to and read from its own file, and
 * user options and login data go through a settings.ini in the application folder, with the
 * password encrypted by EncryptText. Every grid, history and login path is skipped unless the
 * activation state is STANDARD or the matching option is on.
 */
using LinkedInProcessorLib;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
    public partial class LinkedinLeadExtractor : Form
    {
        #region "Methods"

        /// <summary>
        /// Reads or writes the shared _is_Demo flag under MyLock so the background checker and UI
        /// code never race on it. The default argument 0 means read and return the flag. Any other
        /// value writes it, with 1 setting true and anything else false, and then returns false.
        /// For example, SetIsDemo(2) clears the flag and returns false.
        /// </summary>
        private bool SetIsDemo(int value = 0)
        {
            lock (MyLock)
            {
                if (value == 0) return _is_Demo;
                _is_Demo = value == 1;
                return false;
            }
        }

        /// <summary>
        /// Returns 1 or 2 from the registration endpoint's answer and stores the matching RegData
        /// state in clsGlobalVariable. It returns 0 only when the response stream is null, and
        /// callers read 0 as "leave the flag alone".
        /// </summary>
        private int CheckOnline()
        {
            try
            {
                var client = new WebClient
                {
                    UseDefaultCredentials = true
                };
                client.Headers.Add("user-agent", "ASP.NET WebClient");
                // Issues a GET to registerHost + registerQuery and reads the whole body as text.
                var websiteStream = client.OpenRead(registerHost + registerQuery);
                if (websiteStream == null)
                    return 0;
                var reader = new StreamReader(websiteStream);
                var data = reader.ReadToEnd();
                websiteStream.Close();
                // "true" is tested before "false", so a body that contains both words yields 1 and
                // CONNECTED.
                if (data.Contains("true"))
                {
                    clsGlobalVariable.setConnection(RegData.CONNECTED);
                    return 1;
                }

                if (data.Contains("false"))
                {
                    clsGlobalVariable.setConnection(RegData.NOTCONNECTED);
                    return 2;
                }
            }
            catch (Exception)
            {
                // On any network or read failure the last stored state decides the result.
                // NOTCONNECTED gives 2 and every other state gives 1, so an unreachable server
                // keeps the previous outcome.
                return clsGlobalVariable.GetConnection() == RegData.NOTCONNECTED ? 2 : 1;
            }


            // Reached when the body contains neither word. The result is 1 only if the stored
            // state is already CONNECTED, otherwise 2.
            if (clsGlobalVariable.GetConnection() != RegData.CONNECTED)
                return 2;
            return 1;
        }


        /// <summary>
        /// Runs on a BackgroundWorker thread. It performs one check at once, then keeps polling
        /// until SetIsDemo reports the flag as set, and the worker then completes.
        /// </summary>
        private void BgwCheckOnline_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var res = CheckOnline();
                if (res != 0)
                    SetIsDemo(res);
                // The loop ticks once per second. A recheck happens only after three full
                // iCheckOnlineInterval periods in milliseconds. For example, with an interval of
                // 60000 the endpoint is queried again about every 180 seconds.
                var timePassed = 0;
                var numtries = 0;
                while (!SetIsDemo())
                {
                    Thread.Sleep(1000);
                    timePassed += 1000;
                    if (timePassed < iCheckOnlineInterval) continue;
                    timePassed = 0;
                    numtries++;
                    if (numtries < 3) continue;
                    numtries = 0;

                    // A 0 result leaves the flag unchanged, so the loop keeps waiting.
                    res = CheckOnline();
                    if (res != 0)
                        SetIsDemo(res);
                }
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Runs after the polling worker ends and warns the user only when the flag ended up set.
        /// </summary>
        private void BgCheckOK_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_is_Demo)
                MessageBox.Show(Parent, $@"Your registration has been canceled due to refunding amount or any reason. Your software copy will not work properly.{Environment.NewLine}Please contact support@softvendor.example with your purchase information.", @"Registeraton Cancelled");
        }

        /// <summary>
        /// Shows the filter dialog and deletes grid rows in place. A row goes when a checked column
        /// contains any filter term, or, failing that, when a column marked for "remove if empty"
        /// is blank.
        /// </summary>
        private void bFilter_Click(object sender, EventArgs e)
        {
            try
            {
                var frmfltr = _frmFilter;
                if (frmfltr.ShowDialog() != DialogResult.OK) return;
                // Lower-cases the term list and turns tabs, LF and CR into CR so that any of them
                // separates terms. For example, "Acme\tFoo\r\nBar" becomes "acme\rfoo\r\rbar".
                var text = Regex.Replace(frmfltr._filters.ToLower(), @"\t|\n|\r", "\r");

                // Splits on CR, trims each piece and drops empty pieces, so the example yields the
                // terms acme, foo and bar.
                var filterLines = from line in text.Split('\r')
                                  select line.Trim()
                    into trimmedLine
                                  where !string.IsNullOrEmpty(trimmedLine)
                                  select trimmedLine;
                var filters = filterLines.ToList();

                var rowCount = dgvResults.Rows.Count;
                for (var i = 0; i < rowCount; i++)
                {
                    // Rows without a first name are never touched. Because of this the later
                    // first-name blank test can only match values that are empty or all
                    // whitespace.
                    if (dgvResults.Rows[i].Cells[(int) GridColumns.firstName].Value == null) continue;
                    var toRemove = false;
                    // Matching is a lower-cased substring test, so the term "gmail" removes any
                    // email cell that contains it. The !toRemove guards stop checking once one
                    // column has matched.
                    if (filters.Any())
                    {
                        if (!toRemove && frmfltr._chkProfileLink &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.profileLink].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.profileLink].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chkfName &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.firstName].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.firstName].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chklName &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.lastName].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.lastName].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chkEmail &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.email].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.email].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chkPhone &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.phone].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.phone].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chkTwitter &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.twitter].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.twitter].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chkMessenger &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.messenger].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.messenger].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;

                        if (!toRemove && frmfltr._chkAddress &&
                            dgvResults.Rows[i].Cells[(int) GridColumns.location].Value != null)
                            if (filters.Any(x =>
                                dgvResults.Rows[i].Cells[(int) GridColumns.location].Value.ToString().ToLower()
                                    .Contains(x)))
                                toRemove = true;
                    }

                    // The empty-column rules apply only to rows the term filters kept. They work
                    // even when no terms were entered.
                    if (!toRemove)
                    {
                        if (!toRemove && frmfltr._chkProfileLinkRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.profileLink].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.profileLink].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chkfNameRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.firstName].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.firstName].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chklNameRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.lastName].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.lastName].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chkEmailRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.email].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.email].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chkPhoneRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.phone].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.phone].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chkTwitterRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.twitter].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.twitter].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chkMessengerRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.messenger].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.messenger].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;

                        if (!toRemove && frmfltr._chkAddressRem)
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.location].Value == null ||
                                dgvResults.Rows[i].Cells[(int) GridColumns.location].Value.ToString().Trim() ==
                                string.Empty)
                                toRemove = true;
                    }

                    // After RemoveAt the next row shifts into index i. Decrementing i and rowCount
                    // makes the loop look at that row again and stops it before the shrunken end
                    // of the grid.
                    if (!toRemove) continue;
                    dgvResults.Rows.RemoveAt(i);
                    rowCount--;
                    i--;
                }
            } catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Opens a fixed web address in the default browser and sends any launch failure to
        /// catch_exception.
        /// </summary>
        private void label4_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.softvendor.example");
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Toggles the second panel of tblLogin, keeps the link text showing the action that is now
        /// available, and restarts the counter through resetLCounter in both cases.
        /// </summary>
        private void lShowHideLogin_Click(object sender, EventArgs e)
        {
            try
            {
                if (tblLogin.Panel2Collapsed)
                {
                    tblLogin.Panel2Collapsed = false;
                    lShowHideLogin.Text = @"Hide";
                    resetLCounter(null, null);
                }
                else
                {
                    tblLogin.Panel2Collapsed = true;
                    lShowHideLogin.Text = @"Show";
                    resetLCounter(null, null);
                }
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Opens the row's profile link in the default browser, only when the grid check reports
        /// STANDARD.
        /// </summary>
        private void dgvResults_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (clsGlobalVariable.CheckGridVals() != RegData.STANDARD) return;
                // A grid with fewer than two rows is ignored.
                if (dgvResults.RowCount < 2)
                    return;
                if (dgvResults.CurrentRow == null || dgvResults.CurrentRow.Cells[(int) GridColumns.profileLink] == null ||
                    dgvResults.CurrentRow.Cells[(int) GridColumns.profileLink].Value.Equals(""))
                    return;
                if (!dgvResults.CurrentRow.Cells[(int) GridColumns.profileLink].Value.ToString().Contains("http"))
                    Process.Start("http://" + dgvResults.CurrentRow.Cells[(int) GridColumns.profileLink].Value);
                else
                    Process.Start(dgvResults.CurrentRow.Cells[(int) GridColumns.profileLink].Value.ToString());
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Starts a fresh auto-save CSV. It holds only the header row, and the row cursor resets so
        /// the next timer save writes every row from the top.
        /// </summary>
        private void SaveGridResultsFst()
        {
            try
            {
                if (!_autoSaveData) return;
                // The open auto-save writer must be closed first. File.Open with only a mode
                // requests no sharing, so opening the same file again while it is held would
                // throw.
                if (_autoSaveFile != null)
                {
                    _autoSaveFile.Close();
                    _autoSaveFile = null;
                }
                var stream = File.Open(GetStgsPath("GridData.csv"), FileMode.Create);
                var writer = new StreamWriter(stream, Encoding.UTF8);
                var headerRow = new StringBuilder();
                // Header texts are joined with commas and have no comma after the last column.
                for (var j = 0; j < dgvResults.Columns.Count; j++)
                    headerRow.Append(j != dgvResults.Columns.Count - 1
                        ? dgvResults.Columns[j].HeaderText + ","
                        : dgvResults.Columns[j].HeaderText);
                headerRow.AppendLine("");
                writer.Write(headerRow);
                headerRow.Clear();
                writer.Close();
                // The next SaveGridResultsTimer call appends from grid row 0, right after this
                // header.
                lastAutoSavedRowPos = 0;
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Builds a path in a folder under the system temp directory, named from the application
        /// domain's friendly name up to its first dot plus "Plus". For example, "Tool.exe" gives
        /// the folder "ToolPlus". The folder is created when missing.
        /// </summary>
        private string GetStgsPath(string fileName)
        {
            try
            {
                var toolFldName =  AppDomain.CurrentDomain.FriendlyName;
                // A friendly name with no dot makes IndexOf return -1 and Substring throw. The
                // catch then logs it and the method returns an empty string.
                toolFldName = toolFldName.Substring(0, toolFldName.IndexOf('.')) + "Plus";
                var appDataPath = Path.Combine(Path.GetTempPath(), toolFldName);
                Directory.CreateDirectory(appDataPath);
                return appDataPath + @"\" + fileName;
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
            return "";
        }

        /// <summary>
        /// Rewrites history.dat from scratch with one allKeys key per line, then closes the writer
        /// so the next call opens a fresh one.
        /// </summary>
        private void SaveHistory()
        {
            try
            {
                if (activationState != RegData.STANDARD) return;
                if (!_saveHistory) return;

                if (historyAutoSaveFile == null)
                    historyAutoSaveFile = new StreamWriter(
                        File.Open(GetStgsPath("history.dat"), FileMode.Create),
                        Encoding.UTF8);

                if (historyAutoSaveFile == null) return;
                {
                    var keys = new StringBuilder();
                    var j = 0;
                    // Keys are buffered and flushed in batches of 100. For example, 250 keys
                    // produce two full writes of 100 and a final write of 50.
                    foreach (var key in allKeys)
                    {
                        keys.Append(key.Key);
                        keys.AppendLine("");
                        j++;
                        if (j < 100) continue;
                        historyAutoSaveFile.Write(keys);
                        historyAutoSaveFile.Flush();
                        keys.Clear();
                        j = 0;
                    }

                    if (j > 0)
                    {
                        historyAutoSaveFile.Write(keys);
                        historyAutoSaveFile.Flush();
                        keys.Clear();
                    }

                    historyAutoSaveFile.Flush();
                    historyAutoSaveFile.Close();
                    historyAutoSaveFile = null;
                }
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Merges history.dat into allKeys, one line per key with an empty value. Duplicate lines
        /// are dropped by TryAdd.
        /// </summary>
        private void LoadHistory()
        {
            try
            {
                if (activationState != RegData.STANDARD) return;
                if (!_saveHistory) return;
                var loadfile = GetStgsPath("history.dat");
                if (!File.Exists(loadfile)) return;
                var lines = File.ReadLines(loadfile);
                foreach (var line in lines) allKeys.TryAdd(line, "");
                // Once the dictionary holds 500000 or more keys, the whole history is discarded
                // and replaced with an empty dictionary, in memory only. The file stays as it is
                // until the next SaveHistory call.
                if (allKeys.Count < 500000) return;
                allKeys.Clear();
                allKeys = new ConcurrentDictionary<string, object>();
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Appends the grid rows added since the last save to GridData.csv. It runs only in
        /// STANDARD activation with auto-save enabled.
        /// </summary>
        private void SaveGridResultsTimer()
        {
            try
            {
                if (activationState != RegData.STANDARD) return;
                if (!_autoSaveData) return;

                // When the flag from SetIsDemo is set, the CSV is opened with FileMode.Create,
                // which empties it, and then closed without saving any rows.
                if (SetIsDemo())
                {
                    {
                        if (_autoSaveFile == null)
                            _autoSaveFile = new StreamWriter(
                                File.Open(GetStgsPath("GridData.csv"), FileMode.Create),
                                Encoding.UTF8);
                        if (_autoSaveFile == null) return;
                        _autoSaveFile.Close();
                        return;
                    }
                }

                // _isBusyAutoSave keeps a second call from writing while a save is still in
                // progress.
                if (_isBusyAutoSave)
                    return;
                _isBusyAutoSave = true;
                if (_autoSaveFile == null)
                    _autoSaveFile = new StreamWriter(
                        File.Open(GetStgsPath("GridData.csv"), FileMode.Append),
                        Encoding.UTF8);
                if (_autoSaveFile == null) return;
                var rows = new StringBuilder();
                var j = 0;
                {
                    // The grid's last row is left out, so rows lastAutoSavedRowPos through Count -
                    // 2 are written. For example, with a cursor of 5 and 12 rows, rows 5 to 10 are
                    // appended.
                    for (var i = lastAutoSavedRowPos; i < dgvResults.Rows.Count - 1; i++)
                    {
                        for (var column = 0; column < dgvResults.Columns.Count; column++)
                        {
                            // A row whose profile link is null contributes no cells, so only a
                            // bare line break is written for it.
                            if (dgvResults.Rows[i].Cells[(int) GridColumns.profileLink].Value == null) continue;
                            // Commas inside a value become semicolons and line breaks are
                            // stripped, so each record stays on one CSV line with the same column
                            // count as the header.
                            rows.Append(dgvResults.Rows[i].Cells[column].Value != null
                                ? Regex
                                    .Replace(dgvResults.Rows[i].Cells[column].Value.ToString().Replace(',', ';'),
                                        @"\r\n|\n|\r|" + Environment.NewLine, "")
                                : "");
                            if (column < dgvResults.Columns.Count - 1) rows.Append(",");
                        }

                        rows.AppendLine("");
                        j++;
                        // The buffer is written once it holds 101 rows, and the rest is written
                        // after the loop.
                        if (j <= 100) continue;
                        _autoSaveFile.Write(rows);
                        rows.Clear();
                        j = 0;
                    }

                    _autoSaveFile.Write(rows);
                    rows.Clear();
                    _autoSaveFile.Close();
                    _autoSaveFile = null;
                    _isBusyAutoSave = false;

                    // Moves the cursor to the row after the last one written, so the next call
                    // resumes there.
                    lastAutoSavedRowPos = dgvResults.Rows.Count - 1;
                }
            }
            catch (Exception ex)
            {
                // The busy flag is cleared on failure so later saves are not blocked for good.
                _isBusyAutoSave = false;
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Opens Help.chm through the WinForms help system and shows an error box naming the file
        /// if that fails.
        /// </summary>
        private void bHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Help.ShowHelp(this, "Help.chm");
            }
            catch (Exception)
            {
                MessageBox.Show("Help.chm", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void BgwSpare_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void BgwSpare_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Opens a help page about commercial-use search limits in the default browser, and both
        /// shows and logs any failure.
        /// </summary>
        private void lCommercial_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(
                    "https://help.linkedin.com/app/answers/detail/a_id/52950/~/commercial-use-limit-on-search");
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Commercial Use:{ex.Message}");
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Stores the search type index, the out-of-network option and the From/To range under the
        /// LoginInfo section of settings.ini in the application folder.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                WritePrivateProfileString("LoginInfo", "cmbSearchType", cmb_content.SelectedIndex.ToString(),
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "checkBoxOutOfNetwork",
                    _outOfNetwork ? "True" : "False",
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "From", txt_from.Text,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "To", txt_to.Text,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Saves the login only when cbLogin is checked. The password is stored in its EncryptText
        /// form. When the box is unchecked, the save flag becomes "0" and both stored credentials
        /// are blanked.
        /// </summary>
        private void SaveLoginState()
        {
            try
            {
                if (cbLogin.Checked)
                {
                    WritePrivateProfileString("LoginInfo", "save", "1",
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    WritePrivateProfileString("LoginInfo", "username", txt_login.Text,
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    WritePrivateProfileString("LoginInfo", "password", EncryptText(txt_password.Text),
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                }
                else
                {
                    WritePrivateProfileString("LoginInfo", "save", "0",
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    WritePrivateProfileString("LoginInfo", "username", "",
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    WritePrivateProfileString("LoginInfo", "password", "",
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                }
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Has no try/catch, so a failure here reaches the caller.
        /// </summary>
        private void SaveDontShow()
        {
            WritePrivateProfileString("LoginInfo", "dontshow",
                _dontshowRegForm
                    ? "1"
                    : "0", AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
        }

        /// <summary>
        /// Writes each advanced option as "True"/"False" or as a number, in the same keys
        /// LoadSettings reads back.
        /// </summary>
        private void SaveAdvSettings()
        {
            try
            {
                WritePrivateProfileString("LoginInfo", "checkBoxOutOfNetwork",
                    _outOfNetwork ? "True" : "False",
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "checkBoxEmailAnyLoc",
                    _emailAnyLoc ? "True" : "False",
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "checkBoxDontRecrawl",
                    _dontCrawlTwice ? "True" : "False",
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "autoSaveData",
                    _autoSaveData ? "True" : "False",
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "saveHistory",
                    _saveHistory ? "True" : "False",
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "iDelay", _iDelay.ToString(),
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                WritePrivateProfileString("LoginInfo", "AutoSaveNumRecords", _autoSaveNumRecords.ToString(),
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Reads settings.ini back into the controls and fields, and passes the advanced options to
        /// clsGlobalVariable before reading the range and login values. Any parse error, such as a
        /// non-numeric iDelay, jumps to the catch, so every setting after it stays unloaded.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                var buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "cmbSearchType", "1", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                // Converts the returned bytes up to the first zero into a string, one byte per
                // character. For example, the bytes 4E 6F 00 give "No".
                var value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                cmb_content.SelectedIndex = Convert.ToInt32(value);


                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "checkBoxOutOfNetwork", "True", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                // A boolean only changes when the stored text contains the value opposite to its
                // default. When the key is missing, the default string is returned and the field
                // keeps its current value.
                if (value.Contains("False"))
                    _outOfNetwork = false;

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "checkBoxEmailAnyLoc", "False", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                if (value.Contains("True"))
                    _emailAnyLoc = true;

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "checkBoxDontRecrawl", "False", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                if (value.Contains("True"))
                    _dontCrawlTwice = true;

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "iDelay", "0", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                _iDelay = Convert.ToInt32(value);

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "AutoSaveNumRecords", "10", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                _autoSaveNumRecords = Convert.ToInt32(value);

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "autoSaveData", "True", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                if (value.Contains("False"))
                    _autoSaveData = false;

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "saveHistory", "False", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                if (value.Contains("True"))
                    _saveHistory = true;
                // The configuration is handed on before From/To are read, so a bad range value in
                // the file does not stop the options from taking effect.
                clsGlobalVariable.setConfigurations(_emailAnyLoc, _outOfNetwork, _dontCrawlTwice, _iDelay, _autoSaveData,
                    _autoSaveNumRecords, _saveHistory);


                GetPrivateProfileString("LoginInfo", "From", "1", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                // Parsing and printing again normalizes the text. For example, "007" is shown as
                // "7".
                txt_from.Text = Convert.ToInt32(value).ToString();
                GetPrivateProfileString("LoginInfo", "To", "50", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                txt_to.Text = Convert.ToInt32(value).ToString();

                buffer = new byte[1000];
                GetPrivateProfileString("LoginInfo", "save", "0", buffer, 10000,
                    AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                value = buffer.TakeWhile(x => x != 0)
                    .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                // The username, the password and the dontshow flag are read only when the save
                // flag is 1.
                if (Convert.ToInt32(value) != 1) return;
                {
                    cbLogin.Checked = true;


                    buffer = new byte[1000];
                    GetPrivateProfileString("LoginInfo", "username", "", buffer, 10000,
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    value = buffer.TakeWhile(x => x != 0)
                        .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                    txt_login.Text = value;


                    buffer = new byte[1000];
                    GetPrivateProfileString("LoginInfo", "password", "", buffer, 10000,
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    value = buffer.TakeWhile(x => x != 0)
                        .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                    // The stored text is passed to DecryptText, which has to undo EncryptText for
                    // the password to come back intact.
                    txt_password.Text = DecryptText(value);

                    buffer = new byte[1000];
                    GetPrivateProfileString("LoginInfo", "dontshow", "", buffer, 10000,
                        AppDomain.CurrentDomain.BaseDirectory + "settings.ini");
                    value = buffer.TakeWhile(x => x != 0)
                        .Aggregate(string.Empty, (current, b) => current + System.Convert.ToChar(b));
                    // Any stored text containing "1" counts as true.
                    _dontshowRegForm = value.Contains("1");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Encrypts text with AES and returns Base64. The key and IV come from a fixed passphrase
        /// and a fixed salt, so equal inputs always give the same output. DecryptText must derive
        /// them the same way.
        /// </summary>
        public static string EncryptText(string openText)
        {
            //createKEY
            var passPhrase = "ENCRYPTION_KEY_PLACEHOLDER";

            // The text is encoded as UTF-16, so "ab" becomes four plaintext bytes before
            // encryption.
            var enc = Encoding.Unicode;
            var plainBytes = enc.GetBytes(openText);
            using (var aes = Aes.Create())
            {
                // Rfc2898DeriveBytes applies PBKDF2 to the passphrase and salt. Successive
                // GetBytes calls continue one output stream, so the key is the first 32 bytes and
                // the IV the next 16.
                var pdb = new Rfc2898DeriveBytes(passPhrase, new byte[]
                {
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                    0x00, 0x00, 0x00, 0x00
                });
                // A 32-byte key selects AES-256. The order of these two calls decides which bytes
                // go to the key and which to the IV.
                aes.Key = pdb.GetBytes(32);
                aes.IV = pdb.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(),
                        CryptoStreamMode.Write))
                    {
                        // Disposing the CryptoStream writes the final padded block. That is why
                        // ms.ToArray is read only after this using block ends.
                        cs.Write(plainBytes, 0, plainBytes.Length);
                    }

                    // The Base64 result replaces the parameter and is returned.
                    openText = Convert.ToBase64String(ms.ToArray());
                }
            }

            return openText;
        }

        #endregion
    }
}
