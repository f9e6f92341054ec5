/*
 * Shows a fixed-size Windows Forms dialog with three mutually exclusive radio options, and adds an
 * edit context menu for text boxes. RecordTypeDialog maps each option to a
 * CommandBarHelper.SaveTarget value. The constructor checks the option that matches the value
 * passed in, and GetSelectedView maps the checked option back to a value. TextEditMenu fills a
 * ContextMenu with CommandMenuItem entries whose Command holds an EditCommand. On each popup it
 * enables or disables those entries against the target text box, and on a click it runs the
 * matching edit on that box. CommandContextMenu carries a Command object that both handlers fall
 * back to when the menu's SourceControl is not a text box.
 */
#region Using Directives

using Act.Framework;
using Act.Framework.ComponentModel;
using Act.UI.Companies.Views;
using Act.UI.Contacts.Views;
using Act.UI.Core;
using Act.UI.Groups.Views;
using Act.UI.PickList;
using App.Localization;
using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Act.DataTransfer
{
    /// <summary>
    /// Dialog that lets the user pick one of three options for a record type.
    /// </summary>
    public class RecordTypeDialog : Form
    {
        #region Private Members

        /// <summary>
        /// The three radio buttons sit in this group box, so Windows Forms lets only one of them be
        /// checked at a time.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxView;
        /// <summary>
        /// Maps to SaveTarget.Contacts in both directions; it is checked by default.
        /// </summary>
        private System.Windows.Forms.RadioButton radioAllRecords;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Maps to SaveTarget.Companies in both directions.
        /// </summary>
        private System.Windows.Forms.RadioButton radioLookupRecords;
        /// <summary>
        /// Maps to SaveTarget.Default2 in both directions.
        /// </summary>
        private System.Windows.Forms.RadioButton radioCurrentRecord;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="recordType"></param>
        public RecordTypeDialog(Act.Framework.RecordType recordType)
            : this(recordType, CommandBarHelper.SaveTarget.Contacts)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="recordType"></param>
        /// <param name="selectedView"></param>
        public RecordTypeDialog(Act.Framework.RecordType recordType, CommandBarHelper.SaveTarget selectedView)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent so this label replaces the designer text. The two
            // labels build their suffix in different ways: this one uses
            // CommandBarHelper.GetRecordTypeName, the next uses recordType.ToString().
            this.radioAllRecords.Text = StringDecoder.DecodeString("", 1845158113) + CommandBarHelper.GetRecordTypeName(recordType);
            radioCurrentRecord.Text = StringDecoder.DecodeString("", 1219180141) + recordType.ToString();
            // Checking one option clears the designer's default check on radioAllRecords. For
            // example, passing Companies checks radioLookupRecords, and GetSelectedView then
            // returns Companies again.
            switch (selectedView)
            {
                case CommandBarHelper.SaveTarget.Default2:
                    radioCurrentRecord.Checked = true;
                    break;
                case CommandBarHelper.SaveTarget.Companies:
                    radioLookupRecords.Checked = true;
                    break;
                // Contacts and any other SaveTarget value land here, so they come back from
                // GetSelectedView as Contacts.
                default:
                    radioAllRecords.Checked = true;
                    break;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// SelectedView member
        /// </summary>
        public CommandBarHelper.SaveTarget GetSelectedView()
        {
            // Checks the options in a fixed order and returns the first checked one; the order
            // matters only if more than one were checked.
            if (radioAllRecords.Checked)
            {
                return CommandBarHelper.SaveTarget.Contacts;
            }
            else if (radioLookupRecords.Checked)
            {
                return CommandBarHelper.SaveTarget.Companies;
            }
            else if (radioCurrentRecord.Checked)
            {
                return CommandBarHelper.SaveTarget.Default2;
            }
            // Reached only when no option is checked, which the constructor's switch prevents
            // after construction.
            throw new Exception("Unsupported Selected View");
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not during finalization, and
            // only if the container was ever created.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RecordTypeDialog));
            this.groupBoxView = new System.Windows.Forms.GroupBox();
            this.radioAllRecords = new System.Windows.Forms.RadioButton();
            this.radioLookupRecords = new System.Windows.Forms.RadioButton();
            this.radioCurrentRecord = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxView.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBoxView
            //
            this.groupBoxView.Controls.Add(this.radioCurrentRecord);
            this.groupBoxView.Controls.Add(this.radioLookupRecords);
            this.groupBoxView.Controls.Add(this.radioAllRecords);
            this.groupBoxView.Location = new System.Drawing.Point(9, 16);
            this.groupBoxView.Name = StringDecoder.DecodeString("", 174543887);
            this.groupBoxView.Size = new System.Drawing.Size(248, 128);
            this.groupBoxView.TabIndex = 0;
            this.groupBoxView.TabStop = false;
            this.groupBoxView.Text = StringDecoder.DecodeString("", 1898040760);
            //
            // radioAllRecords
            //
            this.radioAllRecords.Checked = true;
            this.radioAllRecords.Location = new System.Drawing.Point(16, 32);
            this.radioAllRecords.Name = StringDecoder.DecodeString("", 50989774);
            this.radioAllRecords.Size = new System.Drawing.Size(216, 24);
            this.radioAllRecords.TabIndex = 0;
            this.radioAllRecords.TabStop = true;
            this.radioAllRecords.Text = StringDecoder.DecodeString("", 522436778);
            //
            // radioLookupRecords
            //
            this.radioLookupRecords.Location = new System.Drawing.Point(16, 64);
            this.radioLookupRecords.Name = StringDecoder.DecodeString("", 1780722010);
            this.radioLookupRecords.Size = new System.Drawing.Size(216, 24);
            this.radioLookupRecords.TabIndex = 1;
            this.radioLookupRecords.Text = StringDecoder.DecodeString("", 1972788385);
            //
            // radioCurrentRecord
            //
            this.radioCurrentRecord.Location = new System.Drawing.Point(16, 96);
            this.radioCurrentRecord.Name = StringDecoder.DecodeString("", 147240393);
            this.radioCurrentRecord.Size = new System.Drawing.Size(216, 24);
            this.radioCurrentRecord.TabIndex = 2;
            this.radioCurrentRecord.Text = StringDecoder.DecodeString("", 896257936);
            //
            // buttonOK
            //
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(104, 160);
            this.buttonOK.Name = StringDecoder.DecodeString("", 2060709230);
            this.buttonOK.Size = new System.Drawing.Size(75, 32);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = StringDecoder.DecodeString("", 1763238409);
            //
            // buttonCancel
            //
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(184, 160);
            this.buttonCancel.Name = StringDecoder.DecodeString("", 1671059755);
            this.buttonCancel.Size = new System.Drawing.Size(75, 32);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = StringDecoder.DecodeString("", 1587402122);
            //
            // RecordTypeDialog
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(266, 198);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject(StringDecoder.DecodeString("", 106090576));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringDecoder.DecodeString("", 1052426722);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringDecoder.DecodeString("", 1651860619);
            this.groupBoxView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }


    /// <summary>
    /// Standard edit commands for the context menu of a text box
    /// </summary>
    public class TextEditMenu
    {
        /// <summary>
        /// Values are stored in CommandMenuItem.Command and cast back when a menu is opened or
        /// clicked. None is not attached to any item.
        /// </summary>
        private enum EditCommand
        {
            None = 0,
            Undo = 1,
            Redo = 2,
            Cut = 3,
            Copy = 4,
            Paste = 5,
            Delete = 6,
            SelectAll = 7
        }

        /// <summary>
        /// All members are static, so the class cannot be instantiated.
        /// </summary>
        private TextEditMenu()
        {
        }

        /// <summary>
        /// Appends entries to whatever items the menu already holds and wires both handlers.
        /// Calling it twice on the same menu adds the entries and the Popup handler twice.
        /// </summary>
        public static void AttachEditMenu(ContextMenu contextMenu)
        {
            contextMenu.MenuItems.Add(new CommandMenuItem("Undo", new System.EventHandler(MenuSelect), EditCommand.Undo));
            contextMenu.MenuItems.Add(new CommandMenuItem(StringDecoder.DecodeString("", 1665782813), new System.EventHandler(MenuSelect), EditCommand.Redo));
            // Separators are plain MenuItems, so OnPopup skips them when setting enabled states.
            contextMenu.MenuItems.Add(new MenuItem("-"));
            contextMenu.MenuItems.Add(new CommandMenuItem("Cut", new System.EventHandler(MenuSelect), EditCommand.Cut));
            contextMenu.MenuItems.Add(new CommandMenuItem("Copy", new System.EventHandler(MenuSelect), EditCommand.Copy));
            contextMenu.MenuItems.Add(new CommandMenuItem("Paste", new System.EventHandler(MenuSelect), EditCommand.Paste));
            contextMenu.MenuItems.Add(new CommandMenuItem("Delete", new System.EventHandler(MenuSelect), EditCommand.Delete));
            contextMenu.MenuItems.Add(new MenuItem("-"));
            contextMenu.MenuItems.Add(new CommandMenuItem("Select All", new System.EventHandler(MenuSelect), EditCommand.SelectAll));

            // Enabled states are recomputed on every popup because selection, undo history and
            // clipboard contents change between openings.
            contextMenu.Popup += new EventHandler(OnPopup);
        }

        /// <summary>
        /// Finds the target text box the same way OnPopup does and then performs the item's edit.
        /// It does nothing if no text box can be found.
        /// </summary>
        static void MenuSelect(object sender, EventArgs e)
        {
            TextBoxBase textBox = null;
            CommandMenuItem menu = sender as CommandMenuItem;
            if (menu != null)
            {
                ContextMenu contextMenu = menu.GetContextMenu();
                // SourceControl is tried first; the menu's Command object is used only when
                // SourceControl is not a TextBoxBase.
                textBox = contextMenu.SourceControl as TextBoxBase;
                if (textBox == null)
                {
                    if (contextMenu is CommandContextMenu)
                    {
                        if ((contextMenu as CommandContextMenu).Command is TextBoxBase)
                        {
                            textBox = (contextMenu as CommandContextMenu).Command as TextBoxBase;
                        }
                    }
                }
            }
            if (textBox == null)
            {
                return;
            }
            // Command holds the EditCommand stored in AttachEditMenu, so the cast recovers the
            // chosen action.
            switch ((EditCommand)menu.Command)
            {
                case EditCommand.Undo:
                    // FormulaTextBox has its own Undo, which is called instead of the base
                    // TextBoxBase method.
                    if (textBox is FormulaTextBox) ((FormulaTextBox)textBox).Undo(); else textBox.Undo();
                    break;
                // OnPopup enables Redo only for a FormulaTextBox, which is the only type this cast
                // accepts.
                case EditCommand.Redo:
                    ((FormulaTextBox)textBox).Redo();
                    break;
                case EditCommand.Cut:
                    textBox.Cut();
                    break;
                case EditCommand.Copy:
                    textBox.Copy();
                    break;
                case EditCommand.Paste:
                    textBox.Paste();
                    break;
                case EditCommand.Delete:
                    // Replacing the selection with an empty string removes the selected text and
                    // leaves the clipboard untouched. With nothing selected the text does not
                    // change.
                    textBox.SelectedText = "";
                    break;
                case EditCommand.SelectAll:
                    textBox.SelectAll();
                    break;
            }
        }

        /// <summary>
        /// Leaves every item as it is if the sender is not a ContextMenu or no target text box is
        /// found.
        /// </summary>
        static void OnPopup(object sender, EventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            if (contextMenu == null)
            {
                return;
            }
            TextBoxBase textBox = contextMenu.SourceControl as TextBoxBase;
            if (textBox == null)
            {
                if (contextMenu is CommandContextMenu)
                {
                    if ((contextMenu as CommandContextMenu).Command is TextBoxBase)
                    {
                        textBox = (contextMenu as CommandContextMenu).Command as TextBoxBase;
                    }
                }
            }
            if (textBox != null)
            {

                // Only CommandMenuItems whose Command is an EditCommand are updated, so other
                // items on the same menu keep their own state.
                foreach (MenuItem menuItem in contextMenu.MenuItems)
                {
                    CommandMenuItem customItem = menuItem as CommandMenuItem;
                    if (customItem == null)
                        continue;
                    if (!(customItem.Command is EditCommand))
                        continue;
                    EditCommand item = (EditCommand)customItem.Command;
                    switch (item)
                    {
                        case EditCommand.Undo:
                            customItem.Enabled = textBox is FormulaTextBox ? ((FormulaTextBox)textBox).CanUndo : textBox.CanUndo;
                            break;
                        case EditCommand.Redo:
                            customItem.Enabled = textBox is FormulaTextBox && ((FormulaTextBox)textBox).CanRedo;
                            break;
                        case EditCommand.Paste:
                            // Paste is enabled only when the clipboard holds data available as
                            // text; the text box content plays no part.
                            customItem.Enabled = Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text);
                            break;
                        case EditCommand.SelectAll:
                            // Select All is disabled for an empty box; for example, a TextLength
                            // of 0 disables it.
                            customItem.Enabled = textBox.TextLength > 0;
                            break;
                        case EditCommand.Cut:
                        case EditCommand.Copy:
                        case EditCommand.Delete:
                            // These three actions need a selection. A caret with SelectionLength 0
                            // disables all of them.
                            customItem.Enabled = textBox.SelectionLength > 0;
                            break;
                    }
                }


            }
        }



    }







    #region Context Menu Objects

    /// <summary>
    /// Slightly adjusted menu item for custom event handler
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class CommandMenuItem : MenuItem
    {
        /// <summary>
        /// An arbitrary value attached to the item; TextEditMenu stores an EditCommand here and
        /// reads it back in its handlers.
        /// </summary>
        public object Command;

        /// <summary>
        /// Creates an item with a null Command, which TextEditMenu's handlers skip.
        /// </summary>
        public CommandMenuItem(string text,
                                            System.EventHandler onClick)
            : this(text, onClick, null)
        {

        }

        public CommandMenuItem(string text,
                                            System.EventHandler onClick,
                                            object command)
            : base(text, onClick)
        {
            this.Command = command;
        }
    }

    /// <summary>
    /// Slightly adjusted context menu for right click event handler
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class CommandContextMenu :
         ContextMenu
    {
        /// <summary>
        /// Backing field for Command; it is protected so subclasses can set it directly.
        /// </summary>
        protected object CommandValue;

        /// <summary>
        /// TextEditMenu uses this value as the target text box when SourceControl is not a
        /// TextBoxBase.
        /// </summary>
        public object Command
        {
            get { return CommandValue; }
            set { CommandValue = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandContextMenu()
            : this(null)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandContextMenu(MenuItem[] items)
            : base(items)
        {
            // The menu starts with no Command, so the edit handlers rely on SourceControl until a
            // value is assigned.
            this.CommandValue = null;
        }
    }
    #endregion
}
