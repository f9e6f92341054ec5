/*
 * A dialog that shows a block of text in a scrollable, editable multiline box, with an OK button
 * that closes it with DialogResult.OK, plus two small helper types. Each constructor builds the
 * controls through InitializeComponent before changing them, then loads the text. Callers read the
 * edited text back, trimmed, through GetContentText.
 */
using System;using System.Collections;using System.ComponentModel;using System.Drawing;using System.Data;using System.Windows.Forms;using System.IO;
using System.Text;using Act.UI;using Act.Framework.ComponentModel;
namespace Act.DataTransfer {public class TextViewerForm : System.Windows.Forms.Form {private System.ComponentModel.Container components = null;public System.Windows.Forms.TextBox ContentTextBox;private System.Windows.Forms.Button okButton;private System.Windows.Forms.Label titleLabel;
			/// <summary>
			/// With no title, the box moves from y = 32 up to 0 and grows by 32 pixels (323 to 355)
			/// to cover the empty label's strip. BringToFront puts it above the label. Select(0, 0)
			/// puts the caret at the start so no text is highlighted.
			/// </summary>
			public TextViewerForm (string text) {InitializeComponent ();ContentTextBox.Location = new System.Drawing.Point (0, 0);ContentTextBox.Height += 32;ContentTextBox.BringToFront ();ContentTextBox.Text = text;ContentTextBox.Select (0, 0);}
			/// <summary>
			/// The title fills the label at y = 8, and the text box keeps its designer position
			/// just below it.
			/// </summary>
			public TextViewerForm (string text, string title) {InitializeComponent ();titleLabel.Text = title;ContentTextBox.Text = text;ContentTextBox.Select (0, 0);}
		/// <summary>
		/// The OK button is anchored only to the bottom, so it keeps its horizontal centre as the
		/// form resizes: 247 + 75 / 2 ≈ 284, half of the 568-pixel width.
		/// </summary>
		public string GetContentText () {return ContentTextBox.Text.Trim ();}protected override void Dispose (bool disposing) {if (disposing) {if (components != null) {components.Dispose ();}}base.Dispose (disposing);}private void InitializeComponent () {System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof (TextViewerForm));ContentTextBox = new System.Windows.Forms.TextBox ();okButton = new System.Windows.Forms.Button ();titleLabel = new System.Windows.Forms.Label ();SuspendLayout ();
			//
			// ContentTextBox
			//
			ContentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));ContentTextBox.Font = new System.Drawing.Font (("Microsoft Sans Serif"), 9f, System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));ContentTextBox.ForeColor = System.Drawing.Color.DarkBlue;ContentTextBox.Location = new System.Drawing.Point (0, 32);ContentTextBox.MaxLength = 100000;ContentTextBox.Multiline = true;ContentTextBox.Name = ("ContentTextBox");ContentTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;ContentTextBox.Size = new System.Drawing.Size (568, 323);ContentTextBox.TabIndex = 0;ContentTextBox.Text = "";
			//
			// okButton
			//
			okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;okButton.DialogResult = System.Windows.Forms.DialogResult.OK;okButton.Location = new System.Drawing.Point (247, 367);okButton.Name = ("okButton");okButton.Size = new System.Drawing.Size (75, 32);okButton.TabIndex = 1;okButton.Text = ("OK");
			//
			// titleLabel
			//
			titleLabel.Font = new System.Drawing.Font (("Microsoft Sans Serif"), 7.8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));titleLabel.Location = new System.Drawing.Point (0, 8);titleLabel.Name = ("titleLabel");titleLabel.Size = new System.Drawing.Size (568, 16);titleLabel.TabIndex = 2;titleLabel.Text = ("");
			//
			// TextViewerForm
			//
			AcceptButton = okButton;AutoScaleBaseSize = new System.Drawing.Size (6, 15);ClientSize = new System.Drawing.Size (568, 404);Controls.Add (titleLabel);Controls.Add (okButton);Controls.Add (ContentTextBox);Icon = ((System.Drawing.Icon)(resources.GetObject (("$this.Icon"))));MinimizeBox = false;MinimumSize = new System.Drawing.Size (400, 300);Name = ("TextViewerForm");StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;ResumeLayout (false);}}
		/// <summary>
		/// FieldLookupException has only a parameterless constructor, so it carries the default
		/// message. PromptOption pairs a text with an enabled flag.
		/// </summary>
		public class FieldLookupException : System.Exception {public FieldLookupException () : base(){}}public class PromptOption{public string Text;public bool IsEnabled = true;
		/// <summary>
		/// The only constructor sets both fields, replacing the true initializer on IsEnabled.
		/// </summary>
		public PromptOption(string text,bool isEnabled){Text = text;IsEnabled = isEnabled;}}}
