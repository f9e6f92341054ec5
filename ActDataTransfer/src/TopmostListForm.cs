/*
 * Shows a borderless, always-on-top window, hidden from the taskbar, that holds one single-select
 * list of strings callers fill through PrimaryKeys. Callers add to that collection and then call
 * RefreshItems to copy it into the list. Each visibility change swaps in a new collection sorted
 * without regard to case, so a reference taken from PrimaryKeys earlier no longer tracks the
 * form's keys. Selection is read back as text through SelectedItem or as a position through
 * SelectedIndex.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Act.DataTransfer
{
	public class TopmostListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView primaryKeyList;
		private System.Windows.Forms.ColumnHeader colPrimaryKey;
		public StringCollection PrimaryKeys {get{return primaryKeys;}}
		internal int ItemHeight {get{return 18;}}
		private StringCollection primaryKeys           = new StringCollection();
		private System.ComponentModel.Container components = null;
		public TopmostListForm() {InitializeComponent();}
		/// <summary>
		/// Gets selected item
		/// </summary>
		public string SelectedItem
		{
			get
			{
				// Returns null rather than throwing when nothing is selected; with MultiSelect
				// off, index 0 is the only selection.
				if(primaryKeyList.SelectedItems.Count == 0) return null;
				return primaryKeyList.SelectedItems[0].Text;
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.primaryKeyList = new System.Windows.Forms.ListView();
			this.colPrimaryKey = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// primaryKeyList
			// 
			this.primaryKeyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.colPrimaryKey});
			this.primaryKeyList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.primaryKeyList.FullRowSelect = true;
			this.primaryKeyList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.primaryKeyList.HideSelection = false;
			this.primaryKeyList.LabelWrap = false;
			this.primaryKeyList.Location = new System.Drawing.Point(0, 0);
			this.primaryKeyList.MultiSelect = false;
			this.primaryKeyList.Name = "primaryKeyList";
			this.primaryKeyList.Size = new System.Drawing.Size(152, 136);
			this.primaryKeyList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.primaryKeyList.TabIndex = 1;
			this.primaryKeyList.View = System.Windows.Forms.View.Details;
			// 
			// colPrimaryKey
			// 
			this.colPrimaryKey.Width = 148;
			// 
			// TopmostListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(152, 136);
			this.ControlBox = false;
			this.Controls.Add(this.primaryKeyList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(128, 176);
			this.MinimizeBox = false;
			this.Name = "PrimaryKeyList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "PrimaryKeyList 3";
			this.TopMost = true;
			this.Resize += new System.EventHandler(this.PrimaryKeyList_Resize);
			this.VisibleChanged += new System.EventHandler(this.PrimaryKeyList_VisibleChanged);
			this.ResumeLayout(false);

		}
		private void PrimaryKeyList_Move(object sender, System.EventArgs e) {}
		/// <summary>
		/// Gets or sets the selected index.
		/// </summary>
		internal int SelectedIndex 
		{
			get 
			{
				// -1 means no selection, matching the null case of SelectedItem.
				if(primaryKeyList.SelectedIndices.Count == 0)
					return -1;
				return primaryKeyList.SelectedIndices[0];
			}
			set
			{
				// Only sets a selection, and with MultiSelect off the list drops the previous one;
				// an index outside the current items throws from the Items indexer.
				primaryKeyList.Items[value].Selected = true;
			}
		}
		#endregion

		private void PrimaryKeyList_Resize(object sender, System.EventArgs e) {}

		internal void RefreshItems() 
		{
			// Clearing first keeps a repeat call from duplicating rows; the list's ascending
			// Sorting orders rows as they are added.
			primaryKeyList.Items.Clear();
			foreach(string item in primaryKeys) primaryKeyList.Items.Add(item);
		}

		private void PrimaryKeyList_VisibleChanged(object sender, System.EventArgs e) 
		{
			ArrayList sortedArray = new ArrayList(primaryKeys);
			sortedArray.Sort(new CaseInsensitiveComparer());
			// Replaces the field instead of sorting in place, so PrimaryKeys returns a different
			// object afterwards.
			primaryKeys = new StringCollection();
			primaryKeys.AddRange((string[])sortedArray.ToArray(typeof(string)));
			// Leaves 20 pixels of the list width outside the column, e.g. a 152-pixel list gives a
			// 132-pixel column.
			colPrimaryKey.Width = primaryKeyList.Width - 20;
		}

		private void PrimaryKeyList_SizeChanged(object sender, System.EventArgs e) 
		{
			if(Size != primaryKeyList.Size) {
			}
		}

	}
}
