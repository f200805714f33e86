/*
 * Runs a results-page crawl in an embedded browser and also handles login, logout, link and email
 * extraction, export of the results grid, and several form events. ProcessResultsPage reads the
 * HTML of the current page and clicks or navigates toward the next page. It then opens each
 * qualifying profile link in a short-lived WebBrowser and calls itself again when a next-page
 * click happened. Every wait is a loop of Thread.Sleep plus Application.DoEvents, so the UI thread
 * keeps pumping messages while pages load and handlers run. A lock-guarded flag read through
 * StopFlag lets the Stop button break these loops. allKeys holds ids that are already collected,
 * so extraction skips them and Clear removes them again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;
using JsonTool;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Reflection;
using LinkedInProcessorLib;
using Excel = Microsoft.Office.Interop.Excel;

namespace LinkedinLeadExtractor
{
	public partial class LinkedinLeadExtractor : Form
	{
		/// <summary>
		/// Scrapes the page now shown in mainBrowser and continues by calling itself after a
		/// next-page click, so each page adds a stack frame. A URL without "start=" counts as page
		/// 1. Any other URL gets its page number from GetSalesPageNumber.
		/// </summary>
		private void ProcessResultsPage()
		{
			try
			{
				string url = mainBrowser.Url.ToString();
				if (mainBrowser.Document != null)
				{
					if (mainBrowser.Document.Body != null)
					{
						string html = mainBrowser.Document.Body.InnerHtml;
						bool nextPageClicked = false;
						// On the first page, the first anchor that IsPageTwoHashLink accepts is
						// clicked. The wait after it lasts up to 80 × 100 ms (8 s) and ends early
						// once a stop is requested.
						if (!url.Contains("start="))
						{
							lblPage.Text = "Page No.: 1";
							HtmlElementCollection anchors = mainBrowser.Document.GetElementsByTagName("a");
							foreach (HtmlElement anchor in anchors.Cast<HtmlElement>().Where(IsPageTwoHashLink))
							{
								anchor.InvokeMember("click");
								for (int i = 0; i < 80 && !StopFlag(false, false); i++)
								{
									Thread.Sleep(100);
									Application.DoEvents();
								}
								nextPageClicked = true;
								break;
							}
							// The limit message needs both marker strings in the body HTML, and
							// the crawl carries on after the box is closed.
							if (html.Contains("i18n_reached_limit_with_name") && html.Contains("i18n_reached_limit_upsell_upgrade"))
							{
								string message = "LinkedIn given you the message:" + Environment.NewLine + Environment.NewLine
									+ "You’ve reached the commercial use limit on search." + Environment.NewLine + Environment.NewLine
									+ "Please upgrade to LinkedIn Business Plus, Sales Navigator, or Recruiter to get unlimited searches.";
								MessageBox.Show(message, "LinkedIn Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							// When fromPageTotal is above 2, page 1 is not scraped. If page 2 was
							// clicked, the recursive call reaches the later-page branch; otherwise
							// the run ends as finished.
							if (fromPageTotal > 2)
							{
								if (nextPageClicked)
								{
									ProcessResultsPage();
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
							int start = 0;
							int pageSize = 0;
							// GetSalesPageNumber fills start and pageSize through ref. A page of 0
							// or less skips paging, but the links on the current page are still
							// processed.
							int page = GetSalesPageNumber(url, ref start, ref pageSize);
							if (page > 0)
							{
								lblPage.Text = "Page No.: " + page;
								// Jumps ahead by rewriting start to (fromPageTotal − 1) ×
								// pageSize, e.g. start=25 becomes start=100 for fromPageTotal 5
								// and pageSize 25. salesResultsPage_DocumentCompleted handles the
								// loaded page, and this call returns without scraping the current
								// one.
								if (fromPageTotal > 2 && page < fromPageTotal)
								{
									string target = url.Replace("start=" + start, "start=" + ((fromPageTotal - 1) * pageSize));
									mainBrowser.DocumentCompleted += salesResultsPage_DocumentCompleted;
									mainBrowser.Navigate(target);
									while (mainBrowser.ReadyState != WebBrowserReadyState.Complete)
									{
										Thread.Sleep(500);
										Application.DoEvents();
									}
									return;
								}
								int nextPage = page + 1;
								// The click only happens while the next page is within
								// lastPageTotal. It targets the first anchor whose lower-cased
								// href contains "#page=N".
								if (nextPage <= lastPageTotal)
								{
									HtmlElementCollection anchors = mainBrowser.Document.GetElementsByTagName("a");
									foreach (HtmlElement anchor in anchors)
									{
										if (StopFlag(false, false))
										{
											IsTimerRunning(true);
											MessageBox.Show("Extraction Stopped");
											EnableSearchControls(true);
											return;
										}
										if (anchor.GetAttribute("href").ToLower().Contains("#page=" + nextPage))
										{
											anchor.InvokeMember("click");
											for (int i = 0; i < 80 && !StopFlag(false, false); i++)
											{
												Thread.Sleep(100);
												Application.DoEvents();
											}
											nextPageClicked = true;
											break;
										}
									}
								}
							}
						}
						// Links already in allKeys were dropped by ExtractSalesNavigatorLinks.
						// Each remaining link is visited only if it is out of network, unless
						// _outOfNetwork is set, in which case every link is visited.
						foreach (string link in ExtractSalesNavigatorLinks(html))
						{
							if (StopFlag(false, false))
							{
								IsTimerRunning(true);
								MessageBox.Show("Lead Extraction Stopped");
								EnableSearchControls(true);
								return;
							}
							if (_outOfNetwork || link.Contains("authType=OUT_OF_NETWORK"))
							{
								profilePageUrl = link;
								// Each profile gets a fresh WebBrowser whose DocumentCompleted
								// goes to salesProfile_DocumentCompleted. resultsFound is reset to
								// 0 so the wait ends either on Complete or once it becomes 1, and
								// the browser is disposed afterwards.
								profileBrowser = new WebBrowser();
								profileBrowser.ScriptErrorsSuppressed = true;
								profileBrowser.DocumentCompleted += salesProfile_DocumentCompleted;
								profileBrowser.Navigate(profilePageUrl);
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
								// Pauses _iDelay seconds between profiles in 500 ms steps, e.g. 3
								// s gives 6 steps. The stop flag is checked only before the pause
								// begins.
								if (_iDelay > 0 && !StopFlag(false, false))
								{
									int delay = _iDelay * 1000;
									int waited = 0;
									while (waited < delay)
									{
										Thread.Sleep(500);
										waited += 500;
										Application.DoEvents();
									}
								}
							}
						}
						// Recursion goes on only when this page clicked a next-page link;
						// otherwise the crawl reports that it is finished.
						if (nextPageClicked)
						{
							ProcessResultsPage();
						}
						else
						{
							IsTimerRunning(true);
							MessageBox.Show("Lead Extraction has Finished");
							EnableSearchControls(true);
						}
					}
				}
				else
				{
					// Only a missing Document reaches this branch. A missing Body leaves the
					// method with no message.
					IsTimerRunning(true);
					MessageBox.Show("Lead Extraction has Finished");
					EnableSearchControls(true);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged through catch_exception and also shown in full to the
				// user.
				catch_exception(ex);
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Requires a non-blank login and password; both are trimmed before use. If the login field
		/// is absent from the current page, it loads the login page and pumps messages until the
		/// page completes or resultsFound becomes 1. It then looks the field up again in the new
		/// document.
		/// </summary>
		private void btnLogin_Click(object sender, EventArgs e)
		{
			try
			{
				if (txt_login.Text.Trim() != "" && txt_password.Text.Trim() != "")
				{
					HtmlDocument document = mainBrowser.Document;
					if (document != null)
					{
						HtmlElement userField = document.GetElementById("session_key-login");
						if (userField == null)
						{
							mainBrowser.Navigate("https://www.linkedin.com/uas/login?goback=&trk=hb_signin");
							resultsFound = 0;
							while (mainBrowser.ReadyState != WebBrowserReadyState.Complete)
							{
								Thread.Sleep(500);
								if (resultsFound == 1)
								{
									break;
								}
								Application.DoEvents();
							}
							document = mainBrowser.Document;
							userField = document.GetElementById("session_key-login");
						}
						// The DocumentCompleted handler and fromStr "Login" are set before the
						// click, so the post-login load is seen by that handler. SaveLoginState
						// runs straight after the click and does not wait for the login result.
						mainBrowser.DocumentCompleted += webBrowser_DocumentCompleted;
						HtmlElement passwordField = document.GetElementById("session_password-login");
						HtmlElement loginButton = document.GetElementById("btn-primary");
						userField.SetAttribute("value", txt_login.Text.Trim());
						passwordField.SetAttribute("value", txt_password.Text.Trim());
						fromStr = "Login";
						loginButton.InvokeMember("click");
						SaveLoginState();
					}
				}
				else
				{
					MessageBox.Show("Please enter username/password.", "Error Linkedin Lead Extractor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		/// <summary>
		/// Subscribes the handler before navigating so the handler receives the login page load.
		/// </summary>
		private void NavigateToLogin()
		{
			mainBrowser.DocumentCompleted += webBrowser_DocumentCompleted;
			mainBrowser.Navigate("https://www.linkedin.com/uas/login?goback=&trk=hb_signin");
		}

		/// <summary>
		/// Waits for the logout page to finish before moving to the login page. It then resets the
		/// UI to a logged-out state: credentials editable, only Login enabled, Panel2 controls
		/// disabled, results browser hidden and the content combo reset to its first entry.
		/// </summary>
		private void btnLogout_Click(object sender, EventArgs e)
		{
			try
			{
				mainBrowser.Navigate("https://www.linkedin.com/uas/logout?session_full_logout=&csrfToken=ajax%3A0000000000000000000&trk=nav_account_sub_nav_signout");
				while (mainBrowser.ReadyState != WebBrowserReadyState.Complete)
				{
					Thread.Sleep(500);
					Application.DoEvents();
				}
				NavigateToLogin();
				txt_login.ReadOnly = false;
				txt_password.ReadOnly = false;
				btn_login.Enabled = true;
				btn_extract.Enabled = false;
				btn_search.Enabled = false;
				btn_logout.Enabled = false;
				foreach (Control control in splitContainer1.Panel2.Controls)
				{
					control.Enabled = false;
				}
				resultsBrowser.Visible = false;
				mainBrowser.Visible = true;
				cmb_content.SelectedIndex = 0;
				cmb_content.Enabled = false;
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		/// <summary>
		/// Collects sales-profile URLs from href and src values over http or https. The id is the
		/// path after the prefix, cut at '?', e.g. ".../sales/profile/ABC?x=1" gives "ABC". Links
		/// are deduplicated by exact URL and by id, so only the first URL for an id is kept, and
		/// ids already in allKeys are dropped. On an exception, it returns the links gathered so
		/// far.
		/// </summary>
		private List<string> ExtractSalesNavigatorLinks(string html)
		{
			List<string> links = new List<string>();
			List<string> ids = new List<string>();
			try
			{
				// Group 1 is the text after href= or src= up to the first quote, apostrophe, '|'
				// or '>'.
				Regex regex = new Regex("(?:href|src)=[\"|']?(.*?)[\"|'|>]+", RegexOptions.Singleline | RegexOptions.CultureInvariant);
				if (regex.IsMatch(html))
				{
					MatchCollection matches = regex.Matches(html);
					for (int i = 0; i < matches.Count; i++)
					{
						string value = matches[i].Groups[1].Value;
						if (value.StartsWith("https://www.linkedin.com/sales/profile") || value.StartsWith("http://www.linkedin.com/sales/profile"))
						{
							if (!links.Contains(value))
							{
								string id = value.Replace("https://www.linkedin.com/sales/profile/", "").Replace("http://www.linkedin.com/sales/profile/", "");
								int queryStart = id.IndexOf('?');
								if (queryStart >= 0)
								{
									id = id.Substring(0, queryStart);
								}
								if (!ids.Contains(id))
								{
									ids.Add(id);
									if (!allKeys.ContainsKey(id))
									{
										links.Add(value);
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
			return links;
		}

		/// <summary>
		/// Works like ExtractSalesNavigatorLinks for /profile URLs, but the id comes from the query
		/// string. The query is split on '&amp;' into a dictionary through GetParamKey and
		/// GetParamValue, and the first pair that IsIdParam accepts supplies the id. The first
		/// segment keeps the leading '?' of Uri.Query. When no pair matches, the id stays "", so
		/// only the first such link is kept.
		/// </summary>
		private List<string> ExtractProfileLinks(string html)
		{
			List<string> links = new List<string>();
			List<string> ids = new List<string>();
			try
			{
				Regex regex = new Regex("(?:href|src)=[\"|']?(.*?)[\"|'|>]+", RegexOptions.Singleline | RegexOptions.CultureInvariant);
				if (regex.IsMatch(html))
				{
					MatchCollection matches = regex.Matches(html);
					for (int i = 0; i < matches.Count; i++)
					{
						string value = matches[i].Groups[1].Value;
						if (value.StartsWith("https://www.linkedin.com/profile") || value.StartsWith("http://www.linkedin.com/profile"))
						{
							if (!links.Contains(value))
							{
								string query = new Uri(value).Query;
								// A repeated key from GetParamKey makes ToDictionary throw; the
								// catch then returns the links found so far.
								Dictionary<string, string> parameters = query.Split(new char[] { '&' }).ToDictionary<string, string, string>(GetParamKey, GetParamValue);
								string id = "";
								foreach (KeyValuePair<string, string> pair in parameters.Where(IsIdParam))
								{
									id = pair.Value;
									break;
								}
								if (!ids.Contains(id))
								{
									ids.Add(id);
									if (!allKeys.ContainsKey(id))
									{
										links.Add(value);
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
			return links;
		}

		private string ExtractEmail(string text)
		{
			string email = "";
			List<string> results = new List<string>();
			try
			{
				IEnumerable<Match> matches = new Regex("[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,6}", RegexOptions.IgnoreCase).Matches(text).Cast<Match>();
				foreach (Match match in matches.Where(m => !results.Contains(m.Value)))
				{
					results.Add(match.Value);
				}
				if (results.Count > 0)
				{
					email = results[0];
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
			return email;
		}

		/// <summary>
		/// Checks run in order: SetIsDemo(0), at least one data row, then CheckGridVals must return
		/// STANDARD. Every loop leaves out the last grid row, so a RowCount under 2 means there are
		/// no data rows.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (SetIsDemo(0))
				{
					MessageBox.Show(this.Parent, "Your subscription has been canceled for this computer due to change of computer or refunding amount or any other reason. Your software copy will not work properly." + Environment.NewLine + "Please contact support@contoso.example with your purchase information.", "Subscription Cancelled");
					return;
				}
				if (dgvResults.RowCount < 2)
				{
					MessageBox.Show("contact list is empty.");
					return;
				}
				if (clsGlobalVariable.CheckGridVals() != RegData.STANDARD)
				{
					return;
				}
				if (panel2.Visible)
				{
					panel2.Visible = false;
					panel1.Visible = false;
					dgvResults.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
				}
				SaveFileDialog dialog = new SaveFileDialog();
				// The output format is chosen from the extension of the chosen file name, not from
				// FilterIndex.
				dialog.Filter = "Save as csv file(.csv) | *.csv | Save as Excel file(.xlsx)|*.xlsx |  Save as text file(.txt)|*.txt";
				dialog.FilterIndex = 1;
				dialog.RestoreDirectory = true;
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				// Matches CR LF, LF or CR; removing these keeps each exported value on one line.
				string lineBreaks = "\\r\\n|\\n|\\r|" + Environment.NewLine;
				if (dialog.FileName.ToLower().Trim().EndsWith(".xlsx"))
				{
					Excel.Application excel = null;
					try
					{
						excel = new Excel.Application();
						Excel.Workbook workbook = excel.Workbooks.Add(Type.Missing);
						Excel.Worksheet sheet = (Excel.Worksheet)workbook.ActiveSheet;
						Excel.Range cells = sheet.Cells;
						// The whole sheet is set to the text format "@" before writing, so cell
						// values are stored as text rather than reinterpreted.
						cells.NumberFormat = "@";
						excel.Visible = true;
						sheet.Name = "Contact List";
						// Column A (Sr#) is 12 wide and the other 15 columns are 20 wide.
						int[] widths = new int[16];
						for (int i = 1; i < 16; i++)
						{
							widths[i] = 20;
						}
						widths[0] = 12;
						// Row 1 holds "Sr#" and then the headers of the first 16 grid columns from
						// column B. Grid row 0 is written to sheet row 2 with serial number 1, its
						// cells again starting at column B.
						sheet.Cells[1, 1] = "Sr#";
						for (int column = 0; column < 16; column++)
						{
							sheet.Cells[1, column + 2] = dgvResults.Columns[column].HeaderText;
						}
						for (int row = 0; row < dgvResults.Rows.Count - 1; row++)
						{
							int column = 1;
							sheet.Cells[row + 2, column++] = row + 1;
							for (int cell = 0; cell < dgvResults.Columns.Count - 1; cell++)
							{
								object value = dgvResults.Rows[row].Cells[cell].Value;
								sheet.Cells[row + 2, column++] = value != null ? Regex.Replace(value.ToString(), lineBreaks, "") : "";
							}
						}
						Excel.Range range = (Excel.Range)sheet.Rows[1, Missing.Value];
						range.Font.Bold = true;
						// Width formatting covers columns A to P, and bold applies to row 1 only.
						// Columns E and N (i of 4 and 13) are given the format string "A".
						for (int i = 0; i < 16; i++)
						{
							string letter = ((char)('A' + i)).ToString();
							range = sheet.Range[letter + ":" + letter, Type.Missing];
							if (i == 4 || i == 13)
							{
								range.EntireColumn.NumberFormat = "A";
							}
							range.EntireColumn.ColumnWidth = widths[i];
						}
						// Saves as an Open XML workbook, marks it saved, closes it without a
						// prompt, quits Excel and releases the COM objects. SaveHistory runs only
						// after this path succeeds; on failure the message is shown and Excel is
						// quit.
						workbook.SaveAs(dialog.FileName, Excel.XlFileFormat.xlOpenXMLWorkbook, Missing.Value, Missing.Value, false, false, Excel.XlSaveAsAccessMode.xlNoChange, Excel.XlSaveConflictResolution.xlUserResolution, true, Missing.Value, Missing.Value, Missing.Value);
						workbook.Saved = true;
						((Excel._Workbook)workbook).Close(0, Missing.Value, Missing.Value);
						excel.Quit();
						ReleaseObject(excel);
						ReleaseObject(workbook);
						ReleaseObject(sheet);
						ReleaseObject(range);
						SaveHistory();
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
						if (excel != null)
						{
							excel.Quit();
							ReleaseObject(excel);
						}
					}
					return;
				}
				// Text and CSV share one UTF-8 writer opened with FileMode.Create, which replaces
				// any existing file. Rows are flushed to the writer every 101 rows (buffered >
				// 100), and the remainder is flushed after the loop.
				using (StreamWriter writer = new StreamWriter(File.Open(dialog.FileName.Trim(), FileMode.Create), Encoding.UTF8))
				{
					int rowCount = dgvResults.Rows.Count - 1;
					StringBuilder sb = new StringBuilder();
					int buffered = 0;
					if (dialog.FileName.ToLower().EndsWith(".txt"))
					{
						sb.Clear();
						for (int row = 0; row < rowCount; row++)
						{
							for (int cell = 0; cell < dgvResults.Columns.Count - 1; cell++)
							{
								object value = dgvResults.Rows[row].Cells[cell].Value;
								// Each text value is left-padded to at least 8 characters before
								// line breaks are removed, and null gives 8 spaces. Cells are
								// separated by two tabs, with none after the last.
								sb.Append(value != null ? Regex.Replace(value.ToString().PadLeft(8, ' '), lineBreaks, "") : "".PadLeft(8, ' '));
								if (cell < dgvResults.Columns.Count - 2)
								{
									sb.Append("\t\t");
								}
							}
							sb.AppendLine("");
							buffered++;
							if (buffered > 100)
							{
								writer.Write(sb);
								sb.Clear();
								buffered = 0;
							}
						}
						writer.Write(sb);
						sb.Clear();
						writer.Close();
					}
					else
					{
						// The CSV header lists Columns.Count − 1 headers separated by commas. In
						// values, commas become semicolons instead of being quoted, e.g. "Sales,
						// EMEA" becomes "Sales; EMEA".
						for (int cell = 0; cell < dgvResults.Columns.Count - 1; cell++)
						{
							sb.Append(cell != dgvResults.Columns.Count - 2 ? dgvResults.Columns[cell].HeaderText + "," : dgvResults.Columns[cell].HeaderText);
						}
						sb.AppendLine("");
						for (int row = 0; row < rowCount; row++)
						{
							for (int cell = 0; cell < dgvResults.Columns.Count - 1; cell++)
							{
								object value = dgvResults.Rows[row].Cells[cell].Value;
								sb.Append(value != null ? Regex.Replace(value.ToString().Replace(',', ';'), lineBreaks, "") : "");
								if (cell < dgvResults.Columns.Count - 2)
								{
									sb.Append(",");
								}
							}
							sb.AppendLine("");
							buffered++;
							if (buffered > 100)
							{
								writer.Write(sb);
								sb.Clear();
								buffered = 0;
							}
						}
						writer.Write(sb);
						sb.Clear();
					}
					SaveHistory();
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				MessageBox.Show(ex.ToString(), "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Releases one COM reference and logs and shows any failure. GC.Collect runs in finally in
		/// every case.
		/// </summary>
		private void ReleaseObject(object obj)
		{
			try
			{
				try
				{
					Marshal.ReleaseComObject(obj);
				}
				catch (Exception ex)
				{
					catch_exception(ex);
					MessageBox.Show("Unable to release the Object " + ex);
				}
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// After confirmation, it resets the stop flag to false and removes the id in column 16 of
		/// each row from allKeys, so those profiles can be collected again. It then clears the grid
		/// and keyword, closes the autosave file, truncates GridData.csv to empty and sets
		/// lastAutoSavedRowPos back to 0.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Are you sure to clear searched records?", "LinkedIn Lead Extractor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			try
			{
				StopFlag(true, false);
				for (int i = 0; i < dgvResults.Rows.Count; i++)
				{
					object id = dgvResults.Rows[i].Cells[16].Value;
					if (id != null && allKeys.ContainsKey(id.ToString()))
					{
						object removed;
						allKeys.TryRemove(id.ToString(), out removed);
					}
				}
				dgvResults.Rows.Clear();
				txt_keyword.Text = "";
				fromStr = "";
				if (_autoSaveFile != null)
				{
					_autoSaveFile.Close();
					_autoSaveFile = null;
				}
				StreamWriter writer = new StreamWriter(File.Open(GetStgsPath("GridData.csv"), FileMode.Create), Encoding.UTF8);
				writer.Close();
				lastAutoSavedRowPos = 0;
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}

		/// <summary>
		/// With set true, it stores value and returns false; otherwise it returns the current flag,
		/// so the defaults make it a read. The lock on stopLock serializes every access.
		/// </summary>
		private bool StopFlag(bool set = false, bool value = false)
		{
			lock (stopLock)
			{
				if (set)
				{
					stopRequested = value;
					return false;
				}
				return stopRequested;
			}
		}

		/// <summary>
		/// Only raises the flag; the running loops see it at their next StopFlag check.
		/// </summary>
		private void btnStop_Click(object sender, EventArgs e)
		{
			StopFlag(true, true);
			EnableSearchControls(true);
		}

		/// <summary>
		/// Splits the grid width minus 65 px evenly across the first 16 columns, e.g. a width of
		/// 1665 gives 100 each. It also centers lblCenter in the client area.
		/// </summary>
		private void Form_Resize(object sender, EventArgs e)
		{
			profileBrowser.Visible = false;
			try
			{
				if (dgvResults == null || dgvResults.ColumnCount <= 0)
				{
					return;
				}
				int width = (dgvResults.Width - 65) / 16;
				for (int i = 0; i < 16; i++)
				{
					dgvResults.Columns[i].Width = width;
				}
				lblCenter.Left = (ClientSize.Width - lblCenter.Width) / 2;
				lblCenter.Top = (ClientSize.Height - lblCenter.Height) / 2;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Resize Exception:" + ex.Message);
				catch_exception(ex);
			}
		}

		/// <summary>
		/// Maximizes the window, disables the Panel2 controls and tries to set each working-set
		/// limit to one less than its current value. If that throws, fixed byte values are used
		/// instead and a Win32Exception is ignored. B4AAA then starts on a new thread.
		/// </summary>
		private void Form_Load(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Maximized;
			foreach (Control control in splitContainer1.Panel2.Controls)
			{
				control.Enabled = false;
			}
			Process process = Process.GetCurrentProcess();
			try
			{
				process.MaxWorkingSet = (IntPtr)((int)process.MaxWorkingSet - 1);
				process.MinWorkingSet = (IntPtr)((int)process.MinWorkingSet - 1);
			}
			catch (Exception ex)
			{
				catch_exception(ex);
				try
				{
					process.MaxWorkingSet = (IntPtr)1413120;
					process.MinWorkingSet = (IntPtr)204800;
				}
				catch (Win32Exception)
				{
					// Mono sets no working set limits.
				}
			}
			new Thread(B4AAA).Start();
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string text = "Linkedin Lead Extractor Plus Version 3.1.1" + Environment.NewLine
				+ "Copyright @ Contoso Labs. " + Environment.NewLine + Environment.NewLine
				+ "We are also providing custom software development Services." + Environment.NewLine
				+ "Contact Email Address: support@contoso.example" + Environment.NewLine + Environment.NewLine
				+ "For more detail" + Environment.NewLine + Environment.NewLine
				+ "http://www.contoso.example";
			MessageBox.Show(text, "About Linkedin Lead Exractor");
		}

		/// <summary>
		/// Proceeds only when Activate returns STANDARD. It then hides both panels, records
		/// activationState, allows copying without headers and starts backgroundWorker1 unless it
		/// is already busy.
		/// </summary>
		private void activateToolStripButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (clsGlobalVariable.Activate() != RegData.STANDARD)
				{
					return;
				}
				panel2.Visible = false;
				panel1.Visible = false;
				activationState = RegData.STANDARD;
				dgvResults.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
				if (!backgroundWorker1.IsBusy)
				{
					backgroundWorker1.RunWorkerAsync();
				}
			}
			catch (Exception ex)
			{
				catch_exception(ex);
			}
		}
	}
}
