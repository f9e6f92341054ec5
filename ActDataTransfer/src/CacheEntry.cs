/*
 * Shows a question dialog built in code and returns the label of the button the user picks, with
 * CacheRegistry supplying and storing remembered answers. ShowAndGetAnswer first asks
 * CacheRegistry for a remembered answer and returns it without building any form. Otherwise it
 * builds the form from the public fields and the button set chosen by SetButtons, and runs it
 * modally. Each button maps its enum name through CacheRegistry.GetEnumLabel. Release disposes the
 * last form afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Act.DataTransfer
{
	public enum DialogButtons { Ok, Cancel, Yes, No, Abort, Retry, Ignore }

	/// <summary>
	/// A question box registered in CacheRegistry under its key. It answers with the label of the
	/// button clicked, or with the answer remembered for its key when its check box was ticked.
	/// </summary>
	public class CacheEntry
	{
		public string Key;
		public string Message = "";
		public string Caption = "";
		public MessageBoxIcon MessageIcon = MessageBoxIcon.None;
		public string CheckBoxText = "";
		public bool ShowCheckBox = false;

		/// <summary>
		/// With no SetButtons call, the dialog offers a single Ok button.
		/// </summary>
		DialogButtons[] _buttons = new DialogButtons[] { DialogButtons.Ok };
		Form _form = null;

		/// <summary>
		/// OK and any value not listed below fall to the default, a lone Ok button.
		/// </summary>
		public void SetButtons(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: _buttons = new DialogButtons[] { DialogButtons.Ok, DialogButtons.Cancel }; break;
				case MessageBoxButtons.AbortRetryIgnore: _buttons = new DialogButtons[] { DialogButtons.Abort, DialogButtons.Retry, DialogButtons.Ignore }; break;
				case MessageBoxButtons.YesNoCancel: _buttons = new DialogButtons[] { DialogButtons.Yes, DialogButtons.No, DialogButtons.Cancel }; break;
				case MessageBoxButtons.YesNo: _buttons = new DialogButtons[] { DialogButtons.Yes, DialogButtons.No }; break;
				case MessageBoxButtons.RetryCancel: _buttons = new DialogButtons[] { DialogButtons.Retry, DialogButtons.Cancel }; break;
				default: _buttons = new DialogButtons[] { DialogButtons.Ok }; break;
			}
		}

		public string ShowAndGetAnswer(IWin32Window owner)
		{
			string remembered = CacheRegistry.GetRememberedAnswer(this);
			if (remembered != null) return remembered;

			string answer = null;
			_form = new Form();
			_form.Text = Caption;
			_form.FormBorderStyle = FormBorderStyle.FixedDialog;
			_form.StartPosition = FormStartPosition.CenterParent;
			_form.MinimizeBox = _form.MaximizeBox = false;
			_form.ClientSize = new Size(420, 150);
			Label messageLabel = new Label();
			messageLabel.Text = Message;
			messageLabel.SetBounds(12, 12, 396, 70);
			_form.Controls.Add(messageLabel);
			if (MessageIcon != MessageBoxIcon.None) _form.Icon = SystemIcons.Question;
			CheckBox checkBox = new CheckBox();
			checkBox.Text = CheckBoxText;
			checkBox.Visible = ShowCheckBox;
			checkBox.SetBounds(12, 84, 396, 24);
			_form.Controls.Add(checkBox);
			for (int i = 0; i < _buttons.Length; i++)
			{
				DialogButtons button = _buttons[i];
				Button control = new Button();
				control.Text = button.ToString();
				// Buttons are right-aligned 88 pixels apart; with three buttons i = 0, 1, 2 gives
				// x = 156, 244, 332, so the last ends at 412, 8 pixels from the right edge.
				control.SetBounds(420 - (_buttons.Length - i) * 88, 114, 80, 28);
				// The loop copies each enum value into its own local, so each handler reports its
				// own button rather than the last one.
				control.Click += delegate { answer = CacheRegistry.GetEnumLabel(button.ToString()); _form.Close(); };
				_form.Controls.Add(control);
			}
			_form.ShowDialog(owner);
			// Closing the window without clicking leaves answer null, so the last button's label
			// is used, for example Cancel for OKCancel or No for YesNo.
			if (answer == null) answer = CacheRegistry.GetEnumLabel(_buttons[_buttons.Length - 1].ToString());
			// The answer is stored even when it came from closing the window.
			if (checkBox.Checked) CacheRegistry.SetRememberedAnswer(this, answer);
			return answer;
		}

		public void Release()
		{
			if (_form != null) _form.Dispose();
			_form = null;
		}
	}
}
