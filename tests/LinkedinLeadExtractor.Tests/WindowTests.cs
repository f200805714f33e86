/*
 * Exercises the main window's help, about, login-panel, closing and drawing behaviour, with each
 * test running on the shared UI thread through Ui.Run. Each test starts a form through Ui.Start,
 * and most also sign in. Modal boxes are answered by a Boxes instance, and its recorded texts are
 * then compared. Link hand-overs are counted through log entries, and help launches through a log
 * file that a helper viewer writes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class WindowTests
	{
		[Fact]
		public void HelpOpensHelpChmInTheHelpViewer()
		{
			// The viewer named by MONO_HELP_VIEWER is expected to write one line to the
			// HELP_VIEWER_LOG file for each file it opens. The log is deleted first, so the count
			// of two starts from nothing.
			string log = Path.Combine(Path.GetTempPath(), "help-viewer.log");
			File.Delete(log);
			Environment.SetEnvironmentVariable("HELP_VIEWER_LOG", log);
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../help-viewer"));
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					// Both the Help button and the Help menu item open the help file, which gives
					// the two expected lines.
					Ui.Field<Button>(form, "bHelp").PerformClick();
					Ui.Field<ToolStripMenuItem>(form, "helpToolStripMenuItem").PerformClick();
					Assert.True(Ui.WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Length == 2));
					Assert.Equal(new[] { "Help.chm", "Help.chm" }, File.ReadAllLines(log));
				}
			});
			// Checked after the UI thread is done: the help file has to ship in the output
			// directory.
			Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help.chm")));
		}

		[Fact]
		public void AboutShowsTheVersionAndTheLinksAreHandedOn()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					// With no drop-down items, clicking Help acts at once and opens no submenu.
					Assert.False(Ui.Field<ToolStripMenuItem>(form, "helpToolStripMenuItem").HasDropDownItems);
					Ui.Field<ToolStripMenuItem>(form, "aboutToolStripMenuItem").PerformClick();
					// Single proves that signing in and About raised exactly one box between them.
					Assert.StartsWith("Linkedin Lead Extractor Plus Version 3.1.1", boxes.Texts.Single());

					// Each company-link attempt ends as a logged exception under label4_Click, so
					// the count rises by one for each click.
					int company = Ui.Logged(form, "label4_Click");
					Ui.Field<ToolStripMenuItem>(form, "companyToolStripMenuItem").PerformClick();
					Assert.Equal(company + 1, Ui.Logged(form, "label4_Click"));
					Ui.Raise(Ui.Field<Label>(form, "lCommercial"), "OnClick");
					Assert.StartsWith("Commercial Use:", boxes.Texts.Last());
				}
			});
		}

		[Fact]
		public void ShowHideFoldsTheLoginPanel()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					SplitContainer login = Ui.Field<SplitContainer>(form, "tblLogin");
					Label showHide = Ui.Field<Label>(form, "lShowHideLogin");
					Ui.Raise(showHide, "OnClick");
					Assert.True(login.Panel2Collapsed);
					Assert.Equal("Show", showHide.Text);
					Ui.Raise(showHide, "OnClick");
					Assert.False(login.Panel2Collapsed);
					Assert.Equal("Hide", showHide.Text);
				}
			});
		}

		[Fact]
		public void ClosingAsksAndNoKeepsTheWindowOpen()
		{
			Ui.Run(() =>
			{
				// Not in a using block, because the Yes answer below closes and disposes the form.
				var form = Ui.Start();
				using (var boxes = new Boxes(text => DialogResult.No))
				{
					Ui.Field<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
					Assert.Equal(new[] { "Are you sure to close the LinkedIn Lead Extractor?" }, boxes.Texts);
					Assert.True(form.Visible);
				}
				using (new Boxes(text => DialogResult.Yes))
				{
					// Close raises the same question, and WaitFor pumps messages until the Yes
					// answer lets disposal finish.
					form.Close();
					Assert.True(Ui.WaitFor(() => form.IsDisposed));
				}
			});
		}

		[Fact]
		public void RowNumbersAreDrawnAndMenuItemsLightUnderTheMouse()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.AddRow(form, "1", "Ann", "ann@example.com");
					DataGridView grid = Ui.Field<DataGridView>(form, "dgvResults");
					Rectangle header = grid.GetRowDisplayRectangle(0, false);
					// Narrows the first row's rectangle to its header cell, where the row number
					// is painted.
					header.Width = grid.RowHeadersWidth;
					using (var bitmap = new Bitmap(grid.Width, grid.Height))
					{
						grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
						// Samples a 10×10 block starting at (10, 4) inside the header and expects
						// at least one near-black pixel from the drawn number.
						Assert.Contains(Enumerable.Range(header.Left + 10, 10).SelectMany(x => Enumerable.Range(header.Top + 4, 10).Select(y => bitmap.GetPixel(x, y))),
							pixel => pixel.R < 80 && pixel.G < 80 && pixel.B < 80);
					}
					Assert.Empty(boxes.Texts);

					foreach (string name in new[] { "exitToolStripMenuItem", "aboutToolStripMenuItem", "companyToolStripMenuItem" })
					{
						ToolStripMenuItem item = Ui.Field<ToolStripMenuItem>(form, name);
						// The mouse handlers are protected, so Raise calls them by reflection.
						Ui.Raise(item, "OnMouseEnter");
						Assert.Equal(Color.White, item.ForeColor);
						Ui.Raise(item, "OnMouseLeave");
						Assert.Equal(Color.Black, item.ForeColor);
					}
				}
			});
		}
	}
}
