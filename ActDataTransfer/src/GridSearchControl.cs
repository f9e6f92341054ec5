/*
 * A Windows Forms user control pairs a search text box with a read-only, whole-row-select
 * C1FlexGrid list. Populate fills the grid from an object array, skipping one excluded item,
 * optionally filling a second column from a formatter, then sorts on the first column. Each
 * ordinary key typed in the box runs FindAndSelect, which selects and scrolls to a matching row
 * and, with auto-complete on, writes that row's value back into the box. Enter or a double-click
 * in the grid copies the current row's value into the box. PopulateWithFormatter has to store the
 * formatter before calling Populate, because Populate reads it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace Act.DataTransfer
{
    public class GridSearchControl : System.Windows.Forms.UserControl
    {
        private C1.Win.C1FlexGrid.C1FlexGrid grid;
        private System.Windows.Forms.TextBox searchTextBox;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// When true, FindAndSelect replaces the box text with the matched value and selects the
        /// part the user has not typed.
        /// </summary>
        private bool _autoComplete = true;
        /// <summary>
        /// Set only by PopulateWithFormatter and never cleared, so a later plain Populate still
        /// fills the second column.
        /// </summary>
        private ObjectTransform _formatter = null;

        public GridSearchControl()
        {
            InitializeComponent();

            grid.ExtendLastCol = true;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoResize = false;
            this.grid.BackColor = System.Drawing.SystemColors.Window;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.grid.ColumnInfo = "";
            this.grid.EditOptions = C1.Win.C1FlexGrid.EditFlags.None;
            this.grid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(0, 24);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WithFocus;
            this.grid.ShowCursor = true;
            this.grid.Size = new System.Drawing.Size(304, 432);
            this.grid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Ultra Flat");
            this.grid.TabIndex = 1;
            this.grid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Grid_KeyUp);
            this.grid.DoubleClick += new System.EventHandler(this.Grid_DoubleClick);
            // 
            // searchTextBox
            // 
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.Location = new System.Drawing.Point(0, 0);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(304, 22);
            this.searchTextBox.TabIndex = 0;
            this.searchTextBox.Text = "";
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchTextBox_KeyUp);
            // 
            // GridSearchControl
            // 
            this.Controls.Add(this.grid);
            this.Controls.Add(this.searchTextBox);
            this.Name = "GridSearchControl";
            this.Size = new System.Drawing.Size(304, 456);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }

        public void PopulateWithFormatter( object[] items, object excludedItem, ObjectTransform formatter)
        {
            _formatter = formatter;
            Populate( items, excludedItem);
            grid.Cols[1].Visible = true;
            // Overrides the width Populate set, e.g. a 304-pixel grid gives 304*2/3-30 = 172.
            grid.Cols[0].Width = this.grid.Size.Width * 2 / 3 - 30;
            grid.Styles.Normal.ForeColor = System.Drawing.Color.DarkBlue;
        }

        public void Populate( object[] items, object excludedItem)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            grid.Redraw = false;
            // Row 0 is the fixed header row and is kept; with only that row, nothing is removed.
            grid.Rows.RemoveRange(1, grid.Rows.Count - 1);

            // The column never shrinks here: for width 304 it is at least (304-12)/2 = 146.
            grid.Cols[0].Width = System.Math.Max( grid.Cols[0].Width, ( this.grid.Size.Width - 12) / 2);
            grid.ExtendLastCol = true;
            foreach( object item in items )
            {
                // Every entry in items must be non-null, since Equals is called on it.
                if( item.Equals( excludedItem ) )
                    continue;
                
                object firstColumn = item;
                object secondColumn = null;

                if( _formatter != null )
                    secondColumn = _formatter(item);
                
                // A string longer than 500 characters is cut to its first 500, after which the
                // loop exits; non-string values pass through unchanged.
                if( null != secondColumn ) 
                    while( secondColumn is string )
                    {
                        if( secondColumn.ToString().Length <= 500 )
                            break;
                        secondColumn = secondColumn.ToString().Substring( 0, 500 );
                    }

                grid.AddItem(new object[]{firstColumn, secondColumn});
            }

            grid.Sort(SortFlags.Ascending, 0);

            grid.Redraw = true;
            // Clearing the cursor makes SelectedValue return null until a match or click selects a
            // row.
            grid.Row = -1;
            
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            grid.Font = new System.Drawing.Font("Tahoma",  8);
            
            // Reapplies the current search text so the selection follows the new data.
            FindAndSelect(searchTextBox.Text);
            searchTextBox.Focus();
        }

        private void SearchTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if( e.Alt || e.Control )
                return;

            switch( e.KeyCode )
            {
                // Modifier, navigation and editing keys do not search; excluding Back and Delete
                // lets the user erase an auto-completed tail without it being filled in again.
                case System.Windows.Forms.Keys.Shift:
                case System.Windows.Forms.Keys.ShiftKey:
                case System.Windows.Forms.Keys.ControlKey:
                case System.Windows.Forms.Keys.Control:
                case System.Windows.Forms.Keys.Cancel:
                case System.Windows.Forms.Keys.Back:
                case System.Windows.Forms.Keys.Tab:
                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Home:
                case System.Windows.Forms.Keys.End:
                case System.Windows.Forms.Keys.Insert:
                case System.Windows.Forms.Keys.Delete:
                case System.Windows.Forms.Keys.Escape:
                {
                    return;
                }
                // Enter drops the text selection and hands focus to the grid.
                case System.Windows.Forms.Keys.Enter:
                {
                    this.searchTextBox.Select(0, 0);
                    this.grid.Focus();
                    return;
                }
            }

            FindAndSelect(searchTextBox.Text);
        }

        private void FindAndSelect(string text)
        {
            // Empty text leaves the current selection as it is.
            if (text.Length == 0)
                return;

            int row = grid.FindRow(text, 1, 0, false, false, true);
            if (row < 0) 
                return;
            int length = text.Length;
            grid.Select(row, 0);

            // A match on the top or last visible row scrolls by half the visible rows, e.g. TopRow
            // 20 and BottomRow 40 move TopRow to 10 or 30; an exception from setting TopRow is
            // logged and ignored.
            if(row == grid.TopRow)
            {
                try
                {
                    grid.TopRow -= (grid.BottomRow -
                        grid.TopRow) / 2;
                }
                catch (System.Exception ex)
                {
                    CommandBarHelper.LogDebug( ex.ToString() );
                }
            }
            else
                if(row + 1 == grid.BottomRow)
                {
                    try
                    {
                        grid.TopRow += (grid.BottomRow -
                            grid.TopRow) / 2;
                    }
                    catch (System.Exception ex)
                    {
                        CommandBarHelper.LogDebug( ex.ToString() );
                    }
                }

            if( !_autoComplete )
                return;
            
            // Typing "abc" that matches "abcdef" puts "abcdef" in the box with "def" selected, so
            // the next keystroke replaces the tail.
            searchTextBox.Text = grid.GetData(
                row, 0).ToString();
            searchTextBox.Select(length, searchTextBox.Text.Length - length);
        }

        public C1FlexGrid Grid
        {
            get { return this.grid; }
        }

        public object SelectedValue
        {
            get
            {
                // Row 0 is the header and -1 means no row, so both give null.
                if (grid.Row <= 0)
                    return null;
                else
                    return grid.GetData(grid.Row,0);
            }
        }

        private void Grid_DoubleClick(object sender, System.EventArgs e)
        {
            // With no current row there is nothing to copy.
            if(this.grid.Row == -1)
                return;
            
            this.searchTextBox.Text = 
                this.grid.GetData(grid.Row,0).ToString();
            this.searchTextBox.Focus();
            this.searchTextBox.Select( 0, this.searchTextBox.Text.Length );
        }

        /// <summary>
        /// Write-only; it changes only how later searches fill the box.
        /// </summary>
        public bool AutoComplete
        {
            set { _autoComplete = value; }
        }

        public System.Windows.Forms.TextBox SearchTextBox
        {
            get { return searchTextBox; }
        }

        private void Grid_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter in the grid acts as a double-click; the handler does not read its arguments,
            // so nulls are passed.
            if( e.KeyCode == Keys.Enter )
                Grid_DoubleClick( null, null );
        }
    }
}
