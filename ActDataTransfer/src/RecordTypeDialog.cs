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

        private System.Windows.Forms.GroupBox groupBoxView;
        private System.Windows.Forms.RadioButton radioViewContacts;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.RadioButton radioViewCompanies;
        private System.Windows.Forms.RadioButton radioBothViews;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xRecordType"></param>
        public RecordTypeDialog(Act.Framework.RecordType xRecordType)
            : this(xRecordType, CommandBarHelper.SaveTarget.Contacts)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xRecordType"></param>
        /// <param name="selectedView"></param>
        public RecordTypeDialog(Act.Framework.RecordType xRecordType, CommandBarHelper.SaveTarget selectedView)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.radioViewContacts.Text = StringDecoder.DecodeString("", 1845158113) + CommandBarHelper.GetRecordTypeName(xRecordType);
            radioBothViews.Text = StringDecoder.DecodeString("", 1219180141) + xRecordType.ToString();
            switch (selectedView)
            {
                case CommandBarHelper.SaveTarget.Default2:
                    radioBothViews.Checked = true;
                    break;
                case CommandBarHelper.SaveTarget.Companies:
                    radioViewCompanies.Checked = true;
                    break;
                default:
                    radioViewContacts.Checked = true;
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
            if (radioViewContacts.Checked)
            {
                return CommandBarHelper.SaveTarget.Contacts;
            }
            else if (radioViewCompanies.Checked)
            {
                return CommandBarHelper.SaveTarget.Companies;
            }
            else if (radioBothViews.Checked)
            {
                return CommandBarHelper.SaveTarget.Default2;
            }
            throw new Exception("Unsupported Selected View");
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.radioViewContacts = new System.Windows.Forms.RadioButton();
            this.radioViewCompanies = new System.Windows.Forms.RadioButton();
            this.radioBothViews = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxView.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBoxView
            //
            this.groupBoxView.Controls.Add(this.radioBothViews);
            this.groupBoxView.Controls.Add(this.radioViewCompanies);
            this.groupBoxView.Controls.Add(this.radioViewContacts);
            this.groupBoxView.Location = new System.Drawing.Point(9, 16);
            this.groupBoxView.Name = StringDecoder.DecodeString("", 174543887);
            this.groupBoxView.Size = new System.Drawing.Size(248, 128);
            this.groupBoxView.TabIndex = 0;
            this.groupBoxView.TabStop = false;
            this.groupBoxView.Text = StringDecoder.DecodeString("", 1898040760);
            //
            // radioViewContacts
            //
            this.radioViewContacts.Checked = true;
            this.radioViewContacts.Location = new System.Drawing.Point(16, 32);
            this.radioViewContacts.Name = StringDecoder.DecodeString("", 50989774);
            this.radioViewContacts.Size = new System.Drawing.Size(216, 24);
            this.radioViewContacts.TabIndex = 0;
            this.radioViewContacts.TabStop = true;
            this.radioViewContacts.Text = StringDecoder.DecodeString("", 522436778);
            //
            // radioViewCompanies
            //
            this.radioViewCompanies.Location = new System.Drawing.Point(16, 64);
            this.radioViewCompanies.Name = StringDecoder.DecodeString("", 1780722010);
            this.radioViewCompanies.Size = new System.Drawing.Size(216, 24);
            this.radioViewCompanies.TabIndex = 1;
            this.radioViewCompanies.Text = StringDecoder.DecodeString("", 1972788385);
            //
            // radioBothViews
            //
            this.radioBothViews.Location = new System.Drawing.Point(16, 96);
            this.radioBothViews.Name = StringDecoder.DecodeString("", 147240393);
            this.radioBothViews.Size = new System.Drawing.Size(216, 24);
            this.radioBothViews.TabIndex = 2;
            this.radioBothViews.Text = StringDecoder.DecodeString("", 896257936);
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

        private TextEditMenu()
        {
        }

        public static void AttachEditMenu(ContextMenu cMenu)
        {
            cMenu.MenuItems.Add(new CommandMenuItem("Undo", new System.EventHandler(MenuSelect), EditCommand.Undo));
            cMenu.MenuItems.Add(new CommandMenuItem(StringDecoder.DecodeString("", 1665782813), new System.EventHandler(MenuSelect), EditCommand.Redo));
            cMenu.MenuItems.Add(new MenuItem("-"));
            cMenu.MenuItems.Add(new CommandMenuItem("Cut", new System.EventHandler(MenuSelect), EditCommand.Cut));
            cMenu.MenuItems.Add(new CommandMenuItem("Copy", new System.EventHandler(MenuSelect), EditCommand.Copy));
            cMenu.MenuItems.Add(new CommandMenuItem("Paste", new System.EventHandler(MenuSelect), EditCommand.Paste));
            cMenu.MenuItems.Add(new CommandMenuItem("Delete", new System.EventHandler(MenuSelect), EditCommand.Delete));
            cMenu.MenuItems.Add(new MenuItem("-"));
            cMenu.MenuItems.Add(new CommandMenuItem("Select All", new System.EventHandler(MenuSelect), EditCommand.SelectAll));

            cMenu.Popup += new EventHandler(OnPopup);
        }

        static void MenuSelect(object sender, EventArgs e)
        {
            TextBoxBase textBox = null;
            CommandMenuItem menu = sender as CommandMenuItem;
            if (menu != null)
            {
                ContextMenu contextMenu = menu.GetContextMenu();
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
            switch ((EditCommand)menu.Command)
            {
                case EditCommand.Undo:
                    if (textBox is FormulaTextBox) ((FormulaTextBox)textBox).Undo(); else textBox.Undo();
                    break;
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
                    textBox.SelectedText = "";
                    break;
                case EditCommand.SelectAll:
                    textBox.SelectAll();
                    break;
            }
        }

        static void OnPopup(object sender, EventArgs e)
        {
            ContextMenu cMenu = sender as ContextMenu;
            if (cMenu == null)
            {
                return;
            }
            TextBoxBase textBox = cMenu.SourceControl as TextBoxBase;
            if (textBox == null)
            {
                if (cMenu is CommandContextMenu)
                {
                    if ((cMenu as CommandContextMenu).Command is TextBoxBase)
                    {
                        textBox = (cMenu as CommandContextMenu).Command as TextBoxBase;
                    }
                }
            }
            if (textBox != null)
            {

                foreach (MenuItem menuItem in cMenu.MenuItems)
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
                            customItem.Enabled = Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text);
                            break;
                        case EditCommand.SelectAll:
                            customItem.Enabled = textBox.TextLength > 0;
                            break;
                        case EditCommand.Cut:
                        case EditCommand.Copy:
                        case EditCommand.Delete:
                            customItem.Enabled = textBox.SelectionLength > 0;
                            break;
                    }
                }


            }
        }



    }







    #region Contact Menu Objects

    /// <summary>
    /// Slightly adjusted menu item for custom event handler
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class CommandMenuItem : MenuItem
    {
        public object Command;

        public CommandMenuItem(string text,
                                            System.EventHandler onClick)
            : this(text, onClick, null)
        {

        }

        public CommandMenuItem(string text,
                                            System.EventHandler onClick,
                                            object menuItem)
            : base(text, onClick)
        {
            this.Command = menuItem;
        }
    }

    /// <summary>
    /// Slightly adjusted context menu for right click event handler
    /// </summary>
    [System.ComponentModel.DesignerCategory("Code")]
    public class CommandContextMenu :
         ContextMenu
    {
        protected object CommandValue;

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
            this.CommandValue = null;
        }
    }
    #endregion
}
