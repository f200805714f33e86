/*
 * Drives the main form's licence paths: a refused activation key, the demo cap on extracted rows,
 * and the online registration check against a local server. Each test runs inside Ui.Run. Dialogs
 * the form opens are answered through a Boxes instance, and its Texts list is compared with the
 * expected messages in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LinkedInProcessorLib;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class LicenceTests
	{
		/// <summary>
		/// Types the key into the dialog's first text box. It clicks Cancel when the key is empty
		/// and OK otherwise, so an empty key declines the activation prompt.
		/// </summary>
		private static void AnswerInputBox(Form dialog, string key)
		{
			Boxes.Controls<TextBox>(dialog).First().Text = key;
			Boxes.Controls<Button>(dialog).First(button => button.Text == (key == "" ? "Cancel" : "OK")).PerformClick();
		}

		[Fact]
		public void ActivationIsRefusedAndTheProgramStaysInDemo()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					boxes.Dialog = dialog => AnswerInputBox(dialog, "KEY-1234");
					Ui.Field<ToolStrip>(form, "toolStrip1").Items["activateToolStripButton"].PerformClick();
					Assert.Equal(new[] { "Activate Linkedin Lead Extractor" }, boxes.Texts);
					// The key is refused, so the registration state stays demo and the two demo
					// panels stay visible. Copying from the grid also stays disabled.
					Assert.Equal(RegData.DEMO, clsGlobalVariable.CheckGridVals());
					Assert.True(Ui.Field<Panel>(form, "panel1").Visible);
					Assert.True(Ui.Field<Panel>(form, "panel2").Visible);
					Assert.Equal(DataGridViewClipboardCopyMode.Disable, Ui.Field<DataGridView>(form, "dgvResults").ClipboardCopyMode);
				}
			});
		}

		[Fact]
		public void DemoStopsAddingRowsPastOneHundredAndAsksOnce()
		{
			string data = Path.Combine(Path.GetTempPath(), "linkedin-standin-many.json");
			JObject source = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "linkedin-standin.json")));
			JObject template = (JObject)source["members"][1];
			// Makes 105 copies of the second member with ids 5000 to 5104, five more than the demo
			// allows. The history file written below lists the same ids.
			source["members"] = new JArray(Enumerable.Range(0, 105).Select(i =>
			{
				JObject member = (JObject)template.DeepClone();
				member["id"] = (5000 + i).ToString();
				member["firstName"] = "Member" + i;
				return member;
			}));
			File.WriteAllText(data, source.ToString());
			Environment.SetEnvironmentVariable("LINKEDIN_STANDIN_DATA", data);
			try
			{
				Ui.Run(() =>
				{
					using (var form = Ui.Start())
					using (var boxes = new Boxes())
					{
						boxes.Dialog = dialog => AnswerInputBox(dialog, "");
						Ui.SignIn(form, "member@example.com", "Member1");
						File.WriteAllLines((string)Ui.Call(form, "GetStgsPath", "history.dat"), Enumerable.Range(5000, 105).Select(id => id.ToString()));
						Ui.Field<CheckBox>(form, "chkExtractFromHistory").Checked = true;
						Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex = 0;
						Ui.Field<Button>(form, "btn_search").PerformClick();
						// RowCount includes the grid's empty new-row line, so this means 100 data
						// rows. The five extra members are dropped, and the activation prompt
						// appears only once.
						Assert.Equal(100, Ui.Field<DataGridView>(form, "dgvResults").RowCount - 1);
						Assert.Equal(new[] { Ui.Field<string>(form, "closeMessageDlg"), "Activate Linkedin Lead Extractor", "Lead Extraction has Finished" }, boxes.Texts);
					}
				});
			}
			finally
			{
				// Environment variables are process-wide, so clearing this keeps the generated
				// file from reaching other tests.
				Environment.SetEnvironmentVariable("LINKEDIN_STANDIN_DATA", null);
			}
		}

		[Fact]
		public void RegistrationCheckFollowsTheServerAndKeepsTheLastStateWithoutAnswer()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					using (new LicenceServer("true"))
					{
						Ui.Call(form, "BgwCheckOnline_DoWork", null, null);
					}
					// The listener is closed before this point, so these calls get no answer. The
					// results still follow the last answer: true and 1 after "true" here, and
					// false and 2 after "false" below.
					Assert.True((bool)Ui.Call(form, "SetIsDemo", 0));
					Assert.Equal(1, Ui.Call(form, "CheckOnline"));
					using (new LicenceServer("false"))
					{
						Ui.Call(form, "SetIsDemo", Ui.Call(form, "CheckOnline"));
					}
					Assert.False((bool)Ui.Call(form, "SetIsDemo", 0));
					Assert.Equal(2, Ui.Call(form, "CheckOnline"));
				}
			});
		}
	}
}
