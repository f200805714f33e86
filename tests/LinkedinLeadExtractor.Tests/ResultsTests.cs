/*
 * Checks the results grid: saving as CSV, tab-separated text and XLSX, refusing an empty save and
 * any save in demo, clearing, filtering and opening a profile. Rows are added through Ui.AddRow
 * after sign-in. Tests that need a licence wrap their body in Ui.Licensed, and the rest run in
 * demo.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class ResultsTests
	{
		private static string NewFile(string extension)
		{
			// A GUID in "N" form is 32 hex digits without hyphens, so each save goes to a new file
			// in the temp folder.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
		}

		[Fact]
		public void SaveWritesCsvTxtAndXlsx()
		{
			Ui.Run(() => Ui.Licensed(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Ui.AddRow(form, "1", "Ann", "ann@example.com");
					Ui.AddRow(form, "2", "Bob", "bob@example.com");
					Button save = Ui.Field<Button>(form, "btnSave");

					boxes.SaveAs = NewFile(".csv");
					save.PerformClick();
					string[] csv = File.ReadAllLines(boxes.SaveAs);
					// The file holds one header line plus one line per row. The header has 16
					// columns, without the Sr# column the workbook adds.
					Assert.Equal(3, csv.Length);
					Assert.Equal("Profile Link,First Name,Last Name,Email,Phone,Twitter,Messenger,Title,Company,Websites,Industry,Address,Location,Connections,Skills,Keyword", csv[0]);
					Assert.Equal("https://www.linkedin.com/in/1,Ann,Doe,ann@example.com,+1 555 0100,@Ann,,Engineer,Acme; Inc.,,Software,1 Main St,Oslo,120,C#,engineer", csv[1]);
					// With a licence the save hides panel2, which stays visible in demo.
					Assert.False(Ui.Field<Panel>(form, "panel2").Visible);

					boxes.SaveAs = NewFile(".txt");
					save.PerformClick();
					string[] txt = File.ReadAllLines(boxes.SaveAs);
					Assert.Equal(2, txt.Length);
					// The text file has no header, so two rows give two lines. Fields are joined
					// by a double tab, giving 16 parts per line, and the first and last names
					// carry five leading spaces.
					Assert.Equal(16, txt[1].Split(new[] { "\t\t" }, StringSplitOptions.None).Length);
					Assert.StartsWith("https://www.linkedin.com/in/2\t\t     Bob\t\t     Doe\t\tbob@example.com", txt[1]);

					boxes.SaveAs = NewFile(".xlsx");
					// The existing file must be replaced by a whole workbook, which ZipFile then
					// has to be able to open.
					File.WriteAllText(boxes.SaveAs, "old");
					save.PerformClick();
					using (ZipArchive xlsx = ZipFile.OpenRead(boxes.SaveAs))
					{
						string sheet = new StreamReader(xlsx.GetEntry("xl/worksheets/sheet1.xml").Open()).ReadToEnd();
						// Column A holds a Sr# number before the 16 saved columns, so Keyword
						// lands in column Q, the 17th. Text cells are written as inline strings.
						Assert.Contains("<c r=\"A1\" t=\"inlineStr\"><is><t xml:space=\"preserve\">Sr#</t></is></c><c r=\"B1\" t=\"inlineStr\"><is><t xml:space=\"preserve\">Profile Link</t>", sheet);
						Assert.Contains("<c r=\"Q1\" t=\"inlineStr\"><is><t xml:space=\"preserve\">Keyword</t>", sheet);
						Assert.Contains("<c r=\"A3\"><v>2</v></c><c r=\"B3\" t=\"inlineStr\"><is><t xml:space=\"preserve\">https://www.linkedin.com/in/2</t>", sheet);
						// Row 1 is the header and rows 2 and 3 hold the two records, so no row 4
						// may exist.
						Assert.DoesNotContain("r=\"A4\"", sheet);
					}
				}
			}));
		}

		[Fact]
		public void SaveRefusesAnEmptyGridAndDoesNothingInDemo()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Button save = Ui.Field<Button>(form, "btnSave");
					save.PerformClick();
					Assert.True(Ui.WaitFor(() => boxes.Texts.Count == 1));
					Assert.Equal("contact list is empty.", boxes.Texts[0]);

					Ui.AddRow(form, "1", "Ann", "ann@example.com");
					save.PerformClick();
					// Pending window messages are processed here, so a message box raised late
					// would be counted before the single-message check. In demo the save adds no
					// message, and panel2 stays visible.
					Application.DoEvents();
					Assert.Single(boxes.Texts);
					Assert.True(Ui.Field<Panel>(form, "panel2").Visible);
				}
			});
		}

		[Fact]
		public void ClearAsksAndYesEmptiesTheGridAndTheSeenIds()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					ConcurrentDictionary<string, object> seen = Ui.Field<ConcurrentDictionary<string, object>>(form, "allKeys");
					seen.TryAdd("1", null);
					seen.TryAdd("other", null);
					Ui.AddRow(form, "1", "Ann", "ann@example.com");
					Ui.Field<TextBox>(form, "txt_keyword").Text = "engineer";
					string gridData = (string)Ui.Call(form, "GetStgsPath", "GridData.csv");
					File.WriteAllText(gridData, "old rows");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");

					// Answering No must leave the data row and the keyword untouched. That is two
					// rows, counting the new-row line.
					using (new Boxes(text => DialogResult.No))
					{
						Ui.Field<Button>(form, "btnClear").PerformClick();
					}
					Assert.Equal(2, grid.RowCount);
					Assert.Equal("engineer", Ui.Field<TextBox>(form, "txt_keyword").Text);

					using (new Boxes(text => DialogResult.Yes))
					{
						Ui.Field<Button>(form, "btnClear").PerformClick();
					}
					// Yes empties the grid down to its new-row line, clears the keyword and
					// empties GridData.csv. It removes only the cleared row's id "1" from allKeys;
					// "other", which no row held, stays.
					Assert.Equal(1, grid.RowCount);
					Assert.Equal("", Ui.Field<TextBox>(form, "txt_keyword").Text);
					Assert.Equal("", File.ReadAllText(gridData));
					Assert.Equal(new[] { "other" }, seen.Keys);
				}
			});
		}

		[Fact]
		public void FilterRemovesRowsWithATermOrAnEmptyField()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Ui.AddRow(form, "1", "Ann", "ann@SPAM.example");
					Ui.AddRow(form, "2", "Bob", "bob@example.com", phone: "");
					Ui.AddRow(form, "3", "Cid", "cid@example.com");
					Ui.AddRow(form, "4", "Dan", "dan@example.com");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Button filter = Ui.Field<Button>(form, "bFilter");

					// Cancelling the filter dialog keeps all four rows plus the new-row line.
					boxes.Dialog = dialog => dialog.DialogResult = DialogResult.Cancel;
					filter.PerformClick();
					Assert.Equal(5, grid.RowCount);

					boxes.Dialog = dialog =>
					{
						// Only Dan may stay. Ann's email holds the term in upper case, and Bob's
						// phone is empty. Cid matches the term once its spaces are dropped, and
						// the blank line must not remove Dan.
						Ui.Field<TextBox>(dialog, "txtFilters").Text = "spam\r\n\r\n  cid ";
						Ui.Field<CheckBox>(dialog, "chkEmail").Checked = true;
						Ui.Field<CheckBox>(dialog, "chkPhoneRem").Checked = true;
						Ui.Field<Button>(dialog, "btnApply").PerformClick();
					};
					filter.PerformClick();
					Assert.Equal(new object[] { "Dan" }, grid.Rows.Cast<DataGridViewRow>().Take(grid.RowCount - 1).Select(row => row.Cells[1].Value));
					Assert.Equal("Contacts Found: 1", Ui.Field<Label>(form, "lbl_contacts").Text);
				}
			});
		}

		[Fact]
		public void DoubleClickOpensTheProfileLinkOnlyWithALicence()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					Ui.AddRow(form, "1", "Ann", "ann@example.com");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					grid.CurrentCell = grid.Rows[0].Cells[1];
					// The count is taken first, so the checks below are relative to any earlier
					// log entries.
					int before = Ui.Logged(form, "dgvResults_CellDoubleClick");
					Ui.Call(form, "dgvResults_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, 0));
					// Without a licence the handler adds no log entry, and under Ui.Licensed it
					// adds exactly one.
					Assert.Equal(before, Ui.Logged(form, "dgvResults_CellDoubleClick"));
					Ui.Licensed(() => Ui.Call(form, "dgvResults_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, 0)));
					Assert.Equal(before + 1, Ui.Logged(form, "dgvResults_CellDoubleClick"));
				}
			});
		}
	}
}
