/*
 * A modal dialog that collects row-removal settings: a free-text list of terms, the fields those
 * terms are matched against, and the fields whose emptiness should drop a row.
 * InitializeComponents builds two parallel sets of eight field checkboxes. It nests the term box
 * and the first set inside one group, and wires Apply to btnApply_Click. That handler copies every
 * checkbox state and the text into public fields and sets the OK result, so those fields are what
 * the dialog hands back once it closes. Cancel has no handler, so nothing is copied on that path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
    public class Filter : Form
    {
        /// <summary>
        /// Results for the first checkbox set, which picks the fields the terms in _filters apply
        /// to. They are written only in btnApply_Click, so on a fresh instance they stay false
        /// unless Apply is pressed.
        /// </summary>
        public bool _chkAddress;
        public bool _chkTwitter;
        public bool _chkfName;
        public bool _chklName;
        public bool _chkPhone;
        public bool _chkMessenger;
        public bool _chkProfileLink;
        public bool _chkEmail;
        /// <summary>
        /// Results for the second checkbox set, one per field, choosing which empty fields cause a
        /// row to be removed. They follow the same write rule as the fields above.
        /// </summary>
        public bool _chkAddressRem;
        public bool _chkTwitterRem;
        public bool _chkfNameRem;
        public bool _chklNameRem;
        public bool _chkPhoneRem;
        public bool _chkMessengerRem;
        public bool _chkProfileLinkRem;
        public bool _chkEmailRem;
        private IContainer components = null;
        private Button btnApply;
        private Button btnCancel;
        private TextBox txtFilters;
        private GroupBox groupBox1;
        private CheckBox chkAddress;
        private CheckBox chkTwitter;
        private CheckBox chklName;
        private CheckBox chkPhone;
        private CheckBox chkMessenger;
        private CheckBox chkProfileLink;
        private CheckBox chkEmail;
        private GroupBox groupBox2;
        private CheckBox chkAddressRem;
        private CheckBox chkTwitterRem;
        private CheckBox chklNameRem;
        private CheckBox chkPhoneRem;
        private CheckBox chkMessengerRem;
        private CheckBox chkProfileLinkRem;
        private CheckBox chkEmailRem;
        /// <summary>
        /// Raw contents of txtFilters as typed, line breaks included. It stays null until Apply is
        /// pressed.
        /// </summary>
        public string _filters;
        private GroupBox groupBox3;
        private CheckBox chkfName;
        private CheckBox chkfNameRem;
        private Label label1;
        private Label label2;

        public Filter()
        {
            this.InitializeComponents();
        }

        /// <summary>
        /// Copies all sixteen checkbox states and the term text in one pass, so the public fields
        /// always reflect the same Apply click. Assigning DialogResult on a modal form ends
        /// ShowDialog with that value only after this handler returns, so the copying above
        /// finishes first.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            this._chkAddress = this.chkAddress.Checked;
            this._chkTwitter = this.chkTwitter.Checked;
            this._chkfName = this.chkfName.Checked;
            this._chklName = this.chklName.Checked;
            this._chkPhone = this.chkPhone.Checked;
            this._chkMessenger = this.chkMessenger.Checked;
            this._chkProfileLink = this.chkProfileLink.Checked;
            this._chkEmail = this.chkEmail.Checked;
            this._chkAddressRem = this.chkAddressRem.Checked;
            this._chkTwitterRem = this.chkTwitterRem.Checked;
            this._chkfNameRem = this.chkfNameRem.Checked;
            this._chklNameRem = this.chklNameRem.Checked;
            this._chkPhoneRem = this.chkPhoneRem.Checked;
            this._chkMessengerRem = this.chkMessengerRem.Checked;
            this._chkProfileLinkRem = this.chkProfileLinkRem.Checked;
            this._chkEmailRem = this.chkEmailRem.Checked;
            this._filters = this.txtFilters.Text;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// When disposing is true (an explicit Dispose rather than a finalizer pass), the component
        /// container is released before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every control is created first. Layout is then suspended on the form and its three
        /// groups, so the many property assignments below do not each trigger a relayout. The
        /// ResumeLayout(false) and PerformLayout pairs at the end lay everything out once.
        /// </summary>
        private void InitializeComponents()
        {
            // Supplies the form icon, read near the end of this method from the resources compiled
            // for Filter.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Filter));
            this.btnApply = new Button();
            this.btnCancel = new Button();
            this.groupBox1 = new GroupBox();
            this.chkfName = new CheckBox();
            this.chkAddress = new CheckBox();
            this.chkTwitter = new CheckBox();
            this.chklName = new CheckBox();
            this.chkPhone = new CheckBox();
            this.chkMessenger = new CheckBox();
            this.chkProfileLink = new CheckBox();
            this.chkEmail = new CheckBox();
            this.txtFilters = new TextBox();
            this.groupBox2 = new GroupBox();
            this.chkfNameRem = new CheckBox();
            this.chkAddressRem = new CheckBox();
            this.chkTwitterRem = new CheckBox();
            this.chklNameRem = new CheckBox();
            this.chkPhoneRem = new CheckBox();
            this.chkMessengerRem = new CheckBox();
            this.chkProfileLinkRem = new CheckBox();
            this.chkEmailRem = new CheckBox();
            this.groupBox3 = new GroupBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();

            // Because of this property, clicking Apply sets the form's result to OK as well as
            // running btnApply_Click.
            this.btnApply.DialogResult = DialogResult.OK;
            this.btnApply.Location = new Point(233, 376);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(89, 36);
            // TabIndex orders siblings within one parent. Apply (5) and Cancel (6) are siblings of
            // groupBox2 (18) and groupBox3 (19), so the buttons come first in the form's tab
            // order.
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);

            // Cancel ends a modal dialog with Cancel and has no Click handler, so the public
            // fields keep whatever they held before.
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(328, 376);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(89, 36);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            // groupBox1 is itself added to groupBox3, so its Location (7, 141) is measured inside
            // groupBox3, not the form.
            this.groupBox1.Controls.Add(this.chkfName);
            this.groupBox1.Controls.Add(this.chkAddress);
            this.groupBox1.Controls.Add(this.chkTwitter);
            this.groupBox1.Controls.Add(this.chklName);
            this.groupBox1.Controls.Add(this.chkPhone);
            this.groupBox1.Controls.Add(this.chkMessenger);
            this.groupBox1.Controls.Add(this.chkProfileLink);
            this.groupBox1.Controls.Add(this.chkEmail);
            // Maroon colours only the caption. Each checkbox sets Black explicitly, because a
            // child's ForeColor otherwise follows its parent's.
            this.groupBox1.ForeColor = Color.Maroon;
            this.groupBox1.Location = new Point(7, 141);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(406, 74);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Apply filter to fields";

            // The checkboxes sit on a four-by-two grid: columns at x 22, 132, 218 and 301, and
            // rows at y 19 and roughly 50.
            this.chkfName.AutoSize = true;
            this.chkfName.ForeColor = Color.Black;
            this.chkfName.ImageAlign = ContentAlignment.MiddleLeft;
            this.chkfName.Location = new Point(22, 19);
            this.chkfName.Name = "chkfName";
            this.chkfName.Size = new Size(76, 17);
            // Within groupBox1 the TabIndex values 18, 17, 15, 9, 10, 14, 11 and 12 make Tab visit
            // Last Name, Phone, Profile Link, Email, Messenger, Twitter, Address, then First Name.
            this.chkfName.TabIndex = 18;
            this.chkfName.Text = "First Name";
            this.chkfName.UseVisualStyleBackColor = true;

            this.chkAddress.AutoSize = true;
            this.chkAddress.ForeColor = Color.Black;
            this.chkAddress.Location = new Point(132, 51);
            this.chkAddress.Name = "chkAddress";
            this.chkAddress.Size = new Size(64, 17);
            this.chkAddress.TabIndex = 17;
            this.chkAddress.Text = "Address";
            this.chkAddress.UseVisualStyleBackColor = true;

            this.chkTwitter.AutoSize = true;
            this.chkTwitter.ForeColor = Color.Black;
            this.chkTwitter.Location = new Point(218, 51);
            this.chkTwitter.Name = "chkTwitter";
            this.chkTwitter.Size = new Size(58, 17);
            this.chkTwitter.TabIndex = 15;
            this.chkTwitter.Text = "Twitter";
            this.chkTwitter.UseVisualStyleBackColor = true;

            this.chklName.AutoSize = true;
            this.chklName.ForeColor = Color.Black;
            this.chklName.ImageAlign = ContentAlignment.MiddleLeft;
            this.chklName.Location = new Point(132, 19);
            this.chklName.Name = "chklName";
            this.chklName.Size = new Size(77, 17);
            this.chklName.TabIndex = 9;
            this.chklName.Text = "Last Name";
            this.chklName.UseVisualStyleBackColor = true;

            this.chkPhone.AutoSize = true;
            this.chkPhone.ForeColor = Color.Black;
            this.chkPhone.Location = new Point(22, 48);
            this.chkPhone.Name = "chkPhone";
            this.chkPhone.Size = new Size(97, 17);
            this.chkPhone.TabIndex = 10;
            this.chkPhone.Text = "Phone Number";
            this.chkPhone.UseVisualStyleBackColor = true;

            this.chkMessenger.AutoSize = true;
            this.chkMessenger.ForeColor = Color.Black;
            this.chkMessenger.Location = new Point(301, 19);
            this.chkMessenger.Name = "chkMessenger";
            this.chkMessenger.Size = new Size(78, 17);
            this.chkMessenger.TabIndex = 14;
            this.chkMessenger.Text = "Messenger";
            this.chkMessenger.UseVisualStyleBackColor = true;

            this.chkProfileLink.AutoSize = true;
            this.chkProfileLink.ForeColor = Color.Black;
            this.chkProfileLink.Location = new Point(301, 51);
            this.chkProfileLink.Name = "chkProfileLink";
            this.chkProfileLink.Size = new Size(78, 17);
            this.chkProfileLink.TabIndex = 11;
            this.chkProfileLink.Text = "Profile Link";
            this.chkProfileLink.UseVisualStyleBackColor = true;

            this.chkEmail.AutoSize = true;
            this.chkEmail.ForeColor = Color.Black;
            this.chkEmail.Location = new Point(218, 19);
            this.chkEmail.Name = "chkEmail";
            this.chkEmail.Size = new Size(51, 17);
            this.chkEmail.TabIndex = 12;
            this.chkEmail.Text = "Email";
            this.chkEmail.UseVisualStyleBackColor = true;

            // The terms apply to whichever fields are ticked in groupBox1.
            this.txtFilters.BorderStyle = BorderStyle.FixedSingle;
            this.txtFilters.Location = new Point(8, 22);
            // Multiline lets the user enter one term per line, as groupBox3's caption asks; the
            // text reaches _filters unsplit.
            this.txtFilters.Multiline = true;
            this.txtFilters.Name = "txtFilters";
            // Starting at y 22 and 114 pixels high, the box ends at y 136, just above groupBox1 at
            // y 141 in the same parent.
            this.txtFilters.Size = new Size(401, 114);
            this.txtFilters.TabIndex = 0;

            // The second set of eight sits directly on the form, not inside groupBox3.
            this.groupBox2.Controls.Add(this.chkfNameRem);
            this.groupBox2.Controls.Add(this.chkAddressRem);
            this.groupBox2.Controls.Add(this.chkTwitterRem);
            this.groupBox2.Controls.Add(this.chklNameRem);
            this.groupBox2.Controls.Add(this.chkPhoneRem);
            this.groupBox2.Controls.Add(this.chkMessengerRem);
            this.groupBox2.Controls.Add(this.chkProfileLinkRem);
            this.groupBox2.Controls.Add(this.chkEmailRem);
            this.groupBox2.ForeColor = Color.Red;
            // Placed at y 246, below groupBox3, which spans y 3 to 224 on the form.
            this.groupBox2.Location = new Point(4, 246);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(418, 74);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Remove Rows with Empty Fields";

            // Each Rem checkbox shares its counterpart's column, caption and TabIndex (First Name
            // is 19 here against 18) but uses rows 19 and 44. Only its parent and the public field
            // it feeds differ.
            this.chkfNameRem.AutoSize = true;
            this.chkfNameRem.ForeColor = Color.Black;
            this.chkfNameRem.ImageAlign = ContentAlignment.MiddleLeft;
            this.chkfNameRem.Location = new Point(22, 19);
            this.chkfNameRem.Name = "chkfNameRem";
            this.chkfNameRem.Size = new Size(76, 17);
            this.chkfNameRem.TabIndex = 19;
            this.chkfNameRem.Text = "First Name";
            this.chkfNameRem.UseVisualStyleBackColor = true;

            this.chkAddressRem.AutoSize = true;
            this.chkAddressRem.ForeColor = Color.Black;
            this.chkAddressRem.Location = new Point(132, 44);
            this.chkAddressRem.Name = "chkAddressRem";
            this.chkAddressRem.Size = new Size(64, 17);
            this.chkAddressRem.TabIndex = 17;
            this.chkAddressRem.Text = "Address";
            this.chkAddressRem.UseVisualStyleBackColor = true;

            this.chkTwitterRem.AutoSize = true;
            this.chkTwitterRem.ForeColor = Color.Black;
            this.chkTwitterRem.Location = new Point(218, 44);
            this.chkTwitterRem.Name = "chkTwitterRem";
            this.chkTwitterRem.Size = new Size(58, 17);
            this.chkTwitterRem.TabIndex = 15;
            this.chkTwitterRem.Text = "Twitter";
            this.chkTwitterRem.UseVisualStyleBackColor = true;

            this.chklNameRem.AutoSize = true;
            this.chklNameRem.ForeColor = Color.Black;
            this.chklNameRem.ImageAlign = ContentAlignment.MiddleLeft;
            this.chklNameRem.Location = new Point(132, 19);
            this.chklNameRem.Name = "chklNameRem";
            this.chklNameRem.Size = new Size(77, 17);
            this.chklNameRem.TabIndex = 9;
            this.chklNameRem.Text = "Last Name";
            this.chklNameRem.UseVisualStyleBackColor = true;

            this.chkPhoneRem.AutoSize = true;
            this.chkPhoneRem.ForeColor = Color.Black;
            this.chkPhoneRem.Location = new Point(22, 44);
            this.chkPhoneRem.Name = "chkPhoneRem";
            this.chkPhoneRem.Size = new Size(97, 17);
            this.chkPhoneRem.TabIndex = 10;
            this.chkPhoneRem.Text = "Phone Number";
            this.chkPhoneRem.UseVisualStyleBackColor = true;

            this.chkMessengerRem.AutoSize = true;
            this.chkMessengerRem.ForeColor = Color.Black;
            this.chkMessengerRem.Location = new Point(301, 19);
            this.chkMessengerRem.Name = "chkMessengerRem";
            this.chkMessengerRem.Size = new Size(78, 17);
            this.chkMessengerRem.TabIndex = 14;
            this.chkMessengerRem.Text = "Messenger";
            this.chkMessengerRem.UseVisualStyleBackColor = true;

            this.chkProfileLinkRem.AutoSize = true;
            this.chkProfileLinkRem.ForeColor = Color.Black;
            this.chkProfileLinkRem.Location = new Point(301, 44);
            this.chkProfileLinkRem.Name = "chkProfileLinkRem";
            this.chkProfileLinkRem.Size = new Size(78, 17);
            this.chkProfileLinkRem.TabIndex = 11;
            this.chkProfileLinkRem.Text = "Profile Link";
            this.chkProfileLinkRem.UseVisualStyleBackColor = true;

            this.chkEmailRem.AutoSize = true;
            this.chkEmailRem.ForeColor = Color.Black;
            this.chkEmailRem.Location = new Point(218, 19);
            this.chkEmailRem.Name = "chkEmailRem";
            this.chkEmailRem.Size = new Size(51, 17);
            this.chkEmailRem.TabIndex = 12;
            this.chkEmailRem.Text = "Email";
            this.chkEmailRem.UseVisualStyleBackColor = true;

            // groupBox3 holds both the term box and groupBox1, so the terms and the fields they
            // apply to appear as one unit.
            this.groupBox3.Controls.Add(this.groupBox1);
            this.groupBox3.Controls.Add(this.txtFilters);
            this.groupBox3.ForeColor = Color.Blue;
            this.groupBox3.Location = new Point(4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(418, 221);
            this.groupBox3.TabIndex = 19;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Remove row containing (add each filter per line) :";

            this.label1.AutoSize = true;
            // label1 and label2 read as one warning line: label1 uses a larger 12.25-point font,
            // and label2 starts at x 94, right after label1's 87-pixel width starting at x 7.
            this.label1.Font = new Font("Microsoft Sans Serif", 12.25f, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(7, 335);
            this.label1.Name = "label1";
            this.label1.Size = new Size(87, 20);
            this.label1.TabIndex = 20;
            this.label1.Text = "Warning: -";

            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(94, 340);
            this.label2.Name = "label2";
            this.label2.Size = new Size(262, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Data removed once with filters will not be recoverable.";

            // These are the design-time font metrics of 6 by 13 pixels. With AutoScaleMode.Font,
            // sizes and positions are rescaled by the ratio of the running font's metrics to
            // these.
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(215, 239, 251);
            // A client height of 419 fits the buttons, whose bottom edge is at 376 + 36 = 412.
            this.ClientSize = new Size(427, 419);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            // Needs a $this.Icon entry in the Filter resources.
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            // Without maximize and minimize boxes, a size grip or a taskbar entry, the form
            // behaves as a fixed child dialog.
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Filter";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            // CenterParent centres the dialog over its owner when it is shown modally.
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Filter";
            // Each group resumes before the form, so nested layouts are final when the form
            // arranges its direct children.
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
