// Formula editor text box: colours operators, functions and [field] references, and keeps its own undo/redo stack.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Act.DataTransfer
{
	/// <summary> what a TextStyle marks: an operator keyword, a function name or a field reference </summary>
	public enum ResponseKind
	{
		Primary,
		Secondary,
		Tertiary
	}

	/// <summary> how a TextStyle matches: as a whole word, or as a plain token anywhere in the text </summary>
	public enum DisplayMode
	{
		Word,
		Token
	}

	public class FormulaTextBox : PasteAwareRichTextBox
	{
		class UndoState
		{
			public readonly string Text;
			public readonly int Caret;

			public UndoState(string text, int caret)
			{
				Text = text;
				Caret = caret;
			}
		}

		static readonly Color KeywordColor = Color.Blue;
		static readonly Color FunctionColor = Color.Magenta;

		TextStyleCollection _styles = new TextStyleCollection();
		TextStyle _fieldStyle = new TextStyle("[]", "field reference", Color.DarkGreen, null, ResponseKind.Tertiary, DisplayMode.Token, false);
		CharCollection _separators = new CharCollection();
		ArrayList _undoStack = new ArrayList();
		ArrayList _redoStack = new ArrayList();
		string _currentText = "";
		int _currentCaret = 0;
		int _maxUndoLevels = 50;
		bool _hasChanges = false;
		bool _colouring = false;
		bool _restoring = false;

		public FormulaTextBox() : base()
		{
			_separators.AddRange(" \t\r\n()[]{},;.\"'+-*/%=<>!&|".ToCharArray());
		}

		/// <summary> when true the Enter key is swallowed </summary>
		public bool DisableEnterKey { get; set; }

		/// <summary> when true the Tab key is swallowed </summary>
		public bool DisableTabKey { get; set; }

		public int MaxUndoLevels
		{
			get { return _maxUndoLevels; }
			set
			{
				_maxUndoLevels = Math.Max(0, value);
				TrimStack(_undoStack);
				TrimStack(_redoStack);
			}
		}

		public bool HasChanges
		{
			get { return _hasChanges; }
			set { _hasChanges = value; }
		}

		public new bool CanUndo
		{
			get { return _undoStack.Count > 0; }
		}

		public new bool CanRedo
		{
			get { return _redoStack.Count > 0; }
		}

		/// <summary> stores the operator keywords and function names as styles and recolours the text </summary>
		public void SetFieldKeywords(ICollection keywords, object[] functions)
		{
			ArrayList styles = new ArrayList();
			if (keywords != null)
			{
				foreach (object keyword in keywords) AddStyle(styles, keyword, KeywordColor, ResponseKind.Primary);
			}
			if (functions != null)
			{
				foreach (object function in functions) AddStyle(styles, function, FunctionColor, ResponseKind.Secondary);
			}
			_styles.Clear();
			_styles.AddRange(styles);
			Recolour();
		}

		static void AddStyle(ArrayList styles, object word, Color color, ResponseKind category)
		{
			string name = word == null ? "" : word.ToString().Trim();
			if (name.Length == 0) return;
			DisplayMode scope = Char.IsLetter(name[0]) ? DisplayMode.Word : DisplayMode.Token;
			styles.Add(new TextStyle(name, color, null, category, scope, false));
		}

		public void MoveToEnd()
		{
			Select(TextLength, 0);
			ScrollToCaret();
		}

		public new void Undo()
		{
			if (_undoStack.Count == 0) return;
			Push(_redoStack, new UndoState(Text, SelectionStart));
			Restore(Pop(_undoStack));
		}

		public new void Redo()
		{
			if (_redoStack.Count == 0) return;
			Push(_undoStack, new UndoState(Text, SelectionStart));
			Restore(Pop(_redoStack));
		}

		void Restore(UndoState state)
		{
			_restoring = true;
			try
			{
				Text = state.Text;
				Select(Math.Min(state.Caret, TextLength), 0);
				ScrollToCaret();
			}
			finally
			{
				_restoring = false;
			}
			_currentText = state.Text;
			_currentCaret = state.Caret;
			_hasChanges = true;
		}

		void Push(ArrayList stack, UndoState state)
		{
			stack.Add(state);
			TrimStack(stack);
		}

		static UndoState Pop(ArrayList stack)
		{
			UndoState state = (UndoState)stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			return state;
		}

		void TrimStack(ArrayList stack)
		{
			if (stack.Count > _maxUndoLevels) stack.RemoveRange(0, stack.Count - _maxUndoLevels);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// formatting changes made by Recolour may raise TextChanged (Mono): ignore them
			if (_colouring) return;
			string text = Text;
			if (!_restoring && text != _currentText)
			{
				Push(_undoStack, new UndoState(_currentText, _currentCaret));
				_redoStack.Clear();
				_currentText = text;
				_currentCaret = SelectionStart;
				_hasChanges = true;
			}
			Recolour();
			base.OnTextChanged(e);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			if (_colouring) return;
			// a pure caret move: remember where the caret was before the next edit
			if (!_restoring && Text == _currentText) _currentCaret = SelectionStart;
			base.OnSelectionChanged(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			if ((key == Keys.Enter && DisableEnterKey) || (key == Keys.Tab && DisableTabKey)) return true;
			if (keyData == (Keys.Control | Keys.Z))
			{
				Undo();
				return true;
			}
			if (keyData == (Keys.Control | Keys.Y))
			{
				Redo();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary> colours the whole text: default colour, then keywords and functions, then [field] references </summary>
		void Recolour()
		{
			if (_colouring) return;
			_colouring = true;
			int selectionStart = SelectionStart, selectionLength = SelectionLength;
			try
			{
				string text = Text;
				SelectAll();
				SelectionColor = ForeColor;
				foreach (TextStyle style in _styles)
				{
					int index = text.IndexOf(style.Name, StringComparison.OrdinalIgnoreCase);
					while (index >= 0)
					{
						int end = index + style.Name.Length;
						if (style.Scope == DisplayMode.Token || (IsSeparator(text, index - 1) && IsSeparator(text, end))) Colour(index, style.Name.Length, style.Color);
						index = text.IndexOf(style.Name, index + 1, StringComparison.OrdinalIgnoreCase);
					}
				}
				for (int open = text.IndexOf('['); open >= 0; open = text.IndexOf('[', open + 1))
				{
					int close = text.IndexOf(']', open + 1);
					if (close < 0) break;
					Colour(open, close - open + 1, _fieldStyle.Color);
					open = close;
				}
			}
			finally
			{
				Select(selectionStart, selectionLength);
				_colouring = false;
			}
		}

		void Colour(int start, int length, Color color)
		{
			Select(start, length);
			SelectionColor = color;
		}

		bool IsSeparator(string text, int index)
		{
			return index < 0 || index >= text.Length || _separators.Contains(text[index]);
		}
	}
}
