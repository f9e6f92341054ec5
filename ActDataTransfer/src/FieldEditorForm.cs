/*
 * Shows a grid of field descriptors for the record type chosen by three radio buttons, with a
 * second column holding each field's stored text or the marker "In this context", and buttons that
 * act on the selected row. The constructor checks the radio button for the current record type,
 * which raises OnRecordTypeChanged and fills the grid, and then InitGrid runs once more before the
 * double-click and Enter handlers are attached. Every handler reads the RecordType property when
 * it runs, so it works against whichever radio button is checked at that moment. Edits update only
 * the selected row's second cell rather than rebuilding the grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Act.Shared.Windows.Forms;
using Act.Framework;
using Act.Framework.MutableEntities;


namespace Act.DataTransfer
{
	public class FieldEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox recordTypeGroupBox;
		private System.Windows.Forms.RadioButton _contacts;
		private System.Windows.Forms.RadioButton _companies;
		private System.Windows.Forms.RadioButton _groups;
		private GridSearchControl _grid;
		private System.Windows.Forms.Button btnEditField;
		private System.Windows.Forms.Button btnExpression;
		private System.Windows.Forms.Button btnEditFilter;
		private System.Windows.Forms.Button btnClearExpression;
		private System.Windows.Forms.Button btnClearFilter;
		private System.Windows.Forms.Button btnSelectComparison;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Button btnEditor;
		private System.Windows.Forms.Button btnDetails;
		private System.ComponentModel.Container components = null;

		public FieldEditorForm()
		{
			InitializeComponent();


			SetRecordType();
			InitGrid();

			_grid.Grid.DoubleClick +=new EventHandler( EditCalcField_Click );
			_grid.Grid.KeyUp += new KeyEventHandler(_grid_KeyUp);
		}
		/// <summary>
		/// Refills the grid from the descriptors of the current RecordType, with GetValue producing
		/// each second-column cell, then sorts descending on that column. It runs on construction,
		/// on every record type change and after ImportEntries, so the column setup is redone each
		/// time the rows are replaced. The first column gets a third of the grid width: a grid 752
		/// wide gives a column width of 250.
		/// </summary>
		void InitGrid()
		{
      _grid.Grid.Styles.Normal.Border.Direction = C1.Win.C1FlexGrid.BorderDirEnum.Both;
      _grid.PopulateWithFormatter( CommandBarHelper.GetFieldDescriptors( RecordType ), null, new ObjectTransform( GetValue ) );
			_grid.Grid.Cols[0].Width = _grid.Grid.Size.Width / 3;
			_grid.Grid.Cols[0].Caption = "Name";
			_grid.Grid.Cols[1].Caption = "Notes";
			_grid.Grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
			_grid.Grid.Cols[0].AllowSorting = true;
			_grid.Grid.Cols[1].AllowSorting = true;

			C1.Win.C1FlexGrid.CellStyle noteStyle = _grid.Grid.Styles.Add( "CalculatedFieldNote" );
			noteStyle.ForeColor = Color.FromArgb( 200, 0, 0 );
			_grid.Grid.Cols[1].Style = noteStyle;
			_grid.Grid.Sort( C1.Win.C1FlexGrid.SortFlags.Descending, 1 );
		}
		/// <summary>
		/// Formats the second column. The value is cast to MutableEntityFieldDescriptor, so the
		/// grid must be filled with those. It returns the marker when an entry exists for this
		/// record type, and otherwise the loaded text, trimmed and with line breaks turned into
		/// spaces so it fits one cell.
		/// </summary>
		public object GetValue( object value )
		{
			MutableEntityFieldDescriptor fd = (MutableEntityFieldDescriptor)value;
			if ( CommandBarHelper.HasEntry( fd, RecordType ) )
				return "In this context";
			return CommandBarHelper.LoadState( fd, RecordType ).Text.Trim().Replace( Environment.NewLine, " " );
			
		}

		void SetRecordType()
		{
			// Detail selects the Groups button, as Group does. Any other value throws, which
			// aborts construction of the form.
			switch ( CommandBarHelper.GetCurrentRecordType() )
			{
				case RecordType.Contact:
					_contacts.Checked = true;
					break;
				case RecordType.Company:
					_companies.Checked = true;
					break;
				case RecordType.Group:
				case RecordType.Detail:
					_groups.Checked = true;
					break;
				default:
					throw new Exception( "Unknown record type" );
			}
		}

		/// <summary>
		/// Groups maps to no fixed value: it returns whatever GetRecordTypeForVersion gives. The
		/// property throws if no button is checked.
		/// </summary>
		RecordType RecordType
		{
			get
			{
				if ( _contacts.Checked )
					return RecordType.Contact;

				if ( _companies.Checked )
					return RecordType.Company;

				if ( _groups.Checked )
					return CommandBarHelper.GetRecordTypeForVersion();

				throw new Exception( "Unknown record type" );

			}
		}


    /// <summary>
    /// Enter on the grid does the same as a double-click or Edit Field. It passes a null sender and
    /// null event data, which EditCalcField_Click does not read.
    /// </summary>
    protected void _grid_KeyUp( object sender, KeyEventArgs e )
    {
      if ( e.KeyCode == Keys.Enter )
        EditCalcField_Click( null, null );
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if ( components != null )
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
   

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FieldEditorForm));
			this.recordTypeGroupBox = new System.Windows.Forms.GroupBox();
			this._groups = new System.Windows.Forms.RadioButton();
			this._companies = new System.Windows.Forms.RadioButton();
			this._contacts = new System.Windows.Forms.RadioButton();
			this._grid = new GridSearchControl();
			this.btnEditField = new System.Windows.Forms.Button();
			this.btnExpression = new System.Windows.Forms.Button();
			this.btnEditFilter = new System.Windows.Forms.Button();
			this.btnClearExpression = new System.Windows.Forms.Button();
			this.btnClearFilter = new System.Windows.Forms.Button();
			this.btnSelectComparison = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnEditor = new System.Windows.Forms.Button();
			this.btnDetails = new System.Windows.Forms.Button();
			this.recordTypeGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// recordTypeGroupBox
			// 
			this.recordTypeGroupBox.Controls.Add(this._groups);
			this.recordTypeGroupBox.Controls.Add(this._companies);
			this.recordTypeGroupBox.Controls.Add(this._contacts);
			this.recordTypeGroupBox.Location = new System.Drawing.Point(8, 8);
			this.recordTypeGroupBox.Name = "recordTypeGroupBox";
			this.recordTypeGroupBox.Size = new System.Drawing.Size(280, 48);
			this.recordTypeGroupBox.TabIndex = 7;
			this.recordTypeGroupBox.TabStop = false;
			this.recordTypeGroupBox.Text = "Record Type";
			// 
			// _groups
			// 
			this._groups.Location = new System.Drawing.Point(208, 16);
			this._groups.Name = "_groups";
			this._groups.Size = new System.Drawing.Size(64, 24);
			this._groups.TabIndex = 2;
			this._groups.Text = "Groups";
			this._groups.CheckedChanged += new System.EventHandler(this.OnRecordTypeChanged);
			// 
			// _companies
			// 
			this._companies.Location = new System.Drawing.Point(104, 16);
			this._companies.Name = "_companies";
			this._companies.Size = new System.Drawing.Size(88, 24);
			this._companies.TabIndex = 1;
			this._companies.Text = "Companies";
			this._companies.CheckedChanged += new System.EventHandler(this.OnRecordTypeChanged);
			// 
			// _contacts
			// 
			this._contacts.Location = new System.Drawing.Point(8, 16);
			this._contacts.Name = "_contacts";
			this._contacts.Size = new System.Drawing.Size(80, 24);
			this._contacts.TabIndex = 0;
			this._contacts.Text = "Contacts";
			this._contacts.CheckedChanged += new System.EventHandler(this.OnRecordTypeChanged);
			// 
			// _grid
			// 
			this._grid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this._grid.Location = new System.Drawing.Point(8, 64);
			this._grid.Name = "_grid";
			this._grid.Size = new System.Drawing.Size(752, 680);
			this._grid.TabIndex = 0;
			// 
			// btnEditField
			// 
			this.btnEditField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEditField.Location = new System.Drawing.Point(592, 16);
			this.btnEditField.Name = "btnEditField";
			this.btnEditField.Size = new System.Drawing.Size(80, 40);
			this.btnEditField.TabIndex = 10;
			this.btnEditField.Text = "Edit Field";
			this.btnEditField.Click += new System.EventHandler(this.EditCalcField_Click);
			// 
			// btnExpression
			// 
			this.btnExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnExpression.Location = new System.Drawing.Point(296, 16);
			this.btnExpression.Name = "btnExpression";
			this.btnExpression.Size = new System.Drawing.Size(200, 40);
			this.btnExpression.TabIndex = 8;
			this.btnExpression.Text = "Edit Expression";
			this.btnExpression.Click += new System.EventHandler(this.btnEditExpression_Click);
			// 
			// btnEditFilter
			// 
			this.btnEditFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEditFilter.Location = new System.Drawing.Point(504, 16);
			this.btnEditFilter.Name = "btnEditFilter";
			this.btnEditFilter.Size = new System.Drawing.Size(80, 40);
			this.btnEditFilter.TabIndex = 9;
			this.btnEditFilter.Text = "Edit Filter";
			this.btnEditFilter.Click += new System.EventHandler(this.btnEditFilter_Click);
			// 
			// btnClearExpression
			// 
			this.btnClearExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClearExpression.Location = new System.Drawing.Point(432, 752);
			this.btnClearExpression.Name = "btnClearExpression";
			this.btnClearExpression.Size = new System.Drawing.Size(160, 32);
			this.btnClearExpression.TabIndex = 5;
			this.btnClearExpression.Text = "Clear Field Expression";
			this.btnClearExpression.Click += new System.EventHandler(this.btnClearExpression_Click);
			// 
			// btnClearFilter
			// 
			this.btnClearFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClearFilter.Location = new System.Drawing.Point(600, 752);
			this.btnClearFilter.Name = "btnClearFilter";
			this.btnClearFilter.Size = new System.Drawing.Size(160, 32);
			this.btnClearFilter.TabIndex = 6;
			this.btnClearFilter.Text = "Clear Comparison";
			this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
			// 
			// btnSelectComparison
			// 
			this.btnSelectComparison.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectComparison.Location = new System.Drawing.Point(680, 16);
			this.btnSelectComparison.Name = "btnSelectComparison";
			this.btnSelectComparison.Size = new System.Drawing.Size(80, 40);
			this.btnSelectComparison.TabIndex = 11;
			this.btnSelectComparison.Text = "Comparison";
			this.btnSelectComparison.Click += new System.EventHandler(this.btnSelectComparison_Click);
			// 
			// btnImport
			// 
			this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImport.Location = new System.Drawing.Point(328, 752);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(96, 32);
			this.btnImport.TabIndex = 4;
			this.btnImport.Text = "Data Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnExport
			// 
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnExport.Location = new System.Drawing.Point(200, 752);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(80, 32);
			this.btnExport.TabIndex = 3;
			this.btnExport.Text = "Data Export";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnEditor
			// 
			this.btnEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnEditor.Location = new System.Drawing.Point(8, 752);
			this.btnEditor.Name = "btnEditor";
			this.btnEditor.Size = new System.Drawing.Size(64, 32);
			this.btnEditor.TabIndex = 1;
			this.btnEditor.Text = "Editor";
			this.btnEditor.Click += new System.EventHandler(this.btnEditor_Click);
			// 
			// btnDetails
			// 
			this.btnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDetails.Location = new System.Drawing.Point(80, 752);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(112, 32);
			this.btnDetails.TabIndex = 2;
			this.btnDetails.Text = "Documentation";
			this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
			// 
			// FieldEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(768, 788);
			this.Controls.Add(this.btnDetails);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnEditor);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnSelectComparison);
			this.Controls.Add(this.btnClearFilter);
			this.Controls.Add(this.btnClearExpression);
			this.Controls.Add(this.btnEditFilter);
			this.Controls.Add(this.btnExpression);
			this.Controls.Add(this.btnEditField);
			this.Controls.Add(this._grid);
			this.Controls.Add(this.recordTypeGroupBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(776, 300);
			this.Name = "CalcFieldAdmin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Calculated Fields";
			this.recordTypeGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Opens the formula dialog for the selected descriptor and, on OK, writes new
		/// second-column text into the current grid row only. The note is trimmed, put on one line
		/// and cut to 500 characters, so a 620-character formula keeps its first 500. If an entry
		/// exists for the record type, the marker is shown instead, matching GetValue. Exceptions
		/// from the dialog or the update are shown as a message.
		/// </summary>
		void EditCalcField_Click(object sender, EventArgs e)
		{
			MutableEntityFieldDescriptor fd = (MutableEntityFieldDescriptor)_grid.SelectedValue;
			if ( fd == null )
			{
				CommandBarHelper.ShowInfo( "Please select a calculated field first." );
				return;
			}

			try
			{
				FormulaEditorForm editor = new FormulaEditorForm(RecordType, fd);

				if ( editor.ShowDialog() != DialogResult.OK )
					return;

				string note = editor.Formula.Trim().Replace( Environment.NewLine, " " );
				if ( note != null && note.Length > 500 )
				  note = note.Substring(0, 500);

				if ( CommandBarHelper.HasEntry( fd, RecordType ) )
					_grid.Grid.SetData( _grid.Grid.Row, 1, "In this context" );
				else
					_grid.Grid.SetData( _grid.Grid.Row, 1, note );
			}
			catch ( Exception ex )
			{
				CommandBarHelper.ShowInfo(ex.Message);
			}
		}

		/// <summary>
		/// Checking one radio button unchecks the other, and both raise this event, so one switch
		/// rebuilds the grid twice.
		/// </summary>
		private void OnRecordTypeChanged(object sender, System.EventArgs e)
		{
		  InitGrid();
    }

		private void btnEditExpression_Click(object sender, System.EventArgs e)
		{
			// On OK, refreshes records of the current type using the view chosen in the dialog.
			RecordTypeDialog form = new RecordTypeDialog( RecordType );
			if ( form.ShowDialog() == DialogResult.OK ) 
				CommandBarHelper.RefreshRecordFull( RecordType, form.GetSelectedView(), true, true );
		}

		private void btnClearExpression_Click( object sender, System.EventArgs e )
		{
			CommandBarHelper.ExportSchema();
		}

		private void btnClearFilter_Click( object sender, System.EventArgs e )
		{
			// The grid is rebuilt after the import so the second column shows the new entries.
			CommandBarHelper.ImportEntries();
			InitGrid();
		}

		private void btnEditFilter_Click( object sender, System.EventArgs e )
		{
			
			MutableEntityFieldDescriptor fd = (MutableEntityFieldDescriptor)_grid.SelectedValue;
			if ( fd == null )
			{
				CommandBarHelper.ShowInfo( "Please select a calculated field first." );
				return;
			}
			else
				CommandBarHelper.EditField( fd, RecordType );
		}

		/// <summary>
		/// After a Yes answer (Yes is the default button), stores an empty PromptOption for the
		/// field and blanks the selected row's second cell. It then clears the field property named
		/// "RecordTypeComparer-" plus the record type name, such as "RecordTypeComparer-Contact".
		/// Errors are shown with the full exception text.
		/// </summary>
		private void btnSelectComparison_Click(object sender, System.EventArgs e)
		{
			MutableEntityFieldDescriptor fd = (MutableEntityFieldDescriptor)_grid.SelectedValue;
			if ( fd == null )
			{
				CommandBarHelper.ShowInfo( "Please select a calculated field first." );
				return;
			}

			System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(
				CommandBarHelper.Application,
				"Only @ActField descriptors should be used in comparison filters. Continue with " + fd.DisplayName + "?",
				CommandBarHelper.ApplicationTitle,
				System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Question,
				System.Windows.Forms.MessageBoxDefaultButton.Button1 );
			if ( result == DialogResult.No )
				return;

			try
			{
				PromptOption option = new PromptOption( "", true );
				CommandBarHelper.StoreState( fd, option, RecordType, false, CommandBarHelper.SaveTarget.Default2 );
				_grid.Grid.SetData( _grid.Grid.Row, 1, "" );
				CommandBarHelper.SetFieldProperty( fd, "RecordTypeComparer-" + RecordType.ToString(), "" );
			}
			catch (Exception ex )
			{
				CommandBarHelper.ShowInfoDialog( ex.ToString() );
			}

		}

		private void btnImport_Click(object sender, System.EventArgs e)
		{
			OptionsForm options = new OptionsForm();
			options.ShowDialog();
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("https://docs.example/calculated-fields/details");
		}

		private void btnEditor_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("https://docs.example/calculated-fields/editor");
		}

		private void btnDetails_Click(object sender, System.EventArgs e)
		{
			// Starts an executable that sits in the same directory as the running assembly.
			string executableDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			System.Diagnostics.Process.Start(executableDirectory + @"\SNVP.exe");
		}
	}
}
