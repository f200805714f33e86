/*
 * Checks what the form keeps between runs: the advanced settings dialog, the search type and page
 * range, the auto-saved GridData.csv, the seen ids in history.dat, and the temp folder. Files are
 * located by name through the form's GetStgsPath. A second form started with keepSettings: true
 * shows what a new start loads from what the first form left.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class SettingsTests
	{
		/// <summary>
		/// Writes the ids one per line, so passing no ids gives an empty file. It then runs a type
		/// 0 search from history.
		/// </summary>
		private static void ExtractFromHistory(LinkedinLeadExtractor form, params string[] ids)
		{
			File.WriteAllLines((string)Ui.Call(form, "GetStgsPath", "history.dat"), ids);
			Ui.Field<CheckBox>(form, "chkExtractFromHistory").Checked = true;
			Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex = 0;
			Ui.Field<Button>(form, "btn_search").PerformClick();
		}

		private static void Delete(LinkedinLeadExtractor form, string name)
		{
			// File.Delete does nothing when the file is absent, so tests can clear a file whether
			// or not it exists.
			File.Delete((string)Ui.Call(form, "GetStgsPath", name));
		}

		[Fact]
		public void AdvancedSettingsAreSavedOnOkKeptOnCancelAndLoadedAtStart()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					ToolStripMenuItem settings = Ui.Field<ToolStripMenuItem>(form, "settingsToolStripMenuItem");
					boxes.Dialog = dialog =>
					{
						Ui.Field<CheckBox>(dialog, "chkEmailAnyLoc").Checked = true;
						Ui.Field<CheckBox>(dialog, "chkOutOfNetwork").Checked = false;
						Ui.Field<NumericUpDown>(dialog, "numDelay").Value = 3;
						Ui.Field<NumericUpDown>(dialog, "numAutoSaveNumRecords").Value = 25;
						Ui.Field<CheckBox>(dialog, "chkSaveHistory").Checked = true;
						Ui.Field<Button>(dialog, "btnOK").PerformClick();
					};
					settings.PerformClick();
					// OK copies the dialog values into the form's fields and writes them to the
					// settings file.
					Assert.True(Ui.Field<bool>(form, "_emailAnyLoc"));
					Assert.False(Ui.Field<bool>(form, "_outOfNetwork"));
					Assert.Equal(3, Ui.Field<int>(form, "_iDelay"));
					Assert.Equal(25, Ui.Field<int>(form, "_autoSaveNumRecords"));
					string ini = File.ReadAllText(Ui.SettingsFile);
					Assert.Contains("checkBoxOutOfNetwork=False", ini);
					Assert.Contains("iDelay=3", ini);

					boxes.Dialog = dialog =>
					{
						Ui.Field<NumericUpDown>(dialog, "numDelay").Value = 9;
						Ui.Field<Button>(dialog, "btnCancel").PerformClick();
					};
					settings.PerformClick();
					Assert.Equal(3, Ui.Field<int>(form, "_iDelay"));
					// Cancel leaves the fields and the settings file unchanged, down to the file's
					// text.
					Assert.Equal(ini, File.ReadAllText(Ui.SettingsFile));
				}
				using (var form = Ui.Start(keepSettings: true))
				using (var boxes = new Boxes())
				{
					// A new start reads back the saved delay, history flag and auto-save count.
					// The dialog then shows the count of 25.
					Assert.Equal(3, Ui.Field<int>(form, "_iDelay"));
					Assert.True(Ui.Field<bool>(form, "_saveHistory"));
					decimal shown = 0;
					boxes.Dialog = dialog =>
					{
						shown = Ui.Field<NumericUpDown>(dialog, "numAutoSaveNumRecords").Value;
						dialog.DialogResult = DialogResult.Cancel;
					};
					Ui.Field<ToolStripMenuItem>(form, "settingsToolStripMenuItem").PerformClick();
					Assert.Equal(25, shown);
				}
			});
		}

		[Fact]
		public void SearchTypeAndPagesAreSavedWhenASearchStartsAndRestored()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					// A fresh start gives search type 1 and pages 1 to 50. Out-of-network and
					// auto-save are on, history saving is off, and the auto-save count is 10.
					Assert.Equal(1, Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex);
					Assert.Equal("1", Ui.Field<TextBox>(form, "txt_from").Text);
					Assert.Equal("50", Ui.Field<TextBox>(form, "txt_to").Text);
					Assert.True(Ui.Field<bool>(form, "_outOfNetwork"));
					Assert.True(Ui.Field<bool>(form, "_autoSaveData"));
					Assert.False(Ui.Field<bool>(form, "_saveHistory"));
					Assert.Equal(10, Ui.Field<int>(form, "_autoSaveNumRecords"));

					Ui.SignIn(form, "member@example.com", "Member1");
					Ui.Field<TextBox>(form, "txt_from").Text = "2";
					Ui.Field<TextBox>(form, "txt_to").Text = "7";
					// With history.dat deleted, the extraction has no ids, yet it still ends with
					// the finished message.
					Delete(form, "history.dat");
					ExtractFromHistory(form);
					Assert.Equal(new[] { "Lead Extraction has Finished" }, boxes.Texts);
				}
				using (var form = Ui.Start(keepSettings: true))
				{
					// Type 0, From 2 and To 7 were in place when that search began, and they come
					// back at the next start.
					Assert.Equal(0, Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex);
					Assert.Equal("2", Ui.Field<TextBox>(form, "txt_from").Text);
					Assert.Equal("7", Ui.Field<TextBox>(form, "txt_to").Text);
				}
			});
		}

		[Fact]
		public void AutoSaveWritesTheBatchesAndLoadTempDataPutsThemBack()
		{
			Ui.Run(() => Ui.Licensed(() =>
			{
				string gridData;
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "sales@example.com", "Navigator1");
					gridData = (string)Ui.Call(form, "GetStgsPath", "GridData.csv");
					File.Delete(gridData);
					SearchTests.Search(form, 1, "engineer");
					// The test waits until the file holds 19 lines: the header and 18 rows.
					Assert.True(Ui.WaitFor(() => File.Exists(gridData) && File.ReadAllLines(gridData).Length == 19));
					string[] lines = File.ReadAllLines(gridData);
					Assert.StartsWith("Profile Link,First Name,", lines[0]);
					// Unlike a save from the Save button, this header ends with an ID column.
					Assert.EndsWith(",Keyword,ID", lines[0]);
					Assert.Equal("https://www.linkedin.com/in/anna-adler,Anna,Adler,anna.adler@example.com", string.Join(",", lines[1].Split(',').Take(4)));
				}
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "sales@example.com", "Navigator1");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Button load = Ui.Field<Button>(form, "btnLoadTempData");
					load.PerformClick();
					// The second load adds nothing, so the grid holds 18 rows, not 36.
					load.PerformClick();
					Assert.Equal(18, grid.RowCount - 1);
					Assert.Equal("Contacts Found: 18", Ui.Field<Label>(form, "lbl_contacts").Text);
					Assert.Equal("Berlin, Germany", grid.Rows[0].Cells[12].Value);

					Ui.SetField(form, "_is_Demo", true);
					load.PerformClick();
					// In demo, the load empties GridData.csv instead of filling the grid.
					Assert.Equal("", File.ReadAllText(gridData));
					Ui.SetField(form, "_is_Demo", false);

					// The same search adds only the profiles that were not loaded.
					SearchTests.Search(form, 1, "engineer");
					// That is 18 loaded rows plus the 7 remaining of the 25 members.
					Assert.Equal(25, grid.RowCount - 1);
				}
			}));
		}

		[Fact]
		public void HistoryIsSavedAfterASaveLoadedAtStartAndDeleted()
		{
			Ui.Run(() => Ui.Licensed(() =>
			{
				// A minimal settings file that turns history saving on for this start.
				File.WriteAllText(Ui.SettingsFile, "[LoginInfo]\nsaveHistory=True\n");
				string history;
				using (var form = Ui.Start(keepSettings: true))
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					history = (string)Ui.Call(form, "GetStgsPath", "history.dat");
					File.Delete(history);
					ConcurrentDictionary<string, object> seen = Ui.Field<ConcurrentDictionary<string, object>>(form, "allKeys");
					seen.Clear();
					seen.TryAdd("1001", null);
					seen.TryAdd("1002", null);
					Ui.AddRow(form, "1001", "Ann", "ann@example.com");
					boxes.SaveAs = Path.Combine(Path.GetTempPath(), "history-test.csv");
					File.Delete(boxes.SaveAs);
					Ui.Field<Button>(form, "btnSave").PerformClick();
					// 1002 is in no grid row, so the history is written from allKeys, not from the
					// rows. The order is not fixed, hence the sort.
					Assert.Equal(new[] { "1001", "1002" }, File.ReadAllLines(history).OrderBy(id => id));
				}
				using (var form = Ui.Start(keepSettings: true))
				{
					ConcurrentDictionary<string, object> seen = Ui.Field<ConcurrentDictionary<string, object>>(form, "allKeys");
					// The next start loads the saved ids into allKeys.
					Assert.Equal(new[] { "1001", "1002" }, seen.Keys.OrderBy(id => id));
					ToolStripMenuItem delete = Ui.Field<ToolStripMenuItem>(form, "deleteHistoryToolStripMenuItem");
					using (new Boxes(text => DialogResult.No))
					{
						delete.PerformClick();
					}
					// No keeps both ids. Yes below clears allKeys and empties history.dat.
					Assert.Equal(2, Ui.Field<ConcurrentDictionary<string, object>>(form, "allKeys").Count);
					using (new Boxes(text => DialogResult.Yes))
					{
						delete.PerformClick();
					}
					Assert.Empty(Ui.Field<ConcurrentDictionary<string, object>>(form, "allKeys"));
					Assert.Equal("", File.ReadAllText(history));
				}
			}));
		}

		[Fact]
		public void DemoWritesNoTempDataRowsAndNoHistory()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Delete(form, "GridData.csv");
					Ui.SetField(form, "_saveHistory", true);
					// Ten ids, 1001 to 1010, give ten rows, below the demo cap of 100.
					ExtractFromHistory(form, Enumerable.Range(1001, 10).Select(id => id.ToString()).ToArray());
					Assert.Equal(10, Ui.Field<DataGridView>(form, "dgvResults").RowCount - 1);
					Ui.Call(form, "SaveHistory");
					// In demo, GridData.csv gets a single line, and history.dat still holds the
					// ten ids the test wrote.
					Assert.Single(File.ReadAllLines((string)Ui.Call(form, "GetStgsPath", "GridData.csv")));
					Assert.Equal(10, File.ReadAllLines((string)Ui.Call(form, "GetStgsPath", "history.dat")).Length);
				}
			});
		}

		[Fact]
		public void OpenTempFolderCreatesTheFolderAndHandsItOn()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					// The folder is taken from the log file's path and removed with its contents,
					// so the click must create it again.
					string folder = Path.GetDirectoryName(((string)Ui.Call(form, "GetStgsPath", "log.dat")).Replace('\\', '/'));
					Directory.Delete(folder, true);
					Ui.Field<ToolStripMenuItem>(form, "openTempFolderToolStripMenuItem").PerformClick();
					Assert.True(Directory.Exists(folder));
					// After the folder is recreated, the click is expected to log one call of its
					// handler.
					Assert.Equal(1, Ui.Logged(form, "OpenTempFolder_Click"));
				}
			});
		}
	}
}
