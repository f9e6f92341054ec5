/*
 * Edits and saves the formula behind one calculated field. The constructor throws when
 * CommandBarHelper judges the descriptor's table name affirmative, and it also throws when the
 * field password check in SetFieldsToggle is cancelled or fails, so in those cases the dialog
 * never appears. Otherwise it fills the grid with each field and the column type from
 * GetFieldType, then loads the stored formula into _textBox. The buttons, the grid's double-click
 * and Enter, and drag-drop all insert text at the caret. SaveFormula writes the formula, the
 * orphan flag and the password back through CommandBarHelper, and column types are cached in one
 * static table shared by every instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.MutableEntities;
using System.Windows.Forms;

namespace Act.DataTransfer
{
	/// <summary>
	/// Dialog for editing the formula behind a calculated field.
	/// </summary>
	public partial class FormulaEditorForm : System.Windows.Forms.Form
	{
		private const string DefaultFormulaText = "ENTER YOUR FORMULA HERE";

		/// <summary>
		/// Stays null until SaveFormula runs. After that it holds the text SaveFormula tried to
		/// store, even if storing failed.
		/// </summary>
		private string _formula = null;
		private MutableEntityFieldDescriptor _fieldDescriptor = null;

		public string Formula			{ get {	return _formula; } }

		public FormulaEditorForm(Act.Framework.RecordType recordType, Act.Framework.MutableEntities.MutableEntityFieldDescriptor mutableEntityFieldDescriptor)
		{
			// This runs before InitializeComponent, so a rejected descriptor leaves no controls
			// created.
			if (CommandBarHelper.IsAffirmative(CommandBarHelper.GetTableName(mutableEntityFieldDescriptor))) throw new Exception($"Dynamic database (SQL query base) field '{mutableEntityFieldDescriptor.DisplayName}' requires that you provide a CustomProperty string on the dynamic field definition.");

			InitializeComponent();

			// set caption
			this.Text = CommandBarHelper.ApplicationTitle + " - " + CommandBarHelper.ApplicationVersion + " - Calculated Fields";
			
			// allow for drag-and-drop
			_textBox.AllowDrop = true;
			_textBox.HideSelection = false;
			_textBox.DragEnter += drop_DragEnter;
			_textBox.DragDrop += drop_DragDrop;
				
			#region load validator database functions & substitution "keywords"
			// Appends CommandBarHelper.Words to the designer's function list. The combo is Sorted,
			// so both sets end up merged alphabetically.
			_functionComboBox.Items.AddRange(CommandBarHelper.Words);

			// pass the operator keywords and the functions into the formula textbox
			ArrayList keywords = new ArrayList(), functions = new ArrayList();
			// Trimmed so the text box matches keywords without padding. Operators go in as an
			// ArrayList and functions as an array.
			foreach (String keyword in _operatorComboBox.Items) keywords.Add(keyword.Trim());
			foreach (String function in _functionComboBox.Items) functions.Add(function.Trim());
			_textBox.SetFieldKeywords(keywords, functions.ToArray());
			#endregion

			_fieldDescriptor = mutableEntityFieldDescriptor;
			_selectedRecordType = recordType;
			// The caption comes from the record type's ToString; for example, a record type that
			// prints "Group" gives "Group Field".
			_calculatedFieldGrid.Grid.Cols[0].Caption = _selectedRecordType + " Field";
			_calculatedFieldGrid.Grid.Cols[1].Caption = "Type";
			// GetFieldType formats the Type column, so the first row seen from each table triggers
			// one schema query for that table.
			_calculatedFieldGrid.PopulateWithFormatter(CommandBarHelper.GetFieldDescriptors(_selectedRecordType), null, new ObjectTransform(GetFieldType));
			_calculatedFieldGrid.Grid.DoubleClick += grid_DoubleClick;
			_calculatedFieldGrid.Grid.KeyUp += grid_KeyUp;
			// Both combos always contain items, so index 0 is valid; the insert handlers
			// dereference SelectedItem without a null check.
			_functionComboBox.SelectedIndex = 0;
			_operatorComboBox.SelectedIndex = 0;

			// This sits outside the try below, so a cancelled or wrong password propagates out of
			// the constructor.
			SetFieldsToggle();

			// Exceptions whose message contains either of the two texts checked below are ignored
			// silently, and any other exception is shown. In both cases construction continues.
			try
			{
				_lookupFieldNameLabel.Text += " " + _fieldDescriptor.DisplayName;
				_fieldTypeLabel.Text = _fieldTypeLabel.Text + " " + GetFieldType(_fieldDescriptor);
				formulaGroupBox.Text += $" for '{_fieldDescriptor.DisplayName}'";

				// Builds a lowercase plural: "Category" becomes "categorys" here, and then
				// "categories" after the next line.
				string type = $"{recordType.ToString().ToLower().Trim()}s";
				if (type.EndsWith("orys")) type = type.Replace("orys", "ories");
				_createIndexDBFieldCheckBox.Text = _createIndexDBFieldCheckBox.Text.Replace("Contact", type);

				_createIndexMutableEntityFieldCheckBox.Text = "Create Index for the Virtual Field of all " + type + " in Database";
				// Restores the choice remembered from the last save, which _saveButton_Click
				// writes back under the same key.
				_createIndexMutableEntityFieldCheckBox.Checked = CommandBarHelper.ReadRegistryFlag("Formula Editor", "UpdateAllRecords", false);

				PromptOption option = CommandBarHelper.LoadState(_fieldDescriptor, _selectedRecordType);
				_orphanFieldCheckBox.Checked = option.IsEnabled;
				_textBox.Text = option.Text;
				_createIndexDBFieldCheckBox.Checked = false;
				_textBox.MoveToEnd();
				// The text loaded above is not a user edit, so the change flag is reset after the
				// caret moves.
				_textBox.HasChanges = false;
			}
			catch(Exception ex)
			{
				if (ex.Message.IndexOf("Failed to retrieve any information for the selected entity field") == -1 && 
				    ex.Message.IndexOf("Could not find Configuration for the following field descriptor") == -1)
					CommandBarHelper.ShowInfoDialog(ex.ToString());
			}

			_textBox.Focus();
			// With no stored formula, a sample is inserted and fully selected so the first
			// keystroke replaces it.
			if (_textBox.Text.Trim().Length == 0)
			{
				_textBox.Text = @"[Sample Field] + CALCULATEDFIELD(""Sample Lookup Field"", ""Sample Field"")";
				_textBox.SelectAll();
			}
		}

		/// <summary> asks for the field's password when the field is locked and pre-populates the password textbox </summary>
		private void SetFieldsToggle()
		{
			var password = CommandBarHelper.GetFieldProperty(_fieldDescriptor, "Password" + _selectedRecordType.ToString());
			// An empty property means the field is unlocked. The lock checkbox then stays
			// unchecked and the password controls stay disabled.
			if (password == "") return;

			string enteredPassword;
			using (var changeFieldsPrompt = new TextViewerForm("", "This field has previously been locked down for this abacus database, so you *MUST* provide a password in order to make any changes here.  If you no longer have this password and authority has been delegated to you, complete this field via Abacus desktop support agent."))
			{
				changeFieldsPrompt.Text = "Password Required";
				int textBoxHeight = changeFieldsPrompt.ContentTextBox.Height;
				// The minimum size is lowered first so the form can shrink. The single-line text
				// box is shorter, and the form loses the difference: a 200-pixel box that becomes
				// 22 pixels takes 178 off the form's height.
				changeFieldsPrompt.MinimumSize = new Size(20, 20);
				changeFieldsPrompt.ContentTextBox.Multiline = false;
				changeFieldsPrompt.Height -= textBoxHeight - changeFieldsPrompt.ContentTextBox.Height;
				changeFieldsPrompt.ContentTextBox.PasswordChar = '*';
				if (changeFieldsPrompt.ShowDialog() != DialogResult.OK) throw new Exception("You cannot modify this field without providing the correct password.");

				enteredPassword = changeFieldsPrompt.GetContentText();
			}

			// This is an exact, case-sensitive string comparison.
			if (password != enteredPassword) throw new Exception("The password you entered is not correct.");

			// Checking the box fires CheckedChanged, which enables the password controls.
			// Pre-filling the password means saving keeps the lock unless the user clears it.
			_lockFieldCheckBox.Checked = true;
			_passwordTextBox.Enabled = _eyeOpenButton.Enabled = true;
			_passwordTextBox.Text = password;
		}

		/// <summary> reads the database type of the field's column, caching the types of all columns of its table </summary>
		private static object GetFieldType(object field)
		{
			MutableEntityFieldDescriptor descriptor = (MutableEntityFieldDescriptor)field;
			try
			{
				// Quotes are doubled because the name is placed inside a SQL string literal, so
				// O'Brien becomes O''Brien. A null table name becomes "".
				string tableName = (CommandBarHelper.GetTableName(descriptor) ?? "").Replace("'", "''");
				// Keys have the form "table.column". The Hashtable indexer returns null for a
				// missing key, so a miss falls through to the query.
				object cached = _columnTypes[tableName + "." + CommandBarHelper.GetColumnName(descriptor)];
				if (cached != null) return cached;

				string sql = "SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + tableName + "'";
				// The query reads every column of the table, so later fields from the same table
				// are served from the cache.
				lock (CommandBarHelper.CommandLock)
				{
					using (IDataReader reader = CommandBarHelper.ExecuteReader(sql))
					{
						while (reader.Read())
						{
							switch (reader["DATA_TYPE"].ToString())
							{
								// Fixed-size types are stored by bare name.
								case "int":
								case "bigint":
								case "smallint":
								case "tinyint":
								case "bit":
								case "money":
								case "smallmoney":
								case "float":
								case "real":
								case "datetime":
								case "smalldatetime":
								case "date":
								case "uniqueidentifier":
								case "ntext":
									_columnTypes[tableName + "." + reader["COLUMN_NAME"]] = reader["DATA_TYPE"];
									break;

								case "decimal":
								case "numeric":
									// For example, precision 18 and scale 2 give "decimal(18, 2)".
									_columnTypes[tableName + "." + reader["COLUMN_NAME"]] = string.Concat(reader["DATA_TYPE"], "(", reader["NUMERIC_PRECISION"], ", ", reader["NUMERIC_SCALE"], ")");
									break;

								default:
									// Every other type gets its character length, so nvarchar of
									// length 50 gives "nvarchar(50)".
									_columnTypes[tableName + "." + reader["COLUMN_NAME"]] = string.Concat(reader["DATA_TYPE"], "(", reader["CHARACTER_MAXIMUM_LENGTH"], ")");
									break;
							}
						}
					}
				}

				object type = _columnTypes[tableName + "." + CommandBarHelper.GetColumnName(descriptor)];
				if (type != null) return type;
				// A column missing from the schema ends up in the catch block like any other
				// failure.
				throw new Exception(CommandBarHelper.GetFullFieldName(descriptor) + " was not found in the database.");
			}
			catch (Exception ex)
			{
				CommandBarHelper.LogDebug("Could not read the field type: " + ex.Message);
				// Any failure is logged and the descriptor's own field type is returned, so the
				// grid cell still shows a value.
				return descriptor.ACTFieldType;
			}
		}

		private void grid_KeyUp(object sender, KeyEventArgs e)
		{
			// Pressing Enter in the grid does the same as a double-click: it inserts the selected
			// field.
			if (e.KeyCode == Keys.Enter) grid_DoubleClick(null, null);
		}

		private void grid_DoubleClick(object sender, EventArgs e)
		{
			_insertFieldButton_Click(null, null);
		}

		private void _insertFieldButton_Click(object sender, EventArgs e)
		{
			// When no row, or a non-descriptor row, is selected, `as` yields null and nothing is
			// inserted.
			MutableEntityFieldDescriptor mutableEntityFieldDescriptor =	_calculatedFieldGrid.SelectedValue as MutableEntityFieldDescriptor;
			if (mutableEntityFieldDescriptor != null)
			{
				// The field name is written in square brackets and replaces any selected text.
				_textBox.SelectedText = $"[{mutableEntityFieldDescriptor.DisplayName}]";
				_textBox.Focus();
			}
		}
		private void _addFunctionButton_Click(object sender, EventArgs e)
		{
			// Wraps the current selection as the argument. Selecting "[Price]" with ABS chosen
			// gives "ABS([Price])"; with nothing selected it gives "ABS()".
			_textBox.SelectedText = $"{_functionComboBox.SelectedItem.ToString().Trim()}({_textBox.SelectedText})";
			_textBox.Focus();
		}
		private void _addOperatorButton_Click(object sender, EventArgs e)
		{
			_textBox.SelectedText = $" {_operatorComboBox.SelectedItem.ToString().Trim()} ";
			_textBox.Focus();
		}

		private void _saveButton_Click(object sender, EventArgs e)
		{
			CommandBarHelper.SaveRegistryFlag("Formula Editor", "UpdateAllRecords", _createIndexMutableEntityFieldCheckBox.Checked);
			// The flag is saved before SaveFormula, so it persists even when saving fails. The
			// dialog closes only on success.
			if (SaveFormula()) this.DialogResult = DialogResult.OK;
		}

		private bool SaveFormula()
		{
			bool result;

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			using (var icon = new Icon(CommandBarHelper.GetIconPath("public"), 96, 32))
			{
				// The wait cursor set just above is replaced by one built from the "public" icon
				// file.
				System.Windows.Forms.Cursor.Current = new System.Windows.Forms.Cursor(icon.Handle);
			}

			// Assigned before the try, so Formula reflects this attempt whether or not storing
			// succeeds.
			_formula = _textBox.Text;
			object formulaValue = null;
			try
			{
				if (_formula.Trim().Length == 0) 
				{
					// an empty formula removes the calculation from the field
					CommandBarHelper.StoreState(_fieldDescriptor, new PromptOption("", true), _selectedRecordType, _createIndexDBFieldCheckBox.Checked, CommandBarHelper.SaveTarget.Remove);
				}
				else
				{
					// In evaluation mode a field that is not yet set is refused once three fields
					// are filled: with three filled, a fourth new field is rejected, while an
					// existing one can still be edited. The early return still runs the finally
					// block.
					if (CommandBarHelper.IsEvaluation && !CommandBarHelper.IsFieldSet(_fieldDescriptor, _selectedRecordType) && CommandBarHelper.CountFilledFields(_selectedRecordType) >= 3)
					{
						CommandBarHelper.ShowInfo("The evaluation version supports up to three calculated fields.");
						return false;
					}

					// The formula is evaluated and written only when a current entity exists.
					// formulaValue is kept for the error message below.
					MutableEntity currentEntity = CommandBarHelper.GetCurrentEntity(_selectedRecordType);
					if (currentEntity != null)
					{
						formulaValue = CommandBarHelper.LoadCachedValue(_formula, _selectedRecordType);
						CommandBarHelper.SetFieldValue(_fieldDescriptor, currentEntity, formulaValue);
					}

					PromptOption option = new PromptOption(_formula, _orphanFieldCheckBox.Checked);
					// The index checkbox selects between updating all records and saving only the
					// definition.
					CommandBarHelper.StoreState(_fieldDescriptor, option, _selectedRecordType, true, _createIndexMutableEntityFieldCheckBox.Checked ? CommandBarHelper.SaveTarget.AllRecords : CommandBarHelper.SaveTarget.DefinitionOnly);
				}

				// Unlocking clears the password, so an empty property is stored, and
				// SetFieldsToggle treats an empty property as unlocked.
				if (!_lockFieldCheckBox.Checked) _passwordTextBox.Text = "";
				CommandBarHelper.SetFieldProperty(_fieldDescriptor, "Password" + _selectedRecordType.ToString(), _passwordTextBox.Text.Trim());

				result = true;
			}
			catch(Exception ex)
			{
				// formulaValue is still null if the failure came before evaluation. Returning
				// false keeps the dialog open.
				CommandBarHelper.ShowTitledInfo(CommandBarHelper.FormatErrorMessage(ex.Message, formulaValue, _selectedRecordType), $"Calculated Field '{_fieldDescriptor.DisplayName}'");
				result = false;
			}
			finally
			{
				// This restores the normal cursor on every exit path, including the
				// evaluation-limit return.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			
			return result;
		}

		private void _okButton_Click(object sender, EventArgs e)
		{
			// The result is discarded and no DialogResult is set here, so the form stays open
			// after saving.
			SaveFormula();
		}

		private void _seeFieldButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("https://help.act.com/act-databases/db-autofields#how-it-works");
		}

		private void _addButton_Click(object sender, EventArgs e)
		{
			_textBox.SelectedText = " + ";
			_textBox.Focus();
		}
		private void _multiplyButton_Click(object sender, EventArgs e)
		{
			_textBox.SelectedText = " * ";
			_textBox.Focus();
		}
		private void _divideButton_Click(object sender, EventArgs e)
		{
			_textBox.SelectedText = " / ";
			_textBox.Focus();
		}
		private void _subtractButton_Click(object sender, EventArgs e)
		{
			_textBox.SelectedText = " - ";
			_textBox.Focus();
		}
		private void _equalToButton_Click(object sender, EventArgs e)
		{
			_textBox.SelectedText = " = ";
			_textBox.Focus();
		}

		private void _myURLLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://help.act.com/act-databases/db-autofields#create-calculated-field");
		}

		private void drop_DragEnter(Object sender, DragEventArgs e)
		{
			// Only text drags are accepted; anything else shows the no-drop cursor.
			if( e.Data.GetDataPresent(DataFormats.Text) )
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}
		private void drop_DragDrop(Object sender, DragEventArgs e)
		{
			// The dropped text replaces the selection at the caret.
			_textBox.SelectedText = ( string )e.Data.GetData( "System.String" );
		}
		private void _helpButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("https://help.act.com/act-databases/db-autofields");
		}

		private void _manualButton_Click(object sender, EventArgs e)
		{
			string folder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
			// Opens Manual.pdf from the folder of the executing assembly.
			System.Diagnostics.Process.Start(folder + "\\Manual.pdf");
		}
		
		private void _lockFieldCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The password box and the show/hide button are always enabled and disabled together
			// with the lock.
			_passwordTextBox.Enabled = _lockFieldCheckBox.Checked;
			_eyeOpenButton.Enabled = _lockFieldCheckBox.Checked;
			if (_lockFieldCheckBox.Checked)      // focus pwd box when enabled
			{
				_passwordTextBox.Focus();
			}
		}

		private void _eyeOpenButton_Click(object sender, EventArgs e)
		{
			// Setting '\0' shows the password as plain text; each click toggles between plain and
			// masked.
			if ( _passwordTextBox.PasswordChar == '*' ) _passwordTextBox.PasswordChar = '\0';
			else _passwordTextBox.PasswordChar = '*';
		}

		private void _aboutButton_Click(object sender, EventArgs e)
		{
			using (AboutDialog about = new AboutDialog(CommandBarHelper.ApplicationTitle, CommandBarHelper.ApplicationVersion))
				about.ShowDialog();
		}

		private void _buildFunctionButton_Click(object sender, EventArgs e)
		{
			using (OptionsForm options = new OptionsForm())
				options.ShowDialog();
		}

		/// <summary>
		/// Shared by all instances for the life of the process, keyed "table.column". The shown
		/// code only adds to it and never clears it.
		/// </summary>
		private static Hashtable _columnTypes = new Hashtable();
	}
}
