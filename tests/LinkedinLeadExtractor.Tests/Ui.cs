using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LinkedinLeadExtractor.Tests
{
	/// <summary>
	/// Runs a test on a thread of its own, as the program's UI thread, and answers the program's
	/// modal boxes from a WinForms timer on that thread.
	/// </summary>
	internal static class Ui
	{
		/// <summary>Where the program keeps settings.ini: its base directory and the name.</summary>
		public static readonly string SettingsFile = AppDomain.CurrentDomain.BaseDirectory + "settings.ini";

		private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static Ui()
		{
			Thread thread = new Thread(() =>
			{
				foreach (Action next in work.GetConsumingEnumerable())
				{
					next();
				}
			});
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		/// <summary>
		/// Runs the body on the one UI thread that all the tests share, as the program has one.
		/// </summary>
		public static void Run(Action body)
		{
			Exception failure = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim())
			{
				work.Add(() =>
				{
					try
					{
						body();
					}
					catch (Exception ex)
					{
						failure = ex;
					}
					done.Set();
				});
				done.Wait();
			}
			if (failure != null)
			{
				throw new Exception("UI thread failed", failure);
			}
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		public static void SetField(object owner, string name, object value)
		{
			owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
		}

		/// <summary>
		/// A new main form, shown, with the login page loaded and no settings.ini left by another
		/// test.
		/// </summary>
		public static LinkedinLeadExtractor Start(bool keepSettings = false)
		{
			if (!keepSettings)
			{
				File.Delete(Ui.SettingsFile);
			}
			var form = new LinkedinLeadExtractor();
			form.Show();
			WebBrowser browser = Field<WebBrowser>(form, "mainBrowser");
			Assert.True(WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete));
			return form;
		}

		public static void SignIn(LinkedinLeadExtractor form, string user, string password)
		{
			Field<TextBox>(form, "txt_login").Text = user;
			Field<TextBox>(form, "txt_password").Text = password;
			Field<Button>(form, "btn_login").PerformClick();
			WebBrowser browser = Field<WebBrowser>(form, "mainBrowser");
			Assert.True(WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete && browser.Url.AbsolutePath != "/uas/login"));
		}

		/// <summary>
		/// Runs the body with the stored licence set to STANDARD, as an activation would leave it,
		/// and puts the demo back afterwards.
		/// </summary>
		public static void Licensed(Action body)
		{
			FieldInfo licence = typeof(LinkedInProcessorLib.clsGlobalVariable).GetField("licenceType", BindingFlags.Static | BindingFlags.NonPublic);
			licence.SetValue(null, LinkedInProcessorLib.RegData.STANDARD);
			try
			{
				body();
			}
			finally
			{
				licence.SetValue(null, LinkedInProcessorLib.RegData.DEMO);
			}
		}

		/// <summary>
		/// How many entries of the program's log name the method: Mono hands no URL or folder to a
		/// desktop handler, so each hand-over the program attempts ends as a logged exception.
		/// </summary>
		public static int Logged(LinkedinLeadExtractor form, string method)
		{
			string log = (string)Call(form, "GetStgsPath", "log.dat");
			return File.Exists(log) ? File.ReadAllText(log).Split('\n').Count(line => line.Contains("LinkedinLeadExtractor." + method + " ")) : 0;
		}

		/// <summary>Raises a control's or menu item's event as the mouse would.</summary>
		public static void Raise(object target, string method)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null).Invoke(target, new object[] { EventArgs.Empty });
		}

		/// <summary>Adds a row as a search does, in the grid's column order.</summary>
		public static void AddRow(LinkedinLeadExtractor form, string id, string firstName, string email, string phone = "+1 555 0100")
		{
			Field<DataGridView>(form, "dgvResults").Rows.Add("https://www.linkedin.com/in/" + id, firstName, "Doe", email, phone, "@" + firstName, "",
				"Engineer", "Acme, Inc.", "", "Software", "1 Main St", "Oslo", "120", "C#", "engineer", id);
		}

		/// <summary>Pumps messages until the condition holds or the time runs out.</summary>
		public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				if (DateTime.Now > end)
				{
					return false;
				}
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return true;
		}
	}
}

namespace LinkedinLeadExtractor.Tests
{
	/// <summary>
	/// Answers every modal box that opens while it lives, from a WinForms timer on the UI thread,
	/// and keeps the message of each.
	/// </summary>
	internal sealed class Boxes : IDisposable
	{
		public readonly List<string> Texts = new List<string>();
		private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
		private readonly Func<string, DialogResult> answer;
		private readonly HashSet<Form> saving = new HashSet<Form>();

		/// <summary>The file name typed into a Save As dialog before Save is pressed.</summary>
		public string SaveAs;

		public Boxes(Func<string, DialogResult> answer = null)
		{
			this.answer = answer ?? (text => DialogResult.OK);
			timer.Tick += (sender, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
				{
					if (box.Text == "Save As")
					{
						if (saving.Add(box))
						{
							Texts.Add(box.Text);
							Controls<ComboBox>(box).First(c => c.GetType() == typeof(ComboBox) && !c.Text.StartsWith("Save as")).Text = SaveAs;
							// Clicked once this tick has returned, so that a later tick answers the
							// question whether to overwrite a file.
							box.BeginInvoke((Action)Controls<Button>(box).First(b => b.Text == "Save").PerformClick);
						}
						continue;
					}
					if (Dialog != null && box.GetType().Name != "MessageBoxForm")
					{
						Texts.Add(box.Text);
						Dialog(box);
						continue;
					}
					FieldInfo message = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					string text = message != null ? (string)message.GetValue(box) : box.Text;
					Texts.Add(text);
					box.DialogResult = this.answer(text);
				}
			};
			timer.Start();
		}

		/// <summary>Fills and answers the dialogs that are no message box (Filter, settings, input box).</summary>
		public Action<Form> Dialog;

		public static IEnumerable<T> Controls<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T)
				{
					yield return (T)child;
				}
				foreach (T inner in Controls<T>(child))
				{
					yield return inner;
				}
			}
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}
}
