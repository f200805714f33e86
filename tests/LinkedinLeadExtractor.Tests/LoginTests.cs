/*
 * Checks the sign-in flow of the form's embedded browser: the start page, good and bad sign-ins,
 * remembered credentials, sign-out and the extract button's navigation. A successful sign-in is
 * expected to lock the credential boxes, swap the login and logout buttons and enable the search
 * controls. Sign-out is expected to undo this and end the browser session.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace LinkedinLeadExtractor.Tests
{
	public class LoginTests
	{
		[Fact]
		public void StartShowsTheLoginPage()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					WebBrowser browser = Ui.Field<WebBrowser>(form, "mainBrowser");
					Assert.Equal("/uas/login", browser.Url.AbsolutePath);
					// The login page must be loaded, with its user name field, before any sign-in.
					Assert.NotNull(browser.Document.GetElementById("session_key-login"));
				}
			});
		}

		[Fact]
		public void SignInLocksTheCredentialsAndEnablesTheSearch()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					Assert.Equal("/home", Ui.Field<WebBrowser>(form, "mainBrowser").Url.AbsolutePath);
					Assert.True(Ui.Field<TextBox>(form, "txt_login").ReadOnly);
					Assert.True(Ui.Field<TextBox>(form, "txt_password").ReadOnly);
					Assert.False(Ui.Field<Button>(form, "btn_login").Enabled);
					Assert.True(Ui.Field<Button>(form, "btn_logout").Enabled);
					Assert.True(Ui.Field<Button>(form, "btn_search").Enabled);
					Assert.True(Ui.Field<Button>(form, "btn_extract").Enabled);
					foreach (Control control in Ui.Field<SplitContainer>(form, "splitContainer1").Panel2.Controls)
					{
						// The control's name is the assertion message, so a failing run shows
						// which control stayed disabled.
						Assert.True(control.Enabled, control.Name);
					}
				}
			});
		}

		[Fact]
		public void WrongPasswordShowsTheSiteErrorAndEmptyFieldsAreRefused()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.Field<Button>(form, "btn_login").PerformClick();
					// Clicking login with both boxes empty must give exactly one message. The test
					// waits for it before reading its text.
					Assert.True(Ui.WaitFor(() => boxes.Texts.Count == 1));
					Assert.Equal("Please enter username/password.", boxes.Texts[0]);

					Ui.SignIn(form, "member@example.com", "wrong");
					HtmlElement error = Ui.Field<WebBrowser>(form, "mainBrowser").Document.GetElementById("session_password-login-error");
					// The site's own error text on the page is the expected outcome. The form must
					// stay ready for another try.
					Assert.Contains("not the right password", error.InnerText);
					Assert.False(Ui.Field<TextBox>(form, "txt_login").ReadOnly);
					Assert.True(Ui.Field<Button>(form, "btn_login").Enabled);
					Assert.False(Ui.Field<Button>(form, "btn_logout").Enabled);
				}
			});
		}

		[Fact]
		public void RememberedLoginFillsTheFieldsAtTheNextStart()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					Ui.Field<CheckBox>(form, "cbLogin").Checked = true;
					Ui.SignIn(form, "member@example.com", "Member1");
				}
				string settings = File.ReadAllText(Ui.SettingsFile);
				Assert.Contains("username=member@example.com", settings);
				// The user name is stored as plain text in the settings file but the password is
				// not. Even so, the next start below must show both.
				Assert.DoesNotContain("Member1", settings);
				using (var form = Ui.Start(keepSettings: true))
				{
					Assert.Equal("member@example.com", Ui.Field<TextBox>(form, "txt_login").Text);
					Assert.Equal("Member1", Ui.Field<TextBox>(form, "txt_password").Text);
					Assert.True(Ui.Field<CheckBox>(form, "cbLogin").Checked);
				}
			});
		}

		[Fact]
		public void SignOutReturnsToTheLoginPage()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				{
					Ui.SignIn(form, "sales@example.com", "Navigator1");
					ComboBox searchType = Ui.Field<ComboBox>(form, "cmb_content");
					searchType.SelectedIndex = 1;
					Ui.Field<Button>(form, "btn_logout").PerformClick();
					WebBrowser browser = Ui.Field<WebBrowser>(form, "mainBrowser");
					// The address is read only after the browser reports the page complete,
					// because sign-out navigates.
					Assert.True(Ui.WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete));
					Assert.Equal("/uas/login", browser.Url.AbsolutePath);
					// Opening the home page again must land on the login page. This shows the
					// session itself ended, not just the page that was displayed.
					browser.Navigate("https://www.linkedin.com/home");
					Assert.True(Ui.WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete));
					Assert.Equal("/uas/login", browser.Url.AbsolutePath);
					Assert.False(Ui.Field<TextBox>(form, "txt_login").ReadOnly);
					Assert.True(Ui.Field<Button>(form, "btn_login").Enabled);
					Assert.False(Ui.Field<Button>(form, "btn_search").Enabled);
					// Sign-out resets the search type chosen above from 1 to 0.
					Assert.Equal(0, searchType.SelectedIndex);
				}
			});
		}

		[Fact]
		public void OpenLinkedInGoesHomeOrToSalesNavigator()
		{
			Ui.Run(() =>
			{
				using (var form = Ui.Start())
				using (var boxes = new Boxes())
				{
					Ui.SignIn(form, "member@example.com", "Member1");
					WebBrowser browser = Ui.Field<WebBrowser>(form, "mainBrowser");
					Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex = 0;
					Ui.Field<Button>(form, "btn_extract").PerformClick();
					Assert.True(Ui.WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete));
					Assert.Equal("/home", browser.Url.AbsolutePath);
					// Type 0 goes to the home page and shows no message.
					Assert.Empty(boxes.Texts);

					Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex = 1;
					Ui.Field<Button>(form, "btn_extract").PerformClick();
					Assert.True(Ui.WaitFor(() => boxes.Texts.Count == 1));
					// Type 1 with an ordinary member account is refused with this message.
					Assert.Equal("Seems that your LinkedIn Account is not sales navigator account.", boxes.Texts[0]);
				}
				using (var form = Ui.Start())
				{
					Ui.SignIn(form, "sales@example.com", "Navigator1");
					Ui.Field<ComboBox>(form, "cmb_content").SelectedIndex = 1;
					Ui.Field<Button>(form, "btn_extract").PerformClick();
					WebBrowser browser = Ui.Field<WebBrowser>(form, "mainBrowser");
					// A sales account, signed in on a fresh form, reaches the /sales/ path. The
					// wait covers both the page load and the address.
					Assert.True(Ui.WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete && browser.Url.AbsolutePath == "/sales/"));
				}
			});
		}
	}
}
