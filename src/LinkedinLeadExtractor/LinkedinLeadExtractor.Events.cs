/*
 * Handles the main form's menu, button and grid events, and builds a machine key from hardware
 * properties read through WMI. Each hardware getter calls DirectPartProcessorSerial once per WMI
 * class and property and joins the results without separators. get_machine_key hashes the
 * processor, BIOS and baseboard strings with GenerateSHA, which hex-encodes the digest through
 * ConvertToString. The handlers share form fields such as allKeys, historyAutoSaveFile,
 * _autoSaveFile, logWriter and the advanced-settings values, and send failures to catch_exception,
 * which writes to log.dat. btnLoadTempData_Click reloads GridData.csv into dgvResults and refills
 * allKeys from column 16.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Security.Cryptography;
using JsonTool;
using Forms = System.Windows.Forms;
using System.Linq;
using System.Management;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.Net.NetworkInformation;

namespace LinkedinLeadExtractor
{
    public partial class LinkedinLeadExtractor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Base64-decodes the input, derives the AES key and IV from the passphrase, decrypts
        /// through a write-mode CryptoStream into memory, and decodes the plaintext as UTF-16.
        /// Input that is not valid Base64 throws FormatException before any decryption. The
        /// parameter variable is reused to hold and return the result.
        /// </summary>
        public static string DecryptText(string encryptedText)
        {
            string passPhrase = "ENCRYPTION_KEY_PLACEHOLDER";
            byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
            using (var aes = Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(passPhrase, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                // Key and IV are taken one after the other from the same derivation stream, so the
                // key must be read before the IV; swapping these two calls changes both values.
                aes.Key = pdb.GetBytes(32);
                aes.IV = pdb.GetBytes(16);
                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherTextBytes, 0, cipherTextBytes.Length);
                    }
                    // This runs after the CryptoStream's using block has closed, because disposing
                    // the stream flushes the last padded block into ms; reading ms earlier would
                    // lose the end of the plaintext.
                    encryptedText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return encryptedText;
        }

        #region event function definition

        private void EnableExtract(object sender, EventArgs e)
        {
            // These controls are enabled exactly when chkExtractFromHistory is unchecked; btn_extract follows only while btn_login is
            // disabled and is otherwise left as is.
            txt_keyword.Enabled = !chkExtractFromHistory.Checked;
            if (!btn_login.Enabled)
            {
                btn_extract.Enabled = !chkExtractFromHistory.Checked;
            }
            lblKeyword.Enabled = !chkExtractFromHistory.Checked;
        }
        /// <summary>
        /// Drops every keystroke that is neither a control character nor a digit, so Backspace and
        /// similar keys still work. Text that arrives by pasting does not pass through this
        /// handler.
        /// </summary>
        private void txtPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            try
            {
                // Draws a one-based row number, so row index 0 shows "1", at 10 px right and 4 px
                // down from the row's top-left corner. An error here shows a message box and is
                // logged, and this happens again on every repaint.
                e.Graphics.DrawString((e.RowIndex + 1).ToString(CultureInfo.InvariantCulture), e.InheritedRowStyle.Font, rowNumberBrush, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + 4);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                catch_exception(ex);
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any answer other than Yes cancels the close. Because ExitToolStripMenuItem_Click
            // calls Close, this question is also asked on menu exit.
            if (MessageBox.Show("Are you sure to close the LinkedIn Lead Extractor?", "LinkedIn Lead Extractor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }

        private void SettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (advancedSettings.ShowDialog() != DialogResult.OK) { return; }
                // Settings come back through the ref arguments only after OK; SaveAdvSettings() then runs with
                // them.
                advancedSettings.GetConfigurations(ref _emailAnyLoc, ref _outOfNetwork, ref _dontCrawlTwice, ref _iDelay, ref _autoSaveData, ref _autoSaveNumRecords, ref _saveHistory);
                SaveAdvSettings();
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Encodes the input as ASCII, so non-ASCII characters become '?', hashes it with MD5 and
        /// returns the 16-byte digest as 32 uppercase hex characters through ConvertToString.
        /// </summary>
        private string GenerateSHA(string p)
        {
            MD5 myMD5 = new MD5CryptoServiceProvider();
            ASCIIEncoding myASCII = new ASCIIEncoding();
            byte[] myInputToMD5 = myASCII.GetBytes(p);
            return ConvertToString(myMD5.ComputeHash(myInputToMD5));
        }

        /// <summary>
        /// Writes each byte as two hex digits, high nibble first. Values 10 to 15 become 'A' to 'F'
        /// through the offset -10+65. For example 0x3C gives 3 and then 12-10+65=67, which is 'C',
        /// so the byte becomes "3C". An empty array returns "". Any exception is logged and "" is
        /// returned.
        /// </summary>
        private string ConvertToString(byte[] myHexValues)
        {
            try
            {
                string sMyHash = string.Empty;
                for (int i = 0; i < myHexValues.Length; i++)
                {
                    byte myMD5Byte = myHexValues[i];
                    // intFirstNibble holds the low four bits and intSecondNibble the high four.
                    // Shift binds tighter than &, so the second value is (convertint >> 4) & 15.
                    int convertint = myMD5Byte; int intFirstNibble = convertint & 15; int intSecondNibble = convertint >> 4 & 15;
                    if (intSecondNibble > 9) { sMyHash += ((char)(intSecondNibble - 10 + 65)).ToString(); }
                    else { sMyHash += intSecondNibble.ToString(); }
                    if (intFirstNibble > 9) { sMyHash += ((char)(intFirstNibble - 10 + 65)).ToString(); }
                    else { sMyHash += intFirstNibble.ToString(); }
                }
                return sMyHash;
            }
            catch (Exception ex) { catch_exception(ex); }
            return "";
        }

        #endregion

        /// <summary>
        /// Returns the strProperty value of the first instance whose wmiMustBeTrue property is
        /// non-null and whose text is "True". It returns "" when no instance matches. If reading or
        /// converting the property throws, the error is logged and the next matching instance is
        /// tried.
        /// </summary>
        private string DirectPartProcessorSerial(string strClassName, string strProperty, string wmiMustBeTrue)
        {
            /// create management class object
            ManagementClass mc = new ManagementClass(strClassName);
            //collection to store all management objects
            ManagementObjectCollection moc = mc.GetInstances();
            string[] result = { "" };
            foreach (ManagementObject mo in moc.Cast<ManagementObject>().Where(m => m[wmiMustBeTrue] != null).Where(m => m[wmiMustBeTrue].ToString() == "True"))
            {
                try
                {
                    result[0] = mo[strProperty].ToString();
                    break;
                }
                catch (Exception ex) { catch_exception(ex); }
            }
            return result[0];
        }

        /// <summary>
        /// Returns the first non-null value of strProperty across the class's instances, in
        /// enumeration order, or "" if none has one. The Where filter reads result[0] lazily before
        /// each element, so enumeration also stops once a value is set. An error on one instance is
        /// logged and the next is tried.
        /// </summary>
        private string DirectPartProcessorSerial(string strClassName, string strProperty)
        {
            /// create management class object
            ManagementClass mc = new ManagementClass(strClassName);
            //collection to store all management objects
            ManagementObjectCollection moc = mc.GetInstances();
            string[] result = { "" };
            foreach (ManagementBaseObject mo in moc.Cast<ManagementBaseObject>().Where(m => result[0].Length == 0))
            {
                try
                {
                    if (mo[strProperty] != null)
                    {
                        result[0] = mo[strProperty].ToString();
                        break;
                    }
                }
                catch (Exception ex) { catch_exception(ex); }
            }
            return result[0];
        }

        /// <summary>
        /// Tries UniqueId, then ProcessorId, then Name, using Manufacturer only when Name is also
        /// empty. MaxClockSpeed is appended only on this fallback path. For example, with no
        /// UniqueId or ProcessorId, a Name of "X" and a clock of "3400", the result is "X3400".
        /// </summary>
        private string GetProcessorSerial2()
        {
            string strProcessorSerial2 = DirectPartProcessorSerial("Win32_Processor", "UniqueId");
            if (strProcessorSerial2 == "")
            {
                strProcessorSerial2 = DirectPartProcessorSerial("Win32_Processor", "ProcessorId");
                if (strProcessorSerial2 == "")
                {
                    strProcessorSerial2 = DirectPartProcessorSerial("Win32_Processor", "Name");

                    if (strProcessorSerial2 == "")
                    {
                        strProcessorSerial2 = DirectPartProcessorSerial("Win32_Processor", "Manufacturer");
                    }
                    strProcessorSerial2 += DirectPartProcessorSerial("Win32_Processor", "MaxClockSpeed");
                }
            }

            return strProcessorSerial2;
        }

        string GetBiosSerial()
        {
            // Each property is a separate WMI query that takes the first instance with a non-null
            // value, so with several BIOS instances the parts could come from different ones. A
            // missing property contributes "".
            string strBiosSerialNum =
                DirectPartProcessorSerial("Win32_BIOS", "Manufacturer") +
                DirectPartProcessorSerial("Win32_BIOS", "SMBIOSBIOSVersion") +
                DirectPartProcessorSerial("Win32_BIOS", "IdentificationCode") +
                DirectPartProcessorSerial("Win32_BIOS", "SerialNumber") +
                DirectPartProcessorSerial("Win32_BIOS", "ReleaseDate") +
                DirectPartProcessorSerial("Win32_BIOS", "Version");//Add up the BIOS information
            return strBiosSerialNum;
        }
        string GetDiskSerial()
        {
            // As with the BIOS values, each property here is queried on its own, so with several
            // drives the model and signature may come from different disks.
            string strDiskSerialNum =
               DirectPartProcessorSerial("Win32_DiskDrive", "Model") +
               DirectPartProcessorSerial("Win32_DiskDrive", "Manufacturer") +
               DirectPartProcessorSerial("Win32_DiskDrive", "Signature") +
               DirectPartProcessorSerial("Win32_DiskDrive", "TotalHeads");
            return strDiskSerialNum;
        }
        string GetBaseBoard()
        {

            string strBaseBoardSerial =
                DirectPartProcessorSerial("Win32_BaseBoard", "Model") +
                DirectPartProcessorSerial("Win32_BaseBoard", "Manufacturer") +
                DirectPartProcessorSerial("Win32_BaseBoard", "Name") +
                DirectPartProcessorSerial("Win32_BaseBoard", "SerialNumber");
            return strBaseBoardSerial;
        }

        string GetVideoCardInfo()
        {
            string strVideoCardSerial =
         DirectPartProcessorSerial("Win32_VideoController", "DriverVersion") +
         DirectPartProcessorSerial("Win32_VideoController", "Name");
            return strVideoCardSerial;
        }

        String GetMacAddress()
        {
            // Takes the MACAddress of the first adapter configuration whose IPEnabled is True, or
            // "" if there is none.
            string mac_address = DirectPartProcessorSerial("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled");
            return mac_address;
        }
        private string get_machine_key()
        {
            // Hashes processor, BIOS and baseboard strings in that order. The disk, video and MAC
            // getters do not feed this key. Changing the order or the set of parts changes every
            // key produced, and one call runs about a dozen WMI queries.
            return GenerateSHA(GetProcessorSerial2() + GetBiosSerial() + GetBaseBoard());
        }

        private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Linkedin Lead Extractor Plus Version 3.1.1" + Environment.NewLine + "Copyright @ Galvazo Software Technologies. " + Environment.NewLine +
                Environment.NewLine + "We are also providing custom software development Services." + Environment.NewLine + "Contact Email Address: support@vendor.example" +
                Environment.NewLine + Environment.NewLine + "For more detail" + Environment.NewLine + Environment.NewLine + "http://www.vendor.example", "About Linkedin Lead Exractor");
        }

        private void HelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // If the help file cannot be opened, the catch shows its file name in an error box
                // and logs the exception.
                Help.ShowHelp(this, "Help.chm");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Help.chm", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                catch_exception(ex);
            }
        }

        /// <summary>
        /// Same body as SettingsToolStripMenuItem_Click: both write the same settings fields and
        /// call SaveAdvSettings, so a change to one should be matched in the other.
        /// </summary>
        private void SettingsToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                if (advancedSettings.ShowDialog() != DialogResult.OK) { return; }
                advancedSettings.GetConfigurations(ref _emailAnyLoc, ref _outOfNetwork, ref _dontCrawlTwice, ref _iDelay, ref _autoSaveData, ref _autoSaveNumRecords, ref _saveHistory);
                SaveAdvSettings();
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close raises Form_FormClosing, so the user is still asked to confirm.
            this.Close();
        }
        
        private void OpenTempFolder_Click(object sender, EventArgs e)
        {
            try
            {
                string folderName = AppDomain.CurrentDomain.FriendlyName;
                // Keeps the friendly name up to its first '.' and appends "Plus", so
                // "LinkedinLeadExtractor.exe" becomes "LinkedinLeadExtractorPlus". A name with no
                // '.' makes IndexOf return -1, Substring throws, and the exception is logged.
                folderName = folderName.Substring(0, folderName.IndexOf('.')) + "Plus";
                string app_data_folder = Path.Combine(Path.GetTempPath(), folderName);
                // CreateDirectory does nothing if the folder already exists, so Process.Start
                // always has a folder to open in the shell.
                Directory.CreateDirectory(app_data_folder);
                Process.Start(app_data_folder);
            }
            catch (Exception ex) { catch_exception(ex); }
        }

        private void ExitToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            // The hover handlers below turn each menu item's text white on MouseEnter and back to
            // black on MouseLeave.
            exitToolStripMenuItem.ForeColor = Color.White;
        }

        private void ExitToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            exitToolStripMenuItem.ForeColor = Color.Black;
        }

        private void AboutToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            aboutToolStripMenuItem.ForeColor = Color.White;
        }

        private void AboutToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            aboutToolStripMenuItem.ForeColor = Color.Black;
        }

        private void CompanyToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            companyToolStripMenuItem.ForeColor = Color.White;
        }

        private void CompanyToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            companyToolStripMenuItem.ForeColor = Color.Black;
        }

        private void DeleteHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("On clearing history, already viewed profiles will be viewed again. Are you sure to clear the history?", "History Clearance", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }
                // The in-memory history is replaced first; the file is truncated only if it
                // exists. Any open historyAutoSaveFile writer is closed so the file can be reopened with
                // FileMode.Create.
                allKeys.Clear();
                allKeys = new ConcurrentDictionary<string, Object>();
                string file_path = GetStgsPath("history.dat");
                if (!File.Exists(file_path)) { return; }
                if (historyAutoSaveFile != null) { historyAutoSaveFile.Close(); historyAutoSaveFile = null; }
                // FileMode.Create truncates history.dat to zero length. The writer is closed at
                // once and the field cleared, so the file stays empty and free for later writers.
                historyAutoSaveFile = new StreamWriter(File.Open(GetStgsPath("history.dat"), FileMode.Create), Encoding.UTF8);
                historyAutoSaveFile.Close();
                historyAutoSaveFile = null;
            }
            catch (Exception ex) { catch_exception(ex); }
        }

        private void btnLoadTempData_Click(object sender, EventArgs e)
        {
            try
            {
                // When SetIsDemo(0) is true, GridData.csv is truncated by FileMode.Create if _autoSaveFile is not
                // yet open, _autoSaveFile is closed, and no rows are loaded.
                if (SetIsDemo(0))
                {
                    // The second null check after this can only be reached if the file opened; the
                    // writer is then closed, leaving the file empty.
                    if (_autoSaveFile == null) { _autoSaveFile = new StreamWriter(File.Open(GetStgsPath("GridData.csv"), FileMode.Create), Encoding.UTF8); }
                    if (_autoSaveFile == null) { return; }
                    _autoSaveFile.Close();
                    return;
                }
                string GridDataFilePath = GetStgsPath("GridData.csv");
                if (!File.Exists(GridDataFilePath)) { return; }
                bool ignore_header = false;
                // Column 16 values already in the grid are collected first, so reloading the file
                // adds no row whose key is already shown.
                int size = dgvResults.Rows.Count;
                ConcurrentDictionary<string, Object> ExistingKeyValues = new ConcurrentDictionary<string, Object>();
                for (int i = 0; i < size; i++)
                {
                    if (dgvResults.Rows[i].Cells[16].Value != null)
                    {
                        ExistingKeyValues.TryAdd(dgvResults.Rows[i].Cells[16].Value.ToString(), "");
                    }
                }
                // Lines are split on ','. The first line passing the length filter is treated as a
                // header and skipped.
                foreach (string[] split_value in File.ReadLines(GridDataFilePath).Select(x => x.Split(',')).Where(o => o.Length < 0 || o.Length > 12))
                {
                    if (ignore_header)
                    {
                        // TryAdd fails when the cleaned column-16 key is already in the grid or
                        // appeared earlier in the file, so only the first row with a given key is
                        // added.
                        if (ExistingKeyValues.TryAdd(split_value[16].Length > 0 ? split_value[16].Replace(Environment.NewLine, "") : "", ""))
                        {
                            // Each of the 17 columns has newlines removed and ';' turned back into
                            // ','. For example, a stored "a;b" shows as "a,b". The dedupe key
                            // above only has newlines removed.
                            dgvResults.Rows.Add(split_value[0].Length > 0 ? split_value[0].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[1].Length > 0 ? split_value[1].Replace(Environment.NewLine, "").Replace(";", ",") : "",
                                split_value[2].Length > 0 ? split_value[2].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[3].Length > 0 ? split_value[3].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[4].Length > 0 ? split_value[4].Replace(Environment.NewLine, "").Replace(";", ",") : "",
                                split_value[5].Length > 0 ? split_value[5].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[6].Length > 0 ? split_value[6].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[7].Length > 0 ? split_value[7].Replace(Environment.NewLine, "").Replace(";", ",") : ""
                                                 , split_value[8].Length > 0 ? split_value[8].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[9].Length > 0 ? split_value[9].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[10].Length > 0 ? split_value[10].Replace(Environment.NewLine, "").Replace(";", ",") : ""
                                                 , split_value[11].Length > 0 ? split_value[11].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[12].Length > 0 ? split_value[12].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[13].Length > 0 ? split_value[13].Replace(Environment.NewLine, "").Replace(";", ",") : ""
                                                 , split_value[14].Length > 0 ? split_value[14].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[15].Length > 0 ? split_value[15].Replace(Environment.NewLine, "").Replace(";", ",") : "", split_value[16].Length > 0 ? split_value[16].Replace(Environment.NewLine, "").Replace(";", ",") : "");
                        }
                        // History keys come from column 16, and only for rows with a non-empty
                        // column 16, even when the row itself was skipped as a duplicate.
                        if (split_value[16].Length > 0 && split_value[16].Replace(Environment.NewLine, "").Length > 0) { allKeys.TryAdd(split_value[16].Replace(Environment.NewLine, ""), ""); }
                    }
                    else { ignore_header = true; }
                }
            }
            catch (Exception ex)
            {
                catch_exception(ex);
            }
        }

        private void btnExtract_Click(object sender, EventArgs e)
        {
            // Acts only while btn_login is disabled. Each click subscribes
            // openLinkedIn_DocumentCompleted again before navigating. SelectedIndex 1 of
            // cmb_content picks the Sales URL, and any other index picks the main site.
            if (!btn_login.Enabled)
            {
                mainBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(openLinkedIn_DocumentCompleted);
                mainBrowser.Navigate(cmb_content.SelectedIndex == 1 ? "https://www.linkedin.com/sales/" : "https://www.linkedin.com");
            }
        }

        /// <summary>
        /// Opens log.dat for append when no writer is open. If the file is over the limit, it is
        /// reopened with FileMode.Create, which empties it. One entry is then written: timestamp,
        /// throwing method, line number from the top stack frame, message and stack trace. The
        /// writer is closed and cleared after every entry. Any failure while logging shows only a
        /// message box.
        /// </summary>
        private void catch_exception(Exception ex)
        {
            try
            {
                if (logWriter == null)
                {
                    logWriter = new StreamWriter(File.Open(GetStgsPath("log.dat"), FileMode.Append), Encoding.UTF8);
                }
                if (logWriter == null) { return; }
                long file_size = new System.IO.FileInfo(GetStgsPath("log.dat")).Length;
                // 52428800 bytes is 50 × 1024 × 1024, that is 50 MiB. The size is read from disk
                // before this entry is written.
                if ((file_size > (52428800)))
                {
                    logWriter.Close();
                    logWriter = new StreamWriter(File.Open(GetStgsPath("log.dat"), FileMode.Create), Encoding.UTF8);
                }
                StackTrace trace = new StackTrace(ex, true);
                StackFrame frame = trace.GetFrame(0);
                // GetFileLineNumber returns 0 when no debug symbols are available for the frame,
                // so the logged line number can be 0.
                int line = frame.GetFileLineNumber();
                string entry = "[" + DateTime.Now.ToString() + "][ " + ex.TargetSite.Name + " ][" + line + @"][Exception Msg: " + ex.Message + " ]" + System.Environment.NewLine + ex.StackTrace.Trim() + System.Environment.NewLine;
                logWriter.Write(entry);
                logWriter.Close();
                logWriter = null;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
