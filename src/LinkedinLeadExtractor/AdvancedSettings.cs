/*
 * A modal Windows Forms dialog that edits seven crawl and auto-save options kept as static state
 * in clsGlobalVariable. Each time the form becomes visible, it copies those seven values into its
 * check boxes and spin boxes, so reopening the same instance drops any edits that were not saved.
 * OK writes all seven back in one setConfigurations call and sets DialogResult, which closes the
 * dialog. Cancel closes it without writing anything. GetConfigurations reads the controls rather
 * than clsGlobalVariable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LinkedInProcessorLib;

namespace LinkedinLeadExtractor
{
	/// <summary>
	/// Modal dialog of the advanced settings. It shows what clsGlobalVariable stored, stores the
	/// new values on OK, and hands them back through GetConfigurations.
	/// </summary>
	public class AdvancedSettings : Form
	{
		private IContainer components = null;
		private CheckBox chkEmailAnyLoc;
		private CheckBox chkOutOfNetwork;
		private CheckBox chkDontRecrawl;
		private Label lblDelay;
		/// <summary>
		/// Accepts 0 to 600; the minimum is the NumericUpDown default of 0, and the value is cast
		/// to int wherever it is read.
		/// </summary>
		private NumericUpDown numDelay;
		private CheckBox chkAutoSaveData;
		private Label lblAutoSaveNumRecords;
		/// <summary>
		/// Accepts 1 to 10000 and starts at 10 until VisibleChanged loads the stored value.
		/// </summary>
		private NumericUpDown numAutoSaveNumRecords;
		private CheckBox chkSaveHistory;
		private Button btnOK;
		private Button btnCancel;

		public AdvancedSettings()
		{
			this.InitializeComponents();
		}

		/// <summary>
		/// Overwrites every ref argument with the current control state, so the incoming values are
		/// ignored. Because the controls are the source, a caller reading after Cancel still gets
		/// whatever the user edited in the dialog, not what clsGlobalVariable holds.
		/// </summary>
		public void GetConfigurations(ref bool emailAnyLoc, ref bool outOfNetwork, ref bool dontCrawlTwice, ref int delay, ref bool autoSaveData, ref int autoSaveNumRecords, ref bool saveHistory)
		{
			emailAnyLoc = this.chkEmailAnyLoc.Checked;
			outOfNetwork = this.chkOutOfNetwork.Checked;
			dontCrawlTwice = this.chkDontRecrawl.Checked;
			// The cast drops the decimal part; with DecimalPlaces left at zero the spin box only
			// holds whole numbers, so 15 stays 15.
			delay = (int)this.numDelay.Value;
			autoSaveData = this.chkAutoSaveData.Checked;
			autoSaveNumRecords = (int)this.numAutoSaveNumRecords.Value;
			saveHistory = this.chkSaveHistory.Checked;
		}

		/// <summary>
		/// VisibleChanged fires on both show and hide.
		/// </summary>
		private void AdvancedSettings_VisibleChanged(object sender, EventArgs e)
		{
			// Skipping the hide case keeps the stored values from being reloaded over the controls
			// as the dialog closes, which would otherwise change what GetConfigurations returns
			// afterwards.
			if (!this.Visible)
			{
				return;
			}
			this.chkEmailAnyLoc.Checked = clsGlobalVariable.EmailAnyLoc;
			this.chkOutOfNetwork.Checked = clsGlobalVariable.OutOfNetwork;
			this.chkDontRecrawl.Checked = clsGlobalVariable.DontCrawlTwice;
			// Setting Value outside Minimum..Maximum throws ArgumentOutOfRangeException. The
			// stored Delay must therefore lie in 0 to 600 here, and AutoSaveNumRecords in 1 to
			// 10000 two lines below.
			this.numDelay.Value = clsGlobalVariable.Delay;
			this.chkAutoSaveData.Checked = clsGlobalVariable.AutoSaveData;
			this.numAutoSaveNumRecords.Value = clsGlobalVariable.AutoSaveNumRecords;
			this.chkSaveHistory.Checked = clsGlobalVariable.SaveHistory;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The settings are stored before DialogResult is set, so they are already saved when
			// the modal ShowDialog call returns OK to its caller.
			clsGlobalVariable.setConfigurations(this.chkEmailAnyLoc.Checked, this.chkOutOfNetwork.Checked, this.chkDontRecrawl.Checked, (int)this.numDelay.Value, this.chkAutoSaveData.Checked, (int)this.numAutoSaveNumRecords.Value, this.chkSaveHistory.Checked);
			// btnOK has no DialogResult of its own, so this assignment is what closes the modal
			// form.
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the eleven controls, with tab order running 0 to 10 down a 350 by 262 client
		/// area. It also wires the OK click and the VisibleChanged handler that drive the dialog.
		/// </summary>
		private void InitializeComponents()
		{
			this.chkEmailAnyLoc = new CheckBox();
			this.chkOutOfNetwork = new CheckBox();
			this.chkDontRecrawl = new CheckBox();
			this.lblDelay = new Label();
			this.numDelay = new NumericUpDown();
			this.chkAutoSaveData = new CheckBox();
			this.lblAutoSaveNumRecords = new Label();
			this.numAutoSaveNumRecords = new NumericUpDown();
			this.chkSaveHistory = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			((ISupportInitialize)this.numDelay).BeginInit();
			((ISupportInitialize)this.numAutoSaveNumRecords).BeginInit();
			this.SuspendLayout();

			this.chkEmailAnyLoc.AutoSize = true;
			this.chkEmailAnyLoc.Location = new Point(16, 16);
			this.chkEmailAnyLoc.Name = "chkEmailAnyLoc";
			this.chkEmailAnyLoc.TabIndex = 0;
			this.chkEmailAnyLoc.Text = "Take the e-mail from anywhere on the profile page";
			this.chkEmailAnyLoc.UseVisualStyleBackColor = true;

			this.chkOutOfNetwork.AutoSize = true;
			this.chkOutOfNetwork.Location = new Point(16, 42);
			this.chkOutOfNetwork.Name = "chkOutOfNetwork";
			this.chkOutOfNetwork.TabIndex = 1;
			this.chkOutOfNetwork.Text = "Open every profile (off: only out-of-network profiles)";
			this.chkOutOfNetwork.UseVisualStyleBackColor = true;

			this.chkDontRecrawl.AutoSize = true;
			this.chkDontRecrawl.Location = new Point(16, 68);
			this.chkDontRecrawl.Name = "chkDontRecrawl";
			this.chkDontRecrawl.TabIndex = 2;
			this.chkDontRecrawl.Text = "Don't crawl a profile twice";
			this.chkDontRecrawl.UseVisualStyleBackColor = true;

			this.lblDelay.AutoSize = true;
			this.lblDelay.Location = new Point(16, 98);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.TabIndex = 3;
			this.lblDelay.Text = "Delay between profiles (seconds):";

			this.numDelay.Location = new Point(260, 96);
			this.numDelay.Maximum = 600;
			this.numDelay.Name = "numDelay";
			this.numDelay.Size = new Size(70, 20);
			this.numDelay.TabIndex = 4;

			this.chkAutoSaveData.AutoSize = true;
			this.chkAutoSaveData.Location = new Point(16, 126);
			this.chkAutoSaveData.Name = "chkAutoSaveData";
			this.chkAutoSaveData.TabIndex = 5;
			this.chkAutoSaveData.Text = "Auto-save the results to the temp folder";
			this.chkAutoSaveData.UseVisualStyleBackColor = true;

			this.lblAutoSaveNumRecords.AutoSize = true;
			this.lblAutoSaveNumRecords.Location = new Point(16, 156);
			this.lblAutoSaveNumRecords.Name = "lblAutoSaveNumRecords";
			this.lblAutoSaveNumRecords.TabIndex = 6;
			this.lblAutoSaveNumRecords.Text = "Auto-save every (records):";

			this.numAutoSaveNumRecords.Location = new Point(260, 154);
			this.numAutoSaveNumRecords.Maximum = 10000;
			this.numAutoSaveNumRecords.Minimum = 1;
			this.numAutoSaveNumRecords.Name = "numAutoSaveNumRecords";
			this.numAutoSaveNumRecords.Size = new Size(70, 20);
			this.numAutoSaveNumRecords.TabIndex = 7;
			this.numAutoSaveNumRecords.Value = 10;

			this.chkSaveHistory.AutoSize = true;
			this.chkSaveHistory.Location = new Point(16, 184);
			this.chkSaveHistory.Name = "chkSaveHistory";
			this.chkSaveHistory.TabIndex = 8;
			this.chkSaveHistory.Text = "Save the history of viewed profiles";
			this.chkSaveHistory.UseVisualStyleBackColor = true;

			this.btnOK.Location = new Point(150, 220);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(89, 30);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// OK is the only control with a Click handler; the handler, not the button's
			// DialogResult, ends the dialog.
			this.btnOK.Click += new EventHandler(this.btnOK_Click);

			// Cancel closes the modal dialog through its DialogResult alone, with no handler, so
			// nothing is written to clsGlobalVariable.
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(245, 220);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(89, 30);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;

			// Enter triggers btnOK_Click, just as a click on OK does.
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			// Esc acts like Cancel and closes the dialog without storing anything.
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(350, 262);
			this.Controls.Add(this.chkEmailAnyLoc);
			this.Controls.Add(this.chkOutOfNetwork);
			this.Controls.Add(this.chkDontRecrawl);
			this.Controls.Add(this.lblDelay);
			this.Controls.Add(this.numDelay);
			this.Controls.Add(this.chkAutoSaveData);
			this.Controls.Add(this.lblAutoSaveNumRecords);
			this.Controls.Add(this.numAutoSaveNumRecords);
			this.Controls.Add(this.chkSaveHistory);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Advanced Settings";
			// Attached to VisibleChanged rather than Load so the stored values are reloaded every
			// time the same instance is shown, not only the first time.
			this.VisibleChanged += new EventHandler(this.AdvancedSettings_VisibleChanged);
			((ISupportInitialize)this.numDelay).EndInit();
			((ISupportInitialize)this.numAutoSaveNumRecords).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
