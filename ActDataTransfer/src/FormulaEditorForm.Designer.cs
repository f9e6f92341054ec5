using System;
using System.Drawing;
using Act.Framework;
using System.Windows.Forms;

namespace Act.DataTransfer
{
	public partial class FormulaEditorForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.Container components = null;

        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code

		#region fields
		private Button _insertFieldButton;
		private Button _okButton;
		private Button _cancelButton;
		private Button _saveButton;

        private RecordType _selectedRecordType;

        private GridSearchControl _calculatedFieldGrid;
		private Button _seeFieldButton;
		private GroupBox operatorsGroupBox;
		private Button _addButton;
		private Button _multiplyButton;
		private GroupBox functionsGroupBox;
		private Button _addOperatorButton;
		private ComboBox _operatorComboBox;
		private Button _addFunctionButton;
		private ComboBox _functionComboBox;
		private Label _lookupFieldNameLabel;
		private Label _fieldTypeLabel;
		private GroupBox formulaGroupBox;
		private FormulaTextBox _textBox;
		private CheckBox _createIndexDBFieldCheckBox;
		private Button _subtractButton;
		private Button _divideButton;
		private Button _equalToButton;
		private CheckBox _createIndexMutableEntityFieldCheckBox;
		private Button _helpButton;
		private Button _manualButton;
		private CheckBox _orphanFieldCheckBox;
		private CheckBox _lockFieldCheckBox;
		private System.Windows.Forms.TextBox _passwordTextBox;
		private System.Windows.Forms.Button _eyeOpenButton;
		private Button _aboutButton;
		private Button _buildFunctionButton;
		#endregion

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormulaEditorForm));
			this._insertFieldButton = new System.Windows.Forms.Button();
			_okButton = new System.Windows.Forms.Button();
			_cancelButton = new System.Windows.Forms.Button();
			_saveButton = new System.Windows.Forms.Button();
			this._calculatedFieldGrid = new GridSearchControl();
			_seeFieldButton = new System.Windows.Forms.Button();
			operatorsGroupBox = new System.Windows.Forms.GroupBox();
			this._equalToButton = new System.Windows.Forms.Button();
			_divideButton = new System.Windows.Forms.Button();
			_subtractButton = new System.Windows.Forms.Button();
			this._multiplyButton = new System.Windows.Forms.Button();
			this._addButton = new System.Windows.Forms.Button();
			functionsGroupBox = new System.Windows.Forms.GroupBox();
			this._addOperatorButton = new System.Windows.Forms.Button();
			this._operatorComboBox = new System.Windows.Forms.ComboBox();
			this._addFunctionButton = new System.Windows.Forms.Button();
			this._functionComboBox = new System.Windows.Forms.ComboBox();
			_lookupFieldNameLabel = new System.Windows.Forms.Label();
			_fieldTypeLabel = new System.Windows.Forms.Label();
			formulaGroupBox = new System.Windows.Forms.GroupBox();
			_eyeOpenButton = new System.Windows.Forms.Button();
			_passwordTextBox = new System.Windows.Forms.TextBox();
			this._lockFieldCheckBox = new System.Windows.Forms.CheckBox();
			this._orphanFieldCheckBox = new System.Windows.Forms.CheckBox();
			this._createIndexMutableEntityFieldCheckBox = new System.Windows.Forms.CheckBox();
			this._createIndexDBFieldCheckBox = new System.Windows.Forms.CheckBox();
			this._textBox = new FormulaTextBox();
			_helpButton = new System.Windows.Forms.Button();
			_manualButton = new System.Windows.Forms.Button();
			_aboutButton = new System.Windows.Forms.Button();
			this._buildFunctionButton = new System.Windows.Forms.Button();
			operatorsGroupBox.SuspendLayout();
			functionsGroupBox.SuspendLayout();
			formulaGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _insertFieldButton
			// 
			this._insertFieldButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._insertFieldButton.Location = new System.Drawing.Point(8, 48);
			this._insertFieldButton.Name = "_insertFieldButton";
			this._insertFieldButton.Size = new System.Drawing.Size(280, 24);
			this._insertFieldButton.TabIndex = 9;
			this._insertFieldButton.Text = "Insert Selected Field";
			this._insertFieldButton.Click += new System.EventHandler(this._insertFieldButton_Click);
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._okButton.Location = new System.Drawing.Point(824, 465);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(104, 32);
			this._okButton.TabIndex = 8;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(712, 465);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(104, 32);
			this._cancelButton.TabIndex = 7;
			this._cancelButton.Text = "Cancel";
			// 
			// _saveButton
			// 
			this._saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._saveButton.Location = new System.Drawing.Point(600, 465);
			this._saveButton.Name = "_saveButton";
			this._saveButton.Size = new System.Drawing.Size(104, 32);
			this._saveButton.TabIndex = 6;
			this._saveButton.Text = "Save and Close";
			this._saveButton.Click += new System.EventHandler(this._saveButton_Click);
			// 
			// _calculatedFieldGrid
			// 
			this._calculatedFieldGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this._calculatedFieldGrid.Location = new System.Drawing.Point(8, 80);
			this._calculatedFieldGrid.Name = "_calculatedFieldGrid";
			this._calculatedFieldGrid.Size = new System.Drawing.Size(280, 377);
			this._calculatedFieldGrid.TabIndex = 10;
			// 
			// _seeFieldButton
			// 
			this._seeFieldButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._seeFieldButton.Location = new System.Drawing.Point(8, 465);
			this._seeFieldButton.Name = "_seeFieldButton";
			this._seeFieldButton.Size = new System.Drawing.Size(72, 32);
			this._seeFieldButton.TabIndex = 1;
			this._seeFieldButton.Text = "See Field";
			this._seeFieldButton.Click += new System.EventHandler(this._seeFieldButton_Click);
			// 
			// operatorsGroupBox
			// 
			this.operatorsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.operatorsGroupBox.Controls.Add(this._equalToButton);
			this.operatorsGroupBox.Controls.Add(_divideButton);
			this.operatorsGroupBox.Controls.Add(_subtractButton);
			this.operatorsGroupBox.Controls.Add(this._multiplyButton);
			this.operatorsGroupBox.Controls.Add(this._addButton);
			this.operatorsGroupBox.Location = new System.Drawing.Point(296, 40);
			this.operatorsGroupBox.Name = "operatorsGroupBox";
			this.operatorsGroupBox.Size = new System.Drawing.Size(632, 80);
			this.operatorsGroupBox.TabIndex = 11;
			this.operatorsGroupBox.TabStop = false;
			this.operatorsGroupBox.Text = "Operators";
			// 
			// _equalToButton
			// 
			this._equalToButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._equalToButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._equalToButton.Location = new System.Drawing.Point(248, 48);
			this._equalToButton.Name = "_equalToButton";
			this._equalToButton.Size = new System.Drawing.Size(376, 24);
			this._equalToButton.TabIndex = 4;
			this._equalToButton.Text = "Equal To (=)";
			this._equalToButton.Click += new System.EventHandler(this._equalToButton_Click);
			// 
			// _divideButton
			// 
			this._divideButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._divideButton.Location = new System.Drawing.Point(8, 48);
			this._divideButton.Name = "_divideButton";
			this._divideButton.Size = new System.Drawing.Size(112, 24);
			this._divideButton.TabIndex = 2;
			this._divideButton.Text = "Divides By (/)";
			this._divideButton.Click += new System.EventHandler(this._divideButton_Click);
			// 
			// _subtractButton
			// 
			this._subtractButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._subtractButton.Location = new System.Drawing.Point(128, 48);
			this._subtractButton.Name = "_subtractButton";
			this._subtractButton.Size = new System.Drawing.Size(112, 24);
			this._subtractButton.TabIndex = 3;
			this._subtractButton.Text = "Subtracts By (-)";
			this._subtractButton.Click += new System.EventHandler(this._subtractButton_Click);
			// 
			// _multiplyButton
			// 
			this._multiplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._multiplyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._multiplyButton.Location = new System.Drawing.Point(248, 16);
			this._multiplyButton.Name = "_multiplyButton";
			this._multiplyButton.Size = new System.Drawing.Size(376, 24);
			this._multiplyButton.TabIndex = 1;
			this._multiplyButton.Text = "Multiplies By (*)";
			this._multiplyButton.Click += new System.EventHandler(this._multiplyButton_Click);
			// 
			// _addButton
			// 
			this._addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._addButton.Location = new System.Drawing.Point(8, 16);
			this._addButton.Name = "_addButton";
			this._addButton.Size = new System.Drawing.Size(232, 24);
			this._addButton.TabIndex = 0;
			this._addButton.Text = "Adds To (+)";
			this._addButton.Click += new System.EventHandler(this._addButton_Click);
			// 
			// functionsGroupBox
			// 
			this.functionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.functionsGroupBox.Controls.Add(this._addOperatorButton);
			this.functionsGroupBox.Controls.Add(this._operatorComboBox);
			this.functionsGroupBox.Controls.Add(this._addFunctionButton);
			this.functionsGroupBox.Controls.Add(this._functionComboBox);
			this.functionsGroupBox.Location = new System.Drawing.Point(296, 128);
			this.functionsGroupBox.Name = "functionsGroupBox";
			this.functionsGroupBox.Size = new System.Drawing.Size(632, 48);
			this.functionsGroupBox.TabIndex = 12;
			this.functionsGroupBox.TabStop = false;
			this.functionsGroupBox.Text = "Functions";
			// 
			// _addOperatorButton
			// 
			this._addOperatorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._addOperatorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._addOperatorButton.Location = new System.Drawing.Point(512, 16);
			this._addOperatorButton.Name = "_addOperatorButton";
			this._addOperatorButton.Size = new System.Drawing.Size(112, 24);
			this._addOperatorButton.TabIndex = 3;
			this._addOperatorButton.Text = "Insert Operator";
			this._addOperatorButton.Click += new System.EventHandler(this._addOperatorButton_Click);
			// 
			// _operatorComboBox
			// 
			this._operatorComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._operatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._operatorComboBox.ItemHeight = 16;
			this._operatorComboBox.Items.AddRange(new object[] {
				"+",
				"-",
				"*",
				"/",
				"%",
				"=",
				"<>",
				"!=",
				"<",
				">",
				"<=",
				">=",
				"AND",
				"OR",
				"NOT",
				"LIKE",
				"NOT LIKE",
				"IN",
				"NOT IN",
				"IS NULL",
				"IS NOT NULL",
				"BETWEEN",
				"&",
				"|"});
			this._operatorComboBox.Location = new System.Drawing.Point(360, 16);
			this._operatorComboBox.Name = "_operatorComboBox";
			this._operatorComboBox.Size = new System.Drawing.Size(144, 24);
			this._operatorComboBox.TabIndex = 2;
			// 
			// _addFunctionButton
			// 
			this._addFunctionButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._addFunctionButton.Location = new System.Drawing.Point(248, 16);
			this._addFunctionButton.Name = "_addFunctionButton";
			this._addFunctionButton.Size = new System.Drawing.Size(104, 24);
			this._addFunctionButton.TabIndex = 1;
			this._addFunctionButton.Text = "Insert Function";
			this._addFunctionButton.Click += new System.EventHandler(this._addFunctionButton_Click);
			// 
			// _functionComboBox
			// 
			this._functionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._functionComboBox.ForeColor = System.Drawing.Color.Magenta;
			this._functionComboBox.ItemHeight = 16;
			this._functionComboBox.Items.AddRange(new object[] {
				"ABS",
				"ACOS",
				"ASCII",
				"ASIN",
				"ATAN",
				"CAST",
				"CASE",
				"CEILING",
				"CHR",
				"COALESCE",
				"CONCAT",
				"COS",
				"COT",
				"DAY",
				"DEGREES",
				"EXP",
				"FLOOR",
				"IIF",
				"INSTR",
				"ISNULL",
				"LCASE",
				"LEFT",
				"LEN",
				"LOG",
				"LOWER",
				"LTRIM",
				"MODULUS",
				"MONTH",
				"MONTHNAME",
				"NULLIF",
				"NVL",
				"NVL2",
				"POWER",
				"PI",
				"RAND",
				"REPLACE",
				"REVERSE",
				"RIGHT",
				"ROUND",
				"RTRIM",
				"SIGN",
				"SIN",
				"SPACE",
				"SQUARE",
				"SQRT",
				"STUFF",
				"SUBSTR",
				"SUM",
				"TAN",
				"TO_CHAR",
				"TO_DATE",
				"TO_NUMBER",
				"TRUNCATE",
				"UCASE",
				"UPPER",
				"USERNAME",
				"WEEK",
				"YEAR"});
			this._functionComboBox.Location = new System.Drawing.Point(8, 16);
			this._functionComboBox.Name = "_functionComboBox";
			this._functionComboBox.Size = new System.Drawing.Size(232, 24);
			this._functionComboBox.Sorted = true;
			this._functionComboBox.TabIndex = 0;
			// 
			// _lookupFieldNameLabel
			// 
			this._lookupFieldNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._lookupFieldNameLabel.CausesValidation = false;
			this._lookupFieldNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this._lookupFieldNameLabel.Location = new System.Drawing.Point(8, 8);
			this._lookupFieldNameLabel.Name = "_lookupFieldNameLabel";
			this._lookupFieldNameLabel.Size = new System.Drawing.Size(528, 24);
			this._lookupFieldNameLabel.TabIndex = 13;
			this._lookupFieldNameLabel.Text = "Field:";
			this._lookupFieldNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _fieldTypeLabel
			// 
			this._fieldTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._fieldTypeLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._fieldTypeLabel.CausesValidation = false;
			this._fieldTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this._fieldTypeLabel.Location = new System.Drawing.Point(544, 8);
			this._fieldTypeLabel.Name = "_fieldTypeLabel";
			this._fieldTypeLabel.Size = new System.Drawing.Size(384, 24);
			this._fieldTypeLabel.TabIndex = 14;
			this._fieldTypeLabel.Text = "What";
			this._fieldTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// formulaGroupBox
			// 
			this.formulaGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.formulaGroupBox.Controls.Add(_eyeOpenButton);
			this.formulaGroupBox.Controls.Add(this._passwordTextBox);
			this.formulaGroupBox.Controls.Add(this._lockFieldCheckBox);
			this.formulaGroupBox.Controls.Add(this._orphanFieldCheckBox);
			this.formulaGroupBox.Controls.Add(this._createIndexMutableEntityFieldCheckBox);
			this.formulaGroupBox.Controls.Add(this._createIndexDBFieldCheckBox);
			this.formulaGroupBox.Controls.Add(this._textBox);
			this.formulaGroupBox.Location = new System.Drawing.Point(296, 176);
			this.formulaGroupBox.Name = "formulaGroupBox";
			this.formulaGroupBox.Size = new System.Drawing.Size(632, 279);
			this.formulaGroupBox.TabIndex = 0;
			this.formulaGroupBox.TabStop = false;
			this.formulaGroupBox.Text = "Enter The Calculated Field Below";
			// 
			// _eyeOpenButton
			// 
			this._eyeOpenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._eyeOpenButton.Enabled = false;
			this._eyeOpenButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._eyeOpenButton.Location = new System.Drawing.Point(416, 248);
			this._eyeOpenButton.Name = "_eyeOpenButton";
			this._eyeOpenButton.Size = new System.Drawing.Size(208, 24);
			this._eyeOpenButton.TabIndex = 6;
			this._eyeOpenButton.Text = "Show or Hide your password";
			this._eyeOpenButton.Click += new System.EventHandler(this._eyeOpenButton_Click);
			// 
			// _passwordTextBox
			// 
			this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._passwordTextBox.Enabled = false;
			this._passwordTextBox.Location = new System.Drawing.Point(208, 248);
			this._passwordTextBox.Name = "_passwordTextBox";
			this._passwordTextBox.PasswordChar = '*';
			this._passwordTextBox.Size = new System.Drawing.Size(200, 22);
			this._passwordTextBox.TabIndex = 5;
			this._passwordTextBox.Text = "";
			// 
			// _lockFieldCheckBox
			// 
			this._lockFieldCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._lockFieldCheckBox.Location = new System.Drawing.Point(8, 248);
			this._lockFieldCheckBox.Name = "_lockFieldCheckBox";
			this._lockFieldCheckBox.Size = new System.Drawing.Size(200, 24);
			this._lockFieldCheckBox.TabIndex = 4;
			this._lockFieldCheckBox.Text = "Lock This Calculated Field";
			this._lockFieldCheckBox.CheckedChanged += new System.EventHandler(this._lockFieldCheckBox_CheckedChanged);
			// 
			// _orphanFieldCheckBox
			// 
			this._orphanFieldCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._orphanFieldCheckBox.Location = new System.Drawing.Point(8, 176);
			this._orphanFieldCheckBox.Name = "_orphanFieldCheckBox";
			this._orphanFieldCheckBox.Size = new System.Drawing.Size(616, 24);
			this._orphanFieldCheckBox.TabIndex = 1;
			this._orphanFieldCheckBox.Text = "This Formula is a Reference (Orphaned) Field - Contains Help References Only";
			// 
			// _createIndexMutableEntityFieldCheckBox
			// 
			this._createIndexMutableEntityFieldCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._createIndexMutableEntityFieldCheckBox.Location = new System.Drawing.Point(8, 200);
			this._createIndexMutableEntityFieldCheckBox.Name = "_createIndexMutableEntityFieldCheckBox";
			this._createIndexMutableEntityFieldCheckBox.Size = new System.Drawing.Size(616, 24);
			this._createIndexMutableEntityFieldCheckBox.TabIndex = 2;
			this._createIndexMutableEntityFieldCheckBox.Text = "Create an Index of this Virtual Field and Save This Field Value as a Virtual Colu" +
				"mn in the Database";
			// 
			// _createIndexDBFieldCheckBox
			// 
			this._createIndexDBFieldCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._createIndexDBFieldCheckBox.Location = new System.Drawing.Point(8, 224);
			this._createIndexDBFieldCheckBox.Name = "_createIndexDBFieldCheckBox";
			this._createIndexDBFieldCheckBox.Size = new System.Drawing.Size(616, 24);
			this._createIndexDBFieldCheckBox.TabIndex = 3;
			this._createIndexDBFieldCheckBox.Text = "Create an Image of this Virtual Field in the Database using a Static Database Art" +
				"efact (SQL VIEW)\nTHIS SETUP REQUIRES DIRECT DATABASE SUPPORT";
			// 
			// _textBox
			// 
			this._textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._textBox.DisableEnterKey = false;
			this._textBox.DetectUrls = false;
			this._textBox.DisableTabKey = false;
			this._textBox.Location = new System.Drawing.Point(8, 24);
			this._textBox.MaxUndoLevels = 50;
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(616, 152);
			this._textBox.TabIndex = 0;
			this._textBox.Text = "";
			// 
			// _helpButton
			// 
			this._helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._helpButton.Location = new System.Drawing.Point(208, 465);
			this._helpButton.Name = "_helpButton";
			this._helpButton.Size = new System.Drawing.Size(80, 32);
			this._helpButton.TabIndex = 3;
			this._helpButton.Text = "Help";
			this._helpButton.Click += new System.EventHandler(this._helpButton_Click);
			// 
			// _manualButton
			// 
			this._manualButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._manualButton.Location = new System.Drawing.Point(88, 465);
			this._manualButton.Name = "_manualButton";
			this._manualButton.Size = new System.Drawing.Size(112, 32);
			this._manualButton.TabIndex = 2;
			this._manualButton.Text = "User Manual";
			this._manualButton.Click += new System.EventHandler(this._manualButton_Click);
			// 
			// _aboutButton
			// 
			this._aboutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._aboutButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._aboutButton.ForeColor = System.Drawing.Color.Red;
			this._aboutButton.Location = new System.Drawing.Point(296, 465);
			this._aboutButton.Name = "_aboutButton";
			this._aboutButton.Size = new System.Drawing.Size(88, 32);
			this._aboutButton.TabIndex = 4;
			this._aboutButton.Text = "About";
			this._aboutButton.Click += new System.EventHandler(this._aboutButton_Click);
            // 
            // _buildFunctionButton
            // 
            this._buildFunctionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._buildFunctionButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._buildFunctionButton.ForeColor = System.Drawing.Color.Blue;
			this._buildFunctionButton.Location = new System.Drawing.Point(392, 465);
			this._buildFunctionButton.Name = "_buildFunctionButton";
			this._buildFunctionButton.Size = new System.Drawing.Size(88, 32);
			this._buildFunctionButton.TabIndex = 5;
			this._buildFunctionButton.Text = "Config    Helper";
			this._buildFunctionButton.Click += new System.EventHandler(this._buildFunctionButton_Click);
			// 
			// FormulaEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            base.ClientSize = new System.Drawing.Size(936, 508);
			this.Controls.Add(this._buildFunctionButton);
			this.Controls.Add(_aboutButton);
			this.Controls.Add(_manualButton);
			this.Controls.Add(_helpButton);
			this.Controls.Add(this.formulaGroupBox);
			this.Controls.Add(_fieldTypeLabel);
			this.Controls.Add(this.functionsGroupBox);
			this.Controls.Add(this.operatorsGroupBox);
			this.Controls.Add(_seeFieldButton);
			this.Controls.Add(this._calculatedFieldGrid);
			this.Controls.Add(_saveButton);
			this.Controls.Add(_cancelButton);
			this.Controls.Add(_okButton);
			this.Controls.Add(this._insertFieldButton);
			this.Controls.Add(_lookupFieldNameLabel);
			this.Icon = (System.Drawing.Icon)resources.GetObject("CalculatedField.Ico");
			this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(944, 460);
            this.Name = "FormulaEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = CommandBarHelper.ApplicationTitle + " - " + CommandBarHelper.ApplicationVersion + " - Calculated Field";
			this.operatorsGroupBox.ResumeLayout(false);
			this.functionsGroupBox.ResumeLayout(false);
			this.formulaGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
