/*
 * A RichTextBox that intercepts paste requests in WndProc and inserts only the clipboard's plain
 * text in place of the selection. Both WM_PASTE and the Ctrl+V and Shift+Insert keystrokes go to
 * HandlePaste. Cut and copy messages and their shortcuts reach handlers that return false, so the
 * base control still performs them. Ctrl and Shift are tracked as flags set on key down, cleared
 * on key up and reset when focus is lost.
 */
using System.Windows.Forms;
using System;

namespace Act.DataTransfer
{
	public class PasteAwareRichTextBox : RichTextBox
	{
		const int WmCut = 0x0300;
		const int WmCopy = 0x0301;

		CommandContextMenu _contextMenu = new CommandContextMenu();
		/// <summary>
		/// These flags decide whether a following key-down is a clipboard shortcut; the key-down
		/// case reads them and the key-up case and OnLostFocus clear them.
		/// </summary>
		System.Boolean _controlDown = false;
		System.Boolean _shiftDown = false;

		public PasteAwareRichTextBox() : base()
		{
			this.ContextMenu = _contextMenu;
			_contextMenu.Command = this;
			TextEditMenu.AttachEditMenu(_contextMenu);
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			System.Boolean handled = false;
			switch(m.Msg)
			{
				case WmCopy:
					handled = HandleCopy();
					break;
				case NativeMethods.WmPaste:
					handled = HandlePaste();
					break;
				case NativeMethods.WmKeyUp:
					// For key messages WParam carries the virtual-key code, compared here with the
					// Keys value.
					if ((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.ControlKey)
					{
						_controlDown = false;
					}
					else if ((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.ShiftKey)
					{
						_shiftDown = false;
					}
					break;
				case WmCut:
					handled = HandleCut();
					break;
				case NativeMethods.WmKeyDown:
					if ((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.ControlKey)
					{
						_controlDown = true;
					}
					else if ((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.ShiftKey)
					{
						_shiftDown = true;
					}
					else if(_controlDown == true)
					{
						if((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.C)
						{
							handled = HandleCopy();
						}
						else if((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.Insert)
						{
							handled = HandleCopy();
						}
						else if((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.V)
						{
							handled = HandlePaste();
						}
						else if((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.X)
						{
							handled = HandleCut();

						}
					}
					else if(_shiftDown == true)
					{
						if((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.Insert)
						{
							handled = HandlePaste();
						}
						else if((System.Int32)m.WParam == (System.Int32)System.Windows.Forms.Keys.Delete)
						{
							handled = HandleCut();
						}
                    }
					break;
				default:
					break;
			}

			// A handled message never reaches base.WndProc, so RichTextBox does not also run its
			// own paste on top of the one done here.
			if(handled == true)
			{
				// Abort message Message by setting its return value to zero
				m.Result = new System.IntPtr(0);
			}
			else
			{
				base.WndProc( ref m );
			}
		}

		System.Boolean HandlePaste()
		{
			System.Boolean handled = false;
			System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();

			// With no text on the clipboard, for example only an image, handled stays false and
			// the base control handles the message its own way.
			if(data != null && data.GetDataPresent(System.Windows.Forms.DataFormats.Text) == true)
			{
				// Setting SelectedText replaces the selection, or inserts at the caret when
				// nothing is selected, and brings in no rich formatting.
				SelectedText = data.GetData(System.Windows.Forms.DataFormats.Text).ToString();
				handled = true;
			}

			return handled;
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			// the key-up of a modifier released elsewhere never reaches this box
			_controlDown = false;
			_shiftDown = false;
			base.OnLostFocus(e);
		}

		System.Boolean HandleCut()
		{
			// Returning false passes the message on, so the base control does the cut.
			return false;
		}

		System.Boolean HandleCopy()
		{
			return false;
		}

	}
}
