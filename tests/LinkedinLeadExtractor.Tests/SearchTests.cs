/*
 * Runs searches through the form and checks the rows they produce. It covers both search types,
 * extraction from the history file, stopping, page-range checks and limits, skipping ids already
 * seen, and two advanced settings. The keyword "engineer" finds 25 members, ten per page: pages 1
 * and 2 give 20 rows and page 3 gives the last five. Cells are read by index: 1 is the first name,
 * 3 the email, 13 the connections and 16 the id.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class SearchTests
	{
		/// <summary>
		/// Also used by SettingsTests; From and To default to pages 1 and 50. Callers assert right
		/// after it returns, so they rely on the search having ended by then.
		/// </summary>
		internal static void Search(LinkedinLeadExtractor form, int type, string keyword, string from = "1", string to = "50")
		{
			Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex = type;
			Ui.Field<TextBox>(form, "txt_keyword").Text = keyword;
			Ui.Field<TextBox>(form, "txt_from").Text = from;
			Ui.Field<TextBox>(form, "txt_to").Text = to;
			Ui.Field<Button>(form, "btn_search").PerformClick();
		}

		private static DataGridViewRow Row(DataGridView grid, string firstName)
		{
			// Single also fails when two rows share the first name, so it doubles as a check
			// against duplicate rows.
			return grid.Rows.Cast<DataGridViewRow>().Single(row => (string)row.Cells[1].Value == firstName);
		}

		[Fact]
		public void StandardSearchFillsOneRowPerMemberOverAllPages()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Search(form, 0, "engineer");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Assert.Equal(new[] { "Lead Extraction has Finished" }, boxes.Texts);
					// RowCount includes the grid's new-row line, hence the minus one.
					Assert.Equal(25, grid.RowCount - 1);
					Assert.Equal("Contacts Found: 25", Ui.Field<Label>(form, "lbl_contacts").Text);
					// Seventeen cells are expected: the 16 saved columns plus the id. The address
					// joins its parts with three spaces, and the skills are joined with " , ".
					Assert.Equal(new object[] { "https://www.linkedin.com/in/anna-adler", "Anna", "Adler", "anna.adler@example.com", "+49 30 1000000",
						"@annaadler", "anna.adler (Skype)", "Software Engineer", "Acme Corp", "http://www.annaadler.example.com", "Computer Software",
						"1 Main Street   Berlin", "Berlin, Germany", "500+", "Java , Project Management", "engineer", "1001" },
						Row(grid, "Anna").Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
					Assert.True(Ui.Field<Button>(form, "btn_search").Enabled);
				}
			});
		}

		[Fact]
		public void SalesNavigatorSearchReadsTheEmbeddedJson()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "sales@example.com", "Navigator1");
					Search(form, 1, "engineer");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Assert.Equal(new[] { "Lead Extraction has Finished" }, boxes.Texts);
					Assert.Equal(25, grid.RowCount - 1);
					// The sales search leaves the messenger empty and copies the location into the
					// address. It joins the skills with ", " and keeps the id with its URL-encoded
					// commas (%2C).
					Assert.Equal(new object[] { "https://www.linkedin.com/in/anna-adler", "Anna", "Adler", "anna.adler@example.com", "+49 30 1000000",
						"@annaadler", "", "Software Engineer", "Acme Corp", "http://www.annaadler.example.com", "Computer Software",
						"Berlin, Germany", "Berlin, Germany", "500+", "Java, Project Management", "engineer", "1001%2CT000%2CNAME_SEARCH" },
						Row(grid, "Anna").Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
					Assert.Equal("121", Row(grid, "Ben").Cells[13].Value);
				}
			});
		}

		[Fact]
		public void ExtractFromHistoryOpensTheSavedProfiles()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					// One plain id and one with an encoded suffix, matching the id forms of the
					// two search types. Both must be opened.
					File.WriteAllLines((string)Ui.Call(form, "GetStgsPath", "history.dat"), new[] { "1002", "1003%2CT002%2CNAME_SEARCH" });
					Ui.Field<CheckBox>(form, "chkExtractFromHistory").Checked = true;
					// An empty keyword is accepted when extracting from history.
					Search(form, 0, "");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Assert.Equal(new[] { "Lead Extraction has Finished" }, boxes.Texts);
					Assert.Equal(new object[] { "Ben", "Carla" }, grid.Rows.Cast<DataGridViewRow>().Take(2).Select(row => row.Cells[1].Value));
					// Two rows in the file's order, plus the new-row line.
					Assert.Equal(3, grid.RowCount);
				}
			});
		}

		[Fact]
		public void StopEndsTheWalkAndEnablesTheControls()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				using (var stopper = new Timer { Interval = 100 })
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					stopper.Tick += (sender, e) =>
					{
						// The count includes the new-row line, so the stop fires once three data
						// rows exist.
						if (grid.RowCount > 3)
						{
							stopper.Stop();
							Ui.Field<Button>(form, "btnStop").PerformClick();
						}
					};
					stopper.Start();
					Search(form, 0, "engineer");
					Assert.Equal(new[] { "Lead Extraction Stopped" }, boxes.Texts);
					// Rows added before the stop takes effect are tolerated, up to five.
					Assert.InRange(grid.RowCount - 1, 3, 5);
					Assert.True(Ui.Field<Button>(form, "btn_search").Enabled);
					// After a stop, the search and stop buttons are both enabled again.
					Assert.True(Ui.Field<Button>(form, "btnStop").Enabled);
				}
			});
		}

		[Fact]
		public void PageNumbersAreCheckedBeforeAnythingStarts()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					// Each of these three calls must fail its check with one message before any
					// navigation or row is added. The home address and the empty grid below show
					// this.
					Search(form, 0, "engineer", from: "");
					Search(form, 0, "engineer", to: "");
					Search(form, 0, "engineer", from: "3", to: "2");
					Assert.True(Ui.WaitFor(() => boxes.Texts.Count == 3));
					Assert.Equal(new[] { "'From' field is empty. Please enter start page number", "'To' field is empty. Please enter end page number",
						"'From' page number must be less than 'To' page number" }, boxes.Texts);
					Assert.Equal("/home", Ui.Field<WebBrowser>(form, "mainBrowser").Url.AbsolutePath);
					Assert.Equal(1, Ui.Field<DataGridView>(form, "dgvResults").RowCount);
				}
			});
		}

		[Fact]
		public void FromAboveTwoJumpsToThatPage()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Search(form, 0, "engineer", from: "3");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					// From 3 goes straight to page 3: members 21 to 25, Uwe to Yusuf. That gives
					// five rows plus the new-row line.
					Assert.Equal(new object[] { "Uwe", "Vera", "Walter", "Xenia", "Yusuf" }, grid.Rows.Cast<DataGridViewRow>().Take(5).Select(row => row.Cells[1].Value));
					Assert.Equal(6, grid.RowCount);
					Assert.Equal("Page No.: 3", Ui.Field<Label>(form, "lblPage").Text);
				}
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "sales@example.com", "Navigator1");
					// "civil" finds nothing on page 3 for either search type. Both runs still
					// finish normally and leave the search button enabled.
					Search(form, 0, "civil", from: "3");
					Search(form, 1, "civil", from: "3");
					Assert.Equal(new[] { "Lead Extraction has Finished", "Lead Extraction has Finished" }, boxes.Texts);
					Assert.Equal(1, Ui.Field<DataGridView>(form, "dgvResults").RowCount);
					Assert.True(Ui.Field<Button>(form, "btn_search").Enabled);
				}
			});
		}

		[Fact]
		public void ToCapsTheLastPageAndSeenProfilesAreSkipped()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					// Marking 1001 as seen makes the search skip that member.
					Ui.Field<ConcurrentDictionary<string, object>>(form, "allKeys").TryAdd("1001", null);
					Search(form, 0, "engineer", to: "2");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					// Pages 1 and 2 hold 20 members, and skipping 1001 leaves 19. The last of
					// them, at index 18, is 1020.
					Assert.Equal(19, grid.RowCount - 1);
					Assert.DoesNotContain(grid.Rows.Cast<DataGridViewRow>(), row => (string)row.Cells[16].Value == "1001");
					Assert.Equal("1020", grid.Rows[18].Cells[16].Value);
				}
			});
		}

		[Fact]
		public void OutOfNetworkOnlyAndEmailFromAnywhereOnThePage()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					// With these two settings only every fourth member is kept: ids 1001 to 1025
					// in steps of four, seven rows. Emma (1005) must still carry her email.
					Ui.SetField(form, "_outOfNetwork", false);
					Ui.SetField(form, "_emailAnyLoc", true);
					Search(form, 0, "engineer");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Assert.Equal(new object[] { "1001", "1005", "1009", "1013", "1017", "1021", "1025" },
						grid.Rows.Cast<DataGridViewRow>().Take(grid.RowCount - 1).Select(row => row.Cells[16].Value));
					Assert.Equal("emma.eriksen@example.com", Row(grid, "Emma").Cells[3].Value);
				}
			});
		}
	}
}
