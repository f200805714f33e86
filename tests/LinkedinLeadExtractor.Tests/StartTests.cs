/*
 * Checks the main window's state straight after it opens: a 17-column result grid with a hidden
 * last column, a zero contact count, and login as the only enabled action, with search and logout
 * still disabled.
 */
using System.Windows.Forms;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensWithGridAndLoginEnabled()
		{
			Ui.Run(() =>
			{
				using (var form = new LinkedinLeadExtractor())
				{
					form.Show();
					// Handles the messages that Show queued before the controls are read.
					Application.DoEvents();
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Assert.Equal(17, grid.Columns.Count);
					Assert.Equal("Contacts Found: 0", Ui.Field<Label>(form, "lbl_contacts").Text);
					Assert.Equal("Profile Link", grid.Columns[0].HeaderText);
					// Column 16 is the last of the 17 and holds the id that Ui.AddRow passes as
					// its final cell, so it is kept out of view.
					Assert.False(grid.Columns[16].Visible);
					Assert.True(Ui.Field<TextBox>(form, "txt_login").Enabled);
					Assert.True(Ui.Field<Button>(form, "btn_login").Enabled);
					Assert.False(Ui.Field<Button>(form, "btn_search").Enabled);
					Assert.False(Ui.Field<Button>(form, "btn_logout").Enabled);
				}
			});
		}
	}
}
