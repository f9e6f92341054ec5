/*
 * Runs an options dialog for one enable flag, a "remember" flag, main and alert text and back
 * colors, and a mode index chosen from ten entries. The public static fields are filled through
 * CommandBarHelper's read calls when the type initializes, and the constructor copies them into
 * the controls. Colour buttons open a ColorDialog seeded from a swatch label, then update that
 * swatch and a preview label. On OK, the preview labels become the source of the new static
 * values, which are written back through CommandBarHelper's save calls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using App.Localization;

namespace Act.DataTransfer
{
	/// <summary>
	/// Summary description for OptionsForm.
	/// </summary>
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox enableCheckBox;
		private System.Windows.Forms.CheckBox rememberCheckBox;
		private System.Windows.Forms.Label mainBackColorLabel;
		private System.Windows.Forms.Label mainTextColorLabel;
		private System.Windows.Forms.Label mainBackCaptionLabel;
		private System.Windows.Forms.Label mainTextCaptionLabel;
		private System.Windows.Forms.Button mainTextColorButton;
		private System.Windows.Forms.Button mainBackColorButton;
		private System.Windows.Forms.Label mainPreviewLabel;
		private System.Windows.Forms.GroupBox mainGroupBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label alertPreviewLabel;
		private System.Windows.Forms.Button alertBackColorButton;
		private System.Windows.Forms.Button alertTextColorButton;
		private System.Windows.Forms.Label alertBackColorLabel;
		private System.Windows.Forms.Label alertTextColorLabel;
		private System.Windows.Forms.Label alertBackCaptionLabel;
		private System.Windows.Forms.Label alertTextCaptionLabel;
		private System.Windows.Forms.GroupBox alertGroupBox;
		/// <summary>
		/// Holds ten entries; the stored mode is simply its SelectedIndex.
		/// </summary>
		private System.Windows.Forms.ComboBox modeComboBox;
		private System.Windows.Forms.GroupBox modeGroupBox;

		public static bool LoadRememberChoice()
		{
			// The flag is read with true passed as the third argument, as the default.
			return CommandBarHelper.ReadRegistryFlag(StringDecoder.DecodeString("", 318876666), StringDecoder.DecodeString("", 673437250), true);
		}

		public static System.Drawing.Color LoadMainTextColor()
		{
			// Colours are kept as ARGB ints; FromArgb(int) undoes ToArgb. The default
			// FromArgb(255, 0, 0) has alpha 255, so it is stored as 0xFFFF0000, which is -65536.
			return System.Drawing.Color.FromArgb(CommandBarHelper.ReadRegistryInt(StringDecoder.DecodeString("", 1755869531), StringDecoder.DecodeString("", 1198613594), System.Drawing.Color.FromArgb(255, 0, 0).ToArgb()));
		}

		public static System.Drawing.Color LoadMainBackColor()
		{
			// The default (255, 255, 128) becomes 0xFFFFFF80 as an int.
			return System.Drawing.Color.FromArgb(CommandBarHelper.ReadRegistryInt(StringDecoder.DecodeString("", 1485096786), StringDecoder.DecodeString("", 810033565), System.Drawing.Color.FromArgb(255, 255, 128).ToArgb()));
		}

		public static System.Drawing.Color LoadAlertTextColor()
		{
			return System.Drawing.Color.FromArgb(CommandBarHelper.ReadRegistryInt(StringDecoder.DecodeString("", 1072101332), StringDecoder.DecodeString("", 1625868830), System.Drawing.Color.FromArgb(255, 0, 0).ToArgb()));
		}

		public static System.Drawing.Color LoadAlertBackColor()
		{
			// The default (200, 255, 200) becomes 0xFFC8FFC8 as an int.
			return System.Drawing.Color.FromArgb(CommandBarHelper.ReadRegistryInt(StringDecoder.DecodeString("", 1823302354), StringDecoder.DecodeString("", 468801376), System.Drawing.Color.FromArgb(200, 255, 200).ToArgb()));
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The colours and remember flag come from the static fields, already loaded at type
		/// initialization. The enable flag and mode index are read fresh each time.
		/// </summary>
		public OptionsForm()
		{
			InitializeComponent();
			enableCheckBox.Checked = CommandBarHelper.ReadDatabaseFlag(StringDecoder.DecodeString("g", 633217758), false);
			int modeIndex = CommandBarHelper.ReadRegistryInt(StringDecoder.DecodeString("t", 850263176), StringDecoder.DecodeString("", 619502838), 0);
			// Clamps to the ten combo entries, 0 to 9, so a stored 12 or -1 shows entry 0. The
			// setter below raises SelectedIndexChanged, so in evaluation a nonzero index already
			// triggers the message and reset here.
			if (modeIndex < 0 || modeIndex > 9)
				modeIndex = 0;
			modeComboBox.SelectedIndex = modeIndex;
			rememberCheckBox.Checked = RememberChoice;
			// The colour groups are editable only while remembering is on;
			// rememberCheckBox_CheckedChanged keeps this in step.
			mainGroupBox.Enabled = RememberChoice;
			alertGroupBox.Enabled = RememberChoice;
			// Each swatch label shows its colour as BackColor; text colours go to the preview's
			// ForeColor, back colours to its BackColor.
			mainTextColorLabel.BackColor = MainTextColor;
			mainPreviewLabel.ForeColor = MainTextColor;
			mainBackColorLabel.BackColor = MainBackColor;
			mainPreviewLabel.BackColor = MainBackColor;
			alertTextColorLabel.BackColor = AlertTextColor;
			alertPreviewLabel.ForeColor = AlertTextColor;
			alertBackColorLabel.BackColor = AlertBackColor;
			alertPreviewLabel.BackColor = AlertBackColor;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer-held components only on explicit disposal, then lets the base form
			// release the rest.
			if( disposing ) if ( components != null ) components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OptionsForm));
			this.enableCheckBox = new System.Windows.Forms.CheckBox();
			this.rememberCheckBox = new System.Windows.Forms.CheckBox();
			this.mainGroupBox = new System.Windows.Forms.GroupBox();
			this.mainPreviewLabel = new System.Windows.Forms.Label();
			this.mainBackColorButton = new System.Windows.Forms.Button();
			this.mainTextColorButton = new System.Windows.Forms.Button();
			this.mainBackColorLabel = new System.Windows.Forms.Label();
			this.mainTextColorLabel = new System.Windows.Forms.Label();
			this.mainBackCaptionLabel = new System.Windows.Forms.Label();
			this.mainTextCaptionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.alertGroupBox = new System.Windows.Forms.GroupBox();
			this.alertPreviewLabel = new System.Windows.Forms.Label();
			this.alertBackColorButton = new System.Windows.Forms.Button();
			this.alertTextColorButton = new System.Windows.Forms.Button();
			this.alertBackColorLabel = new System.Windows.Forms.Label();
			this.alertTextColorLabel = new System.Windows.Forms.Label();
			this.alertBackCaptionLabel = new System.Windows.Forms.Label();
			this.alertTextCaptionLabel = new System.Windows.Forms.Label();
			this.modeComboBox = new System.Windows.Forms.ComboBox();
			this.modeGroupBox = new System.Windows.Forms.GroupBox();
			this.mainGroupBox.SuspendLayout();
			this.alertGroupBox.SuspendLayout();
			this.modeGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// enableCheckBox
			// 
			this.enableCheckBox.Location = new System.Drawing.Point(13, 8);
			this.enableCheckBox.Name = StringDecoder.DecodeString("h", 389826358);
			this.enableCheckBox.Size = new System.Drawing.Size(416, 24);
			this.enableCheckBox.TabIndex = 0;
			this.enableCheckBox.Text = StringDecoder.DecodeString("i", 1017442842);
			this.enableCheckBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// rememberCheckBox
			// 
			this.rememberCheckBox.Location = new System.Drawing.Point(13, 40);
			this.rememberCheckBox.Name = StringDecoder.DecodeString("j", 1989291060);
			this.rememberCheckBox.Size = new System.Drawing.Size(416, 24);
			this.rememberCheckBox.TabIndex = 1;
			this.rememberCheckBox.Text = StringDecoder.DecodeString("k", 1470880147);
			this.rememberCheckBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.rememberCheckBox.CheckedChanged += new System.EventHandler(this.rememberCheckBox_CheckedChanged);
			// 
			// mainGroupBox
			// 
			this.mainGroupBox.Controls.Add(this.mainPreviewLabel);
			this.mainGroupBox.Controls.Add(this.mainBackColorButton);
			this.mainGroupBox.Controls.Add(this.mainTextColorButton);
			this.mainGroupBox.Controls.Add(this.mainBackColorLabel);
			this.mainGroupBox.Controls.Add(this.mainTextColorLabel);
			this.mainGroupBox.Controls.Add(this.mainBackCaptionLabel);
			this.mainGroupBox.Controls.Add(this.mainTextCaptionLabel);
			this.mainGroupBox.Location = new System.Drawing.Point(13, 72);
			this.mainGroupBox.Name = StringDecoder.DecodeString("l", 1232154473);
			this.mainGroupBox.Size = new System.Drawing.Size(416, 144);
			this.mainGroupBox.TabIndex = 2;
			this.mainGroupBox.TabStop = false;
			this.mainGroupBox.Text = StringDecoder.DecodeString("m", 830674472);
			// 
			// mainPreviewLabel
			// 
			this.mainPreviewLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mainPreviewLabel.Location = new System.Drawing.Point(13, 112);
			this.mainPreviewLabel.Name = StringDecoder.DecodeString("n", 1458886392);
			this.mainPreviewLabel.Size = new System.Drawing.Size(387, 24);
			this.mainPreviewLabel.TabIndex = 6;
			this.mainPreviewLabel.Text = StringDecoder.DecodeString("o", 478091941);
			this.mainPreviewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mainBackColorButton
			// 
			this.mainBackColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mainBackColorButton.Location = new System.Drawing.Point(229, 64);
			this.mainBackColorButton.Name = StringDecoder.DecodeString("p", 1356598951);
			this.mainBackColorButton.Size = new System.Drawing.Size(64, 32);
			this.mainBackColorButton.TabIndex = 5;
			this.mainBackColorButton.Text = StringDecoder.DecodeString("q", 1765745010);
			this.mainBackColorButton.Click += new System.EventHandler(this.mainBackColorButton_Click);
			// 
			// mainTextColorButton
			// 
			this.mainTextColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.mainTextColorButton.Location = new System.Drawing.Point(229, 24);
			this.mainTextColorButton.Name = StringDecoder.DecodeString("r", 13054661);
			this.mainTextColorButton.Size = new System.Drawing.Size(64, 32);
			this.mainTextColorButton.TabIndex = 2;
			this.mainTextColorButton.Text = StringDecoder.DecodeString("s", 1136134843);
			this.mainTextColorButton.Click += new System.EventHandler(this.mainTextColorButton_Click);
			// 
			// mainBackColorLabel
			// 
			this.mainBackColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mainBackColorLabel.Location = new System.Drawing.Point(173, 64);
			this.mainBackColorLabel.Name = StringDecoder.DecodeString("t", 748378678);
			this.mainBackColorLabel.Size = new System.Drawing.Size(40, 32);
			this.mainBackColorLabel.TabIndex = 4;
			// 
			// mainTextColorLabel
			// 
			this.mainTextColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mainTextColorLabel.Location = new System.Drawing.Point(173, 24);
			this.mainTextColorLabel.Name = StringDecoder.DecodeString("u", 50740533);
			this.mainTextColorLabel.Size = new System.Drawing.Size(40, 32);
			this.mainTextColorLabel.TabIndex = 1;
			// 
			// mainBackCaptionLabel
			// 
			this.mainBackCaptionLabel.Location = new System.Drawing.Point(13, 72);
			this.mainBackCaptionLabel.Name = StringDecoder.DecodeString("v", 1906817560);
			this.mainBackCaptionLabel.Size = new System.Drawing.Size(136, 23);
			this.mainBackCaptionLabel.TabIndex = 3;
			this.mainBackCaptionLabel.Text = StringDecoder.DecodeString("w", 48377599);
			// 
			// mainTextCaptionLabel
			// 
			this.mainTextCaptionLabel.Location = new System.Drawing.Point(13, 32);
			this.mainTextCaptionLabel.Name = StringDecoder.DecodeString("x", 1342955067);
			this.mainTextCaptionLabel.Size = new System.Drawing.Size(104, 23);
			this.mainTextCaptionLabel.TabIndex = 0;
			this.mainTextCaptionLabel.Text = StringDecoder.DecodeString("y", 316195655);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(113, 472);
			this.okButton.Name = StringDecoder.DecodeString("z", 761050026);
			this.okButton.Size = new System.Drawing.Size(104, 32);
			this.okButton.TabIndex = 5;
			this.okButton.Text = StringDecoder.DecodeString("{", 1059766232);
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(225, 472);
			this.cancelButton.Name = StringDecoder.DecodeString("|", 260880795);
			this.cancelButton.Size = new System.Drawing.Size(104, 32);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = StringDecoder.DecodeString("}", 171882397);
			// 
			// alertGroupBox
			// 
			this.alertGroupBox.Controls.Add(this.alertPreviewLabel);
			this.alertGroupBox.Controls.Add(this.alertBackColorButton);
			this.alertGroupBox.Controls.Add(this.alertTextColorButton);
			this.alertGroupBox.Controls.Add(this.alertBackColorLabel);
			this.alertGroupBox.Controls.Add(this.alertTextColorLabel);
			this.alertGroupBox.Controls.Add(this.alertBackCaptionLabel);
			this.alertGroupBox.Controls.Add(this.alertTextCaptionLabel);
			this.alertGroupBox.Location = new System.Drawing.Point(8, 232);
			this.alertGroupBox.Name = StringDecoder.DecodeString("~", 871238635);
			this.alertGroupBox.Size = new System.Drawing.Size(416, 144);
			this.alertGroupBox.TabIndex = 3;
			this.alertGroupBox.TabStop = false;
			this.alertGroupBox.Text = StringDecoder.DecodeString("ⶹ", 509076290);
			// 
			// alertPreviewLabel
			// 
			this.alertPreviewLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.alertPreviewLabel.Location = new System.Drawing.Point(13, 112);
			this.alertPreviewLabel.Name = StringDecoder.DecodeString("ⶺ", 1624814517);
			this.alertPreviewLabel.Size = new System.Drawing.Size(387, 24);
			this.alertPreviewLabel.TabIndex = 6;
			this.alertPreviewLabel.Text = StringDecoder.DecodeString("ⵣ", 119525083);
			this.alertPreviewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// alertBackColorButton
			// 
			this.alertBackColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.alertBackColorButton.Location = new System.Drawing.Point(229, 64);
			this.alertBackColorButton.Name = StringDecoder.DecodeString("ⴶ", 974747754);
			this.alertBackColorButton.Size = new System.Drawing.Size(64, 32);
			this.alertBackColorButton.TabIndex = 5;
			this.alertBackColorButton.Text = StringDecoder.DecodeString("ⶽ", 666712205);
			this.alertBackColorButton.Click += new System.EventHandler(this.alertBackColorButton_Click);
			// 
			// alertTextColorButton
			// 
			this.alertTextColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.alertTextColorButton.Location = new System.Drawing.Point(229, 24);
			this.alertTextColorButton.Name = StringDecoder.DecodeString("ⶾ", 2053475154);
			this.alertTextColorButton.Size = new System.Drawing.Size(64, 32);
			this.alertTextColorButton.TabIndex = 2;
			this.alertTextColorButton.Text = StringDecoder.DecodeString("⶿", 775821712);
			this.alertTextColorButton.Click += new System.EventHandler(this.alertTextColorButton_Click);
			// 
			// alertBackColorLabel
			// 
			this.alertBackColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.alertBackColorLabel.Location = new System.Drawing.Point(173, 64);
			this.alertBackColorLabel.Name = StringDecoder.DecodeString("ⷀ", 2011196179);
			this.alertBackColorLabel.Size = new System.Drawing.Size(40, 32);
			this.alertBackColorLabel.TabIndex = 4;
			// 
			// alertTextColorLabel
			// 
			this.alertTextColorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.alertTextColorLabel.Location = new System.Drawing.Point(173, 24);
			this.alertTextColorLabel.Name = StringDecoder.DecodeString("ⷁ", 503562296);
			this.alertTextColorLabel.Size = new System.Drawing.Size(40, 32);
			this.alertTextColorLabel.TabIndex = 1;
			// 
			// alertBackCaptionLabel
			// 
			this.alertBackCaptionLabel.Location = new System.Drawing.Point(13, 72);
			this.alertBackCaptionLabel.Name = StringDecoder.DecodeString("ⷂ", 1598842181);
			this.alertBackCaptionLabel.Size = new System.Drawing.Size(136, 23);
			this.alertBackCaptionLabel.TabIndex = 3;
			this.alertBackCaptionLabel.Text = StringDecoder.DecodeString("ⷃ", 542811530);
			// 
			// alertTextCaptionLabel
			// 
			this.alertTextCaptionLabel.Location = new System.Drawing.Point(13, 32);
			this.alertTextCaptionLabel.Name = StringDecoder.DecodeString("ⷄ", 1618403184);
			this.alertTextCaptionLabel.Size = new System.Drawing.Size(104, 23);
			this.alertTextCaptionLabel.TabIndex = 0;
			this.alertTextCaptionLabel.Text = StringDecoder.DecodeString("ⷅ", 765710855);
			// 
			// modeComboBox
			// 
			this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modeComboBox.Items.AddRange(new object[] {
																	StringDecoder.DecodeString("ⷆ", 606027877),
																	StringDecoder.DecodeString("⷇", 77510655),
																	StringDecoder.DecodeString("ⷈ", 305822005),
																	StringDecoder.DecodeString("ⷉ", 1362034505),
																	StringDecoder.DecodeString("ⷊ", 1277777590),
																	StringDecoder.DecodeString("ⷋ", 1989498290),
																	StringDecoder.DecodeString("ⷌ", 654422314),
																	StringDecoder.DecodeString("ⷍ", 1725362739),
																	StringDecoder.DecodeString("ⷎ", 1230293919),
																	StringDecoder.DecodeString("⷏", 154988683)});
			this.modeComboBox.Location = new System.Drawing.Point(8, 32);
			this.modeComboBox.Name = StringDecoder.DecodeString("ⷐ", 1433475996);
			this.modeComboBox.Size = new System.Drawing.Size(400, 24);
			this.modeComboBox.TabIndex = 0;
			this.modeComboBox.SelectedIndexChanged += new System.EventHandler(this.modeComboBox_SelectedIndexChanged);
			// 
			// modeGroupBox
			// 
			this.modeGroupBox.Controls.Add(this.modeComboBox);
			this.modeGroupBox.Location = new System.Drawing.Point(8, 384);
			this.modeGroupBox.Name = StringDecoder.DecodeString("ⷑ", 1573752934);
			this.modeGroupBox.Size = new System.Drawing.Size(416, 72);
			this.modeGroupBox.TabIndex = 4;
			this.modeGroupBox.TabStop = false;
			this.modeGroupBox.Text = StringDecoder.DecodeString("ⷒ", 1096126478);
			// 
			// OptionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(442, 525);
			this.Controls.Add(this.modeGroupBox);
			this.Controls.Add(this.alertGroupBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.mainGroupBox);
			this.Controls.Add(this.rememberCheckBox);
			this.Controls.Add(this.enableCheckBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringDecoder.DecodeString("ⷔ", 8157854))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringDecoder.DecodeString("ⷕ", 2102527754);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringDecoder.DecodeString("ⷖ", 972052785);
			this.mainGroupBox.ResumeLayout(false);
			this.alertGroupBox.ResumeLayout(false);
			this.modeGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void mainTextColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			// Seeding from the swatch makes the dialog open on the current choice; on cancel
			// nothing changes.
			colorDialog.Color = mainTextColorLabel.BackColor;
			if(colorDialog.ShowDialog() == DialogResult.OK)
			{
				mainTextColorLabel.BackColor = colorDialog.Color;
				mainPreviewLabel.ForeColor = colorDialog.Color;
			}
		}
		private void mainBackColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = mainBackColorLabel.BackColor;
			if(colorDialog.ShowDialog() == DialogResult.OK)
			{
				mainBackColorLabel.BackColor = colorDialog.Color;
				mainPreviewLabel.BackColor = colorDialog.Color;
			}
		}

		/// <summary>
		/// Runs on every toggle, so disabling hides nothing but blocks edits to both colour groups.
		/// </summary>
		private void rememberCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			mainGroupBox.Enabled = rememberCheckBox.Checked;
			alertGroupBox.Enabled = rememberCheckBox.Checked;
		}

		/// <summary>
		/// okButton has DialogResult.OK, so the form closes after this handler. Each static field
		/// is set before its save call, so code reading the fields sees the new value at once. The
		/// colours are saved whether or not remember is checked.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			CommandBarHelper.SaveDatabaseFlag(StringDecoder.DecodeString("g", 90406228), enableCheckBox.Checked);
			RememberChoice = rememberCheckBox.Checked;
			CommandBarHelper.SaveRegistryFlag(StringDecoder.DecodeString("⷗", 1379343639), StringDecoder.DecodeString("ⷘ", 755790306), RememberChoice);
			MainTextColor = mainPreviewLabel.ForeColor;
			CommandBarHelper.SaveRegistryInt(StringDecoder.DecodeString("ⷙ", 1598965458), StringDecoder.DecodeString("ⷚ", 1066061278), MainTextColor.ToArgb());
			MainBackColor = mainPreviewLabel.BackColor;
			CommandBarHelper.SaveRegistryInt(StringDecoder.DecodeString("ⷛ", 1379819789), StringDecoder.DecodeString("ⷜ", 121378724), MainBackColor.ToArgb());
			AlertTextColor = alertPreviewLabel.ForeColor;
			CommandBarHelper.SaveRegistryInt(StringDecoder.DecodeString("ⷝ", 907040729), StringDecoder.DecodeString("ⷞ", 256634565), AlertTextColor.ToArgb());
			AlertBackColor = alertPreviewLabel.BackColor;
			CommandBarHelper.SaveRegistryInt(StringDecoder.DecodeString("⷟", 1128697007), StringDecoder.DecodeString("ⷠ", 2105469219), AlertBackColor.ToArgb());
			// In evaluation, only index 0 can reach this point through the combo box.
			CommandBarHelper.SaveRegistryInt(StringDecoder.DecodeString("ⷡ", 1582067017), StringDecoder.DecodeString("ⷢ", 1190152108), modeComboBox.SelectedIndex);
		}
		private void alertTextColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			// Works like mainTextColorButton_Click, but for the alert swatch and preview.
			colorDialog.Color = alertTextColorLabel.BackColor;
			if(colorDialog.ShowDialog() == DialogResult.OK)
			{
				alertTextColorLabel.BackColor = colorDialog.Color;
				alertPreviewLabel.ForeColor = colorDialog.Color;
			}
		}
		private void alertBackColorButton_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			// Works like mainBackColorButton_Click, for the alert group.
			colorDialog.Color = alertBackColorLabel.BackColor;
			if(colorDialog.ShowDialog() == DialogResult.OK)
			{
				alertBackColorLabel.BackColor = colorDialog.Color;
				alertPreviewLabel.BackColor = colorDialog.Color;
			}
		}
		private void modeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Resetting to 0 raises this event again, but index 0 fails the check, so the reset
			// does not loop.
			if(CommandBarHelper.IsEvaluation && modeComboBox.SelectedIndex != 0)
			{
				CommandBarHelper.ShowInfo(StringDecoder.DecodeString("ⷣ", 1016896795));
				modeComboBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// These initializers run once, in textual order, when the type first initializes; the Load
		/// methods stay public for re-reading stored values.
		/// </summary>
		public static bool RememberChoice = LoadRememberChoice();
		public static System.Drawing.Color MainTextColor = LoadMainTextColor();
		public static System.Drawing.Color MainBackColor = LoadMainBackColor();
		public static System.Drawing.Color AlertTextColor = LoadAlertTextColor();
		public static System.Drawing.Color AlertBackColor = LoadAlertBackColor();
	}
}
