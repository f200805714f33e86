using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
	public partial class LinkedinLeadExtractor
	{
		private IContainer components = null;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem openTempFolderToolStripMenuItem;
		private ToolStripMenuItem deleteHistoryToolStripMenuItem;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem settingsToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripMenuItem companyToolStripMenuItem;
		private ToolStrip toolStrip1;
		private ToolStripButton activateToolStripButton;
		private SplitContainer splitContainer1;
		private SplitContainer tblLogin;
		private Label lShowHideLogin;
		private Label lblLogin;
		private Label lblPassword;
		private TextBox txt_login;
		private TextBox txt_password;
		private CheckBox cbLogin;
		private Button btn_login;
		private Button btn_logout;
		private WebBrowser mainBrowser;
		private WebBrowser resultsBrowser;
		private WebBrowser profileBrowser;
		private ComboBox cmb_content;
		private Label lblKeyword;
		private TextBox txt_keyword;
		private CheckBox chkExtractFromHistory;
		private Label lblFrom;
		private TextBox txt_from;
		private Label lblTo;
		private TextBox txt_to;
		private Button btn_search;
		private Button btn_extract;
		private Button btnStop;
		private Button btnSave;
		private Button btnClear;
		private Button bFilter;
		private Button btnLoadTempData;
		private Button bHelp;
		private Label lblPage;
		private Label lbl_contacts;
		private Label lbl_status;
		private Label lbl_time;
		private Label label4;
		private Label lCommercial;
		private DataGridView dgvResults;
		private Panel panel1;
		private Panel panel2;
		private Label lblDemo1;
		private Label lblDemo2;
		private Label lblCenter;
		private BackgroundWorker backgroundWorker1;

		private void InitializeComponent()
		{
			this.components = new Container();
			this.menuStrip1 = new MenuStrip();
			this.fileToolStripMenuItem = new ToolStripMenuItem();
			this.openTempFolderToolStripMenuItem = new ToolStripMenuItem();
			this.deleteHistoryToolStripMenuItem = new ToolStripMenuItem();
			this.exitToolStripMenuItem = new ToolStripMenuItem();
			this.settingsToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this.aboutToolStripMenuItem = new ToolStripMenuItem();
			this.companyToolStripMenuItem = new ToolStripMenuItem();
			this.toolStrip1 = new ToolStrip();
			this.activateToolStripButton = new ToolStripButton();
			this.splitContainer1 = new SplitContainer();
			this.tblLogin = new SplitContainer();
			this.lShowHideLogin = new Label();
			this.lblLogin = new Label();
			this.lblPassword = new Label();
			this.txt_login = new TextBox();
			this.txt_password = new TextBox();
			this.cbLogin = new CheckBox();
			this.btn_login = new Button();
			this.btn_logout = new Button();
			this.mainBrowser = new WebBrowser();
			this.resultsBrowser = new WebBrowser();
			this.profileBrowser = new WebBrowser();
			this.cmb_content = new ComboBox();
			this.lblKeyword = new Label();
			this.txt_keyword = new TextBox();
			this.chkExtractFromHistory = new CheckBox();
			this.lblFrom = new Label();
			this.txt_from = new TextBox();
			this.lblTo = new Label();
			this.txt_to = new TextBox();
			this.btn_search = new Button();
			this.btn_extract = new Button();
			this.btnStop = new Button();
			this.btnSave = new Button();
			this.btnClear = new Button();
			this.bFilter = new Button();
			this.btnLoadTempData = new Button();
			this.bHelp = new Button();
			this.lblPage = new Label();
			this.lbl_contacts = new Label();
			this.lbl_status = new Label();
			this.lbl_time = new Label();
			this.label4 = new Label();
			this.lCommercial = new Label();
			this.dgvResults = new DataGridView();
			this.panel1 = new Panel();
			this.panel2 = new Panel();
			this.lblDemo1 = new Label();
			this.lblDemo2 = new Label();
			this.lblCenter = new Label();
			this.backgroundWorker1 = new BackgroundWorker();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tblLogin.Panel1.SuspendLayout();
			this.tblLogin.Panel2.SuspendLayout();
			this.tblLogin.SuspendLayout();
			((ISupportInitialize)this.dgvResults).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();

			this.menuStrip1.BackColor = Color.FromArgb(0, 119, 181);
			this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.settingsToolStripMenuItem, this.helpToolStripMenuItem, this.aboutToolStripMenuItem, this.companyToolStripMenuItem });
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(1200, 24);
			this.menuStrip1.TabIndex = 0;

			this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.openTempFolderToolStripMenuItem, this.deleteHistoryToolStripMenuItem, this.exitToolStripMenuItem });
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Text = "File";

			this.openTempFolderToolStripMenuItem.Name = "openTempFolderToolStripMenuItem";
			this.openTempFolderToolStripMenuItem.Text = "Open Temp Folder";
			this.openTempFolderToolStripMenuItem.Click += new System.EventHandler(this.OpenTempFolder_Click);

			this.deleteHistoryToolStripMenuItem.Name = "deleteHistoryToolStripMenuItem";
			this.deleteHistoryToolStripMenuItem.Text = "Delete History";
			this.deleteHistoryToolStripMenuItem.Click += new System.EventHandler(this.DeleteHistoryToolStripMenuItem_Click);

			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
			this.exitToolStripMenuItem.MouseEnter += new System.EventHandler(this.ExitToolStripMenuItem_MouseEnter);
			this.exitToolStripMenuItem.MouseLeave += new System.EventHandler(this.ExitToolStripMenuItem_MouseLeave);

			this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
			this.settingsToolStripMenuItem.Text = "Settings";
			this.settingsToolStripMenuItem.Click += new System.EventHandler(this.SettingsToolStripMenuItem_Click);

			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Text = "Help";
			this.helpToolStripMenuItem.Click += new System.EventHandler(this.HelpToolStripMenuItem_Click);

			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
			this.aboutToolStripMenuItem.MouseEnter += new System.EventHandler(this.AboutToolStripMenuItem_MouseEnter);
			this.aboutToolStripMenuItem.MouseLeave += new System.EventHandler(this.AboutToolStripMenuItem_MouseLeave);

			this.companyToolStripMenuItem.Name = "companyToolStripMenuItem";
			this.companyToolStripMenuItem.Text = "Company";
			this.companyToolStripMenuItem.Click += new System.EventHandler(this.label4_Click);
			this.companyToolStripMenuItem.MouseEnter += new System.EventHandler(this.CompanyToolStripMenuItem_MouseEnter);
			this.companyToolStripMenuItem.MouseLeave += new System.EventHandler(this.CompanyToolStripMenuItem_MouseLeave);

			this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.activateToolStripButton });
			this.toolStrip1.Location = new Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new Size(1200, 25);
			this.toolStrip1.TabIndex = 1;

			this.activateToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.activateToolStripButton.Name = "activateToolStripButton";
			this.activateToolStripButton.Text = "Activate";
			this.activateToolStripButton.Click += new System.EventHandler(this.activateToolStripButton_Click);

			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;
			this.splitContainer1.Location = new Point(0, 49);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.mainBrowser);
			this.splitContainer1.Panel1.Controls.Add(this.resultsBrowser);
			this.splitContainer1.Panel1.Controls.Add(this.profileBrowser);
			this.splitContainer1.Panel1.Controls.Add(this.tblLogin);
			this.splitContainer1.Panel2.Controls.Add(this.cmb_content);
			this.splitContainer1.Panel2.Controls.Add(this.lblKeyword);
			this.splitContainer1.Panel2.Controls.Add(this.txt_keyword);
			this.splitContainer1.Panel2.Controls.Add(this.chkExtractFromHistory);
			this.splitContainer1.Panel2.Controls.Add(this.lblFrom);
			this.splitContainer1.Panel2.Controls.Add(this.txt_from);
			this.splitContainer1.Panel2.Controls.Add(this.lblTo);
			this.splitContainer1.Panel2.Controls.Add(this.txt_to);
			this.splitContainer1.Panel2.Controls.Add(this.btn_search);
			this.splitContainer1.Panel2.Controls.Add(this.btn_extract);
			this.splitContainer1.Panel2.Controls.Add(this.btnStop);
			this.splitContainer1.Panel2.Controls.Add(this.btnSave);
			this.splitContainer1.Panel2.Controls.Add(this.btnClear);
			this.splitContainer1.Panel2.Controls.Add(this.bFilter);
			this.splitContainer1.Panel2.Controls.Add(this.btnLoadTempData);
			this.splitContainer1.Panel2.Controls.Add(this.bHelp);
			this.splitContainer1.Panel2.Controls.Add(this.lblPage);
			this.splitContainer1.Panel2.Controls.Add(this.lbl_contacts);
			this.splitContainer1.Panel2.Controls.Add(this.lbl_status);
			this.splitContainer1.Panel2.Controls.Add(this.lbl_time);
			this.splitContainer1.Panel2.Controls.Add(this.label4);
			this.splitContainer1.Panel2.Controls.Add(this.lCommercial);
			this.splitContainer1.Size = new Size(1200, 451);
			this.splitContainer1.SplitterDistance = 860;
			this.splitContainer1.TabIndex = 2;

			this.tblLogin.Dock = DockStyle.Top;
			this.tblLogin.FixedPanel = FixedPanel.Panel1;
			this.tblLogin.Location = new Point(0, 0);
			this.tblLogin.Name = "tblLogin";
			this.tblLogin.Orientation = Orientation.Horizontal;
			this.tblLogin.Panel1.Controls.Add(this.lShowHideLogin);
			this.tblLogin.Panel2.Controls.Add(this.lblLogin);
			this.tblLogin.Panel2.Controls.Add(this.txt_login);
			this.tblLogin.Panel2.Controls.Add(this.lblPassword);
			this.tblLogin.Panel2.Controls.Add(this.txt_password);
			this.tblLogin.Panel2.Controls.Add(this.cbLogin);
			this.tblLogin.Panel2.Controls.Add(this.btn_login);
			this.tblLogin.Panel2.Controls.Add(this.btn_logout);
			this.tblLogin.Size = new Size(860, 90);
			this.tblLogin.SplitterDistance = 22;
			this.tblLogin.TabIndex = 0;

			this.lShowHideLogin.AutoSize = true;
			this.lShowHideLogin.Cursor = Cursors.Hand;
			this.lShowHideLogin.ForeColor = Color.Blue;
			this.lShowHideLogin.Location = new Point(6, 4);
			this.lShowHideLogin.Name = "lShowHideLogin";
			this.lShowHideLogin.Size = new Size(29, 13);
			this.lShowHideLogin.TabIndex = 0;
			this.lShowHideLogin.Text = "Hide";
			this.lShowHideLogin.Click += new System.EventHandler(this.lShowHideLogin_Click);

			this.lblLogin.AutoSize = true;
			this.lblLogin.Location = new Point(6, 12);
			this.lblLogin.Name = "lblLogin";
			this.lblLogin.Size = new Size(80, 13);
			this.lblLogin.TabIndex = 0;
			this.lblLogin.Text = "LinkedIn Email:";

			this.txt_login.Location = new Point(100, 9);
			this.txt_login.Name = "txt_login";
			this.txt_login.Size = new Size(200, 20);
			this.txt_login.TabIndex = 1;

			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new Point(320, 12);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new Size(56, 13);
			this.lblPassword.TabIndex = 2;
			this.lblPassword.Text = "Password:";

			this.txt_password.Location = new Point(390, 9);
			this.txt_password.Name = "txt_password";
			this.txt_password.PasswordChar = '*';
			this.txt_password.Size = new Size(160, 20);
			this.txt_password.TabIndex = 3;

			this.cbLogin.AutoSize = true;
			this.cbLogin.Location = new Point(100, 38);
			this.cbLogin.Name = "cbLogin";
			this.cbLogin.Size = new Size(130, 17);
			this.cbLogin.TabIndex = 4;
			this.cbLogin.Text = "Remember Login";
			this.cbLogin.UseVisualStyleBackColor = true;

			this.btn_login.Location = new Point(570, 7);
			this.btn_login.Name = "btn_login";
			this.btn_login.Size = new Size(90, 25);
			this.btn_login.TabIndex = 5;
			this.btn_login.Text = "Login";
			this.btn_login.UseVisualStyleBackColor = true;
			this.btn_login.Click += new System.EventHandler(this.btnLogin_Click);

			this.btn_logout.Enabled = false;
			this.btn_logout.Location = new Point(670, 7);
			this.btn_logout.Name = "btn_logout";
			this.btn_logout.Size = new Size(90, 25);
			this.btn_logout.TabIndex = 6;
			this.btn_logout.Text = "Logout";
			this.btn_logout.UseVisualStyleBackColor = true;
			this.btn_logout.Click += new System.EventHandler(this.btnLogout_Click);

			this.mainBrowser.Dock = DockStyle.Fill;
			this.mainBrowser.Name = "mainBrowser";
			this.mainBrowser.ScriptErrorsSuppressed = true;
			this.mainBrowser.TabIndex = 1;

			this.resultsBrowser.Dock = DockStyle.Fill;
			this.resultsBrowser.Name = "resultsBrowser";
			this.resultsBrowser.ScriptErrorsSuppressed = true;
			this.resultsBrowser.TabIndex = 2;
			this.resultsBrowser.Visible = false;

			this.profileBrowser.Dock = DockStyle.Fill;
			this.profileBrowser.Name = "profileBrowser";
			this.profileBrowser.ScriptErrorsSuppressed = true;
			this.profileBrowser.TabIndex = 3;
			this.profileBrowser.Visible = false;

			this.cmb_content.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmb_content.Items.AddRange(new object[] { new ComboboxItem { Text = "LinkedIn", Value = 0 }, new ComboboxItem { Text = "Sales Navigator", Value = 1 } });
			this.cmb_content.Location = new Point(12, 12);
			this.cmb_content.Name = "cmb_content";
			this.cmb_content.Size = new Size(300, 21);
			this.cmb_content.TabIndex = 0;

			this.lblKeyword.AutoSize = true;
			this.lblKeyword.Location = new Point(12, 44);
			this.lblKeyword.Name = "lblKeyword";
			this.lblKeyword.Size = new Size(51, 13);
			this.lblKeyword.TabIndex = 1;
			this.lblKeyword.Text = "Keyword:";

			this.txt_keyword.Location = new Point(80, 41);
			this.txt_keyword.Name = "txt_keyword";
			this.txt_keyword.Size = new Size(232, 20);
			this.txt_keyword.TabIndex = 2;

			this.chkExtractFromHistory.AutoSize = true;
			this.chkExtractFromHistory.Location = new Point(12, 70);
			this.chkExtractFromHistory.Name = "chkExtractFromHistory";
			this.chkExtractFromHistory.Size = new Size(130, 17);
			this.chkExtractFromHistory.TabIndex = 3;
			this.chkExtractFromHistory.Text = "Extract from history";
			this.chkExtractFromHistory.UseVisualStyleBackColor = true;
			this.chkExtractFromHistory.CheckedChanged += new System.EventHandler(this.EnableExtract);

			this.lblFrom.AutoSize = true;
			this.lblFrom.Location = new Point(12, 100);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new Size(59, 13);
			this.lblFrom.TabIndex = 4;
			this.lblFrom.Text = "From page:";

			this.txt_from.Location = new Point(80, 97);
			this.txt_from.Name = "txt_from";
			this.txt_from.Size = new Size(60, 20);
			this.txt_from.TabIndex = 5;
			this.txt_from.KeyPress += new KeyPressEventHandler(this.txtPage_KeyPress);

			this.lblTo.AutoSize = true;
			this.lblTo.Location = new Point(160, 100);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new Size(23, 13);
			this.lblTo.TabIndex = 6;
			this.lblTo.Text = "To:";

			this.txt_to.Location = new Point(190, 97);
			this.txt_to.Name = "txt_to";
			this.txt_to.Size = new Size(60, 20);
			this.txt_to.TabIndex = 7;
			this.txt_to.KeyPress += new KeyPressEventHandler(this.txtPage_KeyPress);

			this.btn_search.Location = new Point(12, 130);
			this.btn_search.Name = "btn_search";
			this.btn_search.Size = new Size(145, 30);
			this.btn_search.TabIndex = 8;
			this.btn_search.Text = "Search";
			this.btn_search.UseVisualStyleBackColor = true;
			this.btn_search.Click += new System.EventHandler(this.Search_Click);

			this.btn_extract.Location = new Point(167, 130);
			this.btn_extract.Name = "btn_extract";
			this.btn_extract.Size = new Size(145, 30);
			this.btn_extract.TabIndex = 9;
			this.btn_extract.Text = "Open LinkedIn";
			this.btn_extract.UseVisualStyleBackColor = true;
			this.btn_extract.Click += new System.EventHandler(this.btnExtract_Click);

			this.btnStop.Location = new Point(12, 166);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new Size(145, 30);
			this.btnStop.TabIndex = 10;
			this.btnStop.Text = "Stop";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);

			this.btnSave.Location = new Point(167, 166);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(145, 30);
			this.btnSave.TabIndex = 11;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);

			this.btnClear.Location = new Point(12, 202);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new Size(145, 30);
			this.btnClear.TabIndex = 12;
			this.btnClear.Text = "Clear";
			this.btnClear.UseVisualStyleBackColor = true;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);

			this.bFilter.Location = new Point(167, 202);
			this.bFilter.Name = "bFilter";
			this.bFilter.Size = new Size(145, 30);
			this.bFilter.TabIndex = 13;
			this.bFilter.Text = "Filter";
			this.bFilter.UseVisualStyleBackColor = true;
			this.bFilter.Click += new System.EventHandler(this.bFilter_Click);

			this.btnLoadTempData.Location = new Point(12, 238);
			this.btnLoadTempData.Name = "btnLoadTempData";
			this.btnLoadTempData.Size = new Size(145, 30);
			this.btnLoadTempData.TabIndex = 14;
			this.btnLoadTempData.Text = "Load temp data";
			this.btnLoadTempData.UseVisualStyleBackColor = true;
			this.btnLoadTempData.Click += new System.EventHandler(this.btnLoadTempData_Click);

			this.bHelp.Location = new Point(167, 238);
			this.bHelp.Name = "bHelp";
			this.bHelp.Size = new Size(145, 30);
			this.bHelp.TabIndex = 15;
			this.bHelp.Text = "Help";
			this.bHelp.UseVisualStyleBackColor = true;
			this.bHelp.Click += new System.EventHandler(this.bHelp_Click);

			this.lblPage.AutoSize = true;
			this.lblPage.Location = new Point(12, 280);
			this.lblPage.Name = "lblPage";
			this.lblPage.Size = new Size(0, 13);
			this.lblPage.TabIndex = 16;

			this.lbl_contacts.AutoSize = true;
			this.lbl_contacts.Location = new Point(12, 300);
			this.lbl_contacts.Name = "lbl_contacts";
			this.lbl_contacts.Size = new Size(95, 13);
			this.lbl_contacts.TabIndex = 17;
			this.lbl_contacts.Text = "Contacts Found: 0";

			this.lbl_status.AutoSize = true;
			this.lbl_status.Location = new Point(12, 320);
			this.lbl_status.Name = "lbl_status";
			this.lbl_status.Size = new Size(0, 13);
			this.lbl_status.TabIndex = 18;

			this.lbl_time.AutoSize = true;
			this.lbl_time.Location = new Point(12, 340);
			this.lbl_time.Name = "lbl_time";
			this.lbl_time.Size = new Size(0, 13);
			this.lbl_time.TabIndex = 19;

			this.label4.AutoSize = true;
			this.label4.Cursor = Cursors.Hand;
			this.label4.ForeColor = Color.Blue;
			this.label4.Location = new Point(12, 370);
			this.label4.Name = "label4";
			this.label4.Size = new Size(110, 13);
			this.label4.TabIndex = 20;
			this.label4.Text = "www.softvendor.example";
			this.label4.Click += new System.EventHandler(this.label4_Click);

			this.lCommercial.AutoSize = true;
			this.lCommercial.Cursor = Cursors.Hand;
			this.lCommercial.ForeColor = Color.Blue;
			this.lCommercial.Location = new Point(12, 390);
			this.lCommercial.Name = "lCommercial";
			this.lCommercial.Size = new Size(200, 13);
			this.lCommercial.TabIndex = 21;
			this.lCommercial.Text = "LinkedIn commercial use limit on search";
			this.lCommercial.Click += new System.EventHandler(this.lCommercial_Click);

			this.dgvResults.AllowUserToAddRows = true;
			this.dgvResults.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			this.dgvResults.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f);
			this.dgvResults.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			string[] headers = { "Profile Link", "First Name", "Last Name", "Email", "Phone", "Twitter", "Messenger", "Title", "Company", "Websites", "Industry", "Address", "Location", "Connections", "Skills", "Keyword", "ID" };
			foreach (string header in headers)
			{
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.HeaderText = header;
				column.Name = "col" + header.Replace(" ", "");
				this.dgvResults.Columns.Add(column);
			}
			this.dgvResults.Columns[16].Visible = false;
			this.dgvResults.Dock = DockStyle.Bottom;
			this.dgvResults.Location = new Point(0, 500);
			this.dgvResults.Name = "dgvResults";
			this.dgvResults.Size = new Size(1200, 300);
			this.dgvResults.TabIndex = 3;
			this.dgvResults.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvResults_CellDoubleClick);
			this.dgvResults.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
			this.dgvResults.RowsAdded += new DataGridViewRowsAddedEventHandler(this.resetLCounter);
			this.dgvResults.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.resetLCounter);

			this.panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.panel1.BackColor = Color.LightYellow;
			this.panel1.Controls.Add(this.lblDemo1);
			this.panel1.Location = new Point(60, 600);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(520, 40);
			this.panel1.TabIndex = 4;

			this.lblDemo1.Dock = DockStyle.Fill;
			this.lblDemo1.Name = "lblDemo1";
			this.lblDemo1.Text = "Demo version: copying and saving the results needs an activated copy.";
			this.lblDemo1.TextAlign = ContentAlignment.MiddleCenter;

			this.panel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.panel2.BackColor = Color.LightYellow;
			this.panel2.Controls.Add(this.lblDemo2);
			this.panel2.Location = new Point(60, 650);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(520, 40);
			this.panel2.TabIndex = 5;

			this.lblDemo2.Dock = DockStyle.Fill;
			this.lblDemo2.Name = "lblDemo2";
			this.lblDemo2.Text = "The demo extracts up to 100 contacts in a search. Click Activate to enter your key.";
			this.lblDemo2.TextAlign = ContentAlignment.MiddleCenter;

			this.lblCenter.AutoSize = true;
			this.lblCenter.Name = "lblCenter";
			this.lblCenter.Size = new Size(0, 13);
			this.lblCenter.TabIndex = 6;

			this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.BgwCheckOnline_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BgCheckOK_RunWorkerCompleted);

			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1200, 800);
			this.Controls.Add(this.lblCenter);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.dgvResults);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "LinkedinLeadExtractor";
			this.Text = "Linkedin Lead Extractor";
			this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.Resize += new System.EventHandler(this.Form_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.tblLogin.Panel1.ResumeLayout(false);
			this.tblLogin.Panel1.PerformLayout();
			this.tblLogin.Panel2.ResumeLayout(false);
			this.tblLogin.Panel2.PerformLayout();
			this.tblLogin.ResumeLayout(false);
			((ISupportInitialize)this.dgvResults).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
