// Stand-in of the desktop CRM host program (Act.UI*): the main window with its command bars,
// commands, logon/logoff, views and the current records. Only what the plug-in and the start use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.UI.Core;
using Act.UI.LayoutDesigner;

namespace Act.UI
{
    /// <summary>A library the host loads at start.</summary>
    public interface IPlugin
    {
        void OnLoad(ActApplication app);
        void OnUnLoad();
    }

    public delegate void CommandHandler(string command);
    public enum RegisterType { AfterFormation }

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(ActView view) { View = view; }

        public ActView View { get; private set; }
    }

    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    public class ActApplicationState
    {
        public delegate void LayoutChangeHandler(LayoutFileInfo layoutFileInfo);
        public event LayoutChangeHandler LayoutLoaded;

        public Contact CurrentContact { get; internal set; }
        public Company CurrentCompany { get; internal set; }
        public Group CurrentGroup { get; internal set; }

        internal Delegate LayoutLoadedHandlers { get { return LayoutLoaded; } }
    }

    public class Explorer
    {
        internal Explorer(Action changed) { CommandBarCollection = new CommandBarCollection(changed); }

        public CommandBarCollection CommandBarCollection { get; private set; }
    }

    /// <summary>A view of records shown inside the main window.</summary>
    public abstract class ActView : Form
    {
        protected ActView(ActApplication app)
        {
            Application = app;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
        }

        protected ActApplication Application { get; private set; }

        /// <summary>Shows the values of the current records again.</summary>
        public abstract void RefreshView();
    }

    /// <summary>The host's main window.</summary>
    public class ActApplication : Form
    {
        readonly Dictionary<string, CommandHandler> _commands = new Dictionary<string, CommandHandler>();
        readonly Panel _viewPanel = new Panel { Dock = DockStyle.Fill };
        readonly FlowLayoutPanel _bars = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;
        public event ViewEventHandler ViewLoaded;
        public event EventHandler CurrentContactChanged;
        public event EventHandler CurrentCompanyChanged;
        public event EventHandler CurrentGroupChanged;

        static ActApplication()
        {
            // The host ends its process without stopping the plug-in's background threads; Mono would
            // abort them at shutdown instead, and a thread that catches the abort keeps the process alive.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Environment.Exit(Environment.ExitCode);
        }

        public ActApplication(string productVersion, ActFramework framework)
        {
            ProductVersion = productVersion;
            ActFramework = framework;
            ApplicationState = new ActApplicationState();
            Explorer = new Explorer(ShowCommandBars);
            StatusBar = new StatusBar { Text = "Version " + productVersion };
            Text = "CRM host (stand-in)";
            System.Windows.Forms.Application.ThreadException += (s, e) => ReportError(e.Exception);
            ClientSize = new Size(900, 600);
            Controls.Add(_viewPanel);
            Controls.Add(_bars);
            Controls.Add(HostToolStrip());
            Controls.Add(StatusBar);
        }

        public new string ProductVersion { get; private set; }
        public ActFramework ActFramework { get; private set; }
        public ActApplicationState ApplicationState { get; private set; }
        public Explorer Explorer { get; private set; }
        public StatusBar StatusBar { get; private set; }
        public ActView CurrentView { get; private set; }

        /// <summary>Runs the window until it is closed; an error a plug-in raises on the way is reported and the window goes on.</summary>
        public void Run()
        {
            while (!IsDisposed)
                try { System.Windows.Forms.Application.Run(this); }
                catch (Exception ex) { ReportError(ex); }
        }

        public void RegisterCommand(string command, CommandHandler handler, RegisterType type) { _commands[command] = handler; }
        public void RevokeCommand(string command) { _commands.Remove(command); }

        /// <summary>Runs the handler registered for a command, as a click on its button does.</summary>
        public bool RunCommand(string command)
        {
            CommandHandler handler;
            if (command == null || !_commands.TryGetValue(command, out handler)) return false;
            Raise(handler, command);
            return true;
        }

        /// <summary>Shows an error a plug-in raised in the status bar and the log; the host goes on.</summary>
        public void ReportError(Exception error)
        {
            Console.Error.WriteLine(error);
            StatusBar.Text = error.Message.Replace("\r", "").Replace("\n", " ");
        }

        /// <summary>Calls each handler on its own, so one that fails does not stop the others.</summary>
        void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null) return;
            foreach (Delegate handler in handlers.GetInvocationList())
                try { handler.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException ex) { ReportError(ex.InnerException); }
        }

        public void Logon()
        {
            ActFramework.IsLoggedOn = true;
            Raise(AfterLogon, this, EventArgs.Empty);
        }

        public void Logoff()
        {
            Raise(BeforeLogoff, this, EventArgs.Empty);
            ActFramework.IsLoggedOn = false;
        }

        public void ShowView(ActView view)
        {
            if (CurrentView != null) CurrentView.Dispose();
            CurrentView = view;
            _viewPanel.Controls.Add(view);
            view.Show();
            view.RefreshView();
            Raise(ViewLoaded, this, new ViewEventArgs(view));
            Raise(ApplicationState.LayoutLoadedHandlers, new LayoutFileInfo(view.GetType().Name));
        }

        /// <summary>Makes a record the current one of its type.</summary>
        public void MoveTo(MutableEntity entity)
        {
            if (entity is Contact) { ApplicationState.CurrentContact = (Contact)entity; Raise(CurrentContactChanged); }
            else if (entity is Company) { ApplicationState.CurrentCompany = (Company)entity; Raise(CurrentCompanyChanged); }
            else { ApplicationState.CurrentGroup = (Group)entity; Raise(CurrentGroupChanged); }
            if (CurrentView != null) CurrentView.RefreshView();
        }

        void Raise(EventHandler handler) { Raise(handler, this, EventArgs.Empty); }

        void MoveBy(int step)
        {
            RecordType type = CurrentView is ContactViews.ContactDetailView || CurrentView is ContactViews.ContactListView ? RecordType.Contact
                : CurrentView is Companies.Views.CompanyDetailView || CurrentView is Companies.Views.CompanyListView ? RecordType.Company : RecordType.Group;
            List<MutableEntity> records = ActFramework.GetManager(type).Records;
            MutableEntity current = type == RecordType.Contact ? (MutableEntity)ApplicationState.CurrentContact
                : type == RecordType.Company ? (MutableEntity)ApplicationState.CurrentCompany : ApplicationState.CurrentGroup;
            if (records.Count > 0) MoveTo(records[(records.IndexOf(current) + step + records.Count) % records.Count]);
        }

        ToolStrip HostToolStrip()
        {
            ToolStrip strip = new ToolStrip { Dock = DockStyle.Top };
            strip.Items.Add("Contacts", null, (s, e) => ShowView(new ContactViews.ContactDetailView(this)));
            strip.Items.Add("Companies", null, (s, e) => ShowView(new Companies.Views.CompanyDetailView(this)));
            strip.Items.Add("Groups", null, (s, e) => ShowView(new Groups.Views.GroupDetailView(this)));
            strip.Items.Add("Contact List", null, (s, e) => ShowView(new ContactViews.ContactListView(this)));
            strip.Items.Add("Company List", null, (s, e) => ShowView(new Companies.Views.CompanyListView(this)));
            strip.Items.Add("Group List", null, (s, e) => ShowView(new Groups.Views.GroupListView(this)));
            strip.Items.Add("<", null, (s, e) => MoveBy(-1));
            strip.Items.Add(">", null, (s, e) => MoveBy(1));
            strip.Items.Add("Log On", null, (s, e) => { if (!ActFramework.IsLoggedOn) Logon(); });
            strip.Items.Add("Log Off", null, (s, e) => { if (ActFramework.IsLoggedOn) Logoff(); });
            return strip;
        }

        /// <summary>Shows each command bar as a tool bar; buttons with sub items drop down as menus.</summary>
        void ShowCommandBars()
        {
            _bars.Controls.Clear();
            foreach (CommandBar bar in Explorer.CommandBarCollection)
            {
                ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true };
                foreach (CommandBarControl control in bar.ControlCollection)
                    strip.Items.Add(ToolStripItemFor(control, true));
                _bars.Controls.Add(strip);
            }
        }

        ToolStripItem ToolStripItemFor(CommandBarControl control, bool onBar)
        {
            Image image = control.Icon == null ? null : control.Icon.ToBitmap();
            ToolStripDropDownItem item = control.SubItems.Count > 0 && onBar
                ? (ToolStripDropDownItem)new ToolStripDropDownButton(control.Caption, image)
                : new ToolStripMenuItem(control.Caption, image);
            item.ToolTipText = control.ToolTip;
            item.Click += (s, e) => RunCommand(control.CommandName);
            foreach (CommandBarControl sub in control.SubItems)
            {
                if (sub.HasSeparator && item.DropDownItems.Count > 0) item.DropDownItems.Add(new ToolStripSeparator());
                item.DropDownItems.Add(ToolStripItemFor(sub, false));
            }
            return item;
        }
    }
}

namespace Act.UI.LayoutDesigner
{
    public class LayoutFileInfo
    {
        public LayoutFileInfo(string name) { Name = name; }

        public string Name { get; private set; }
    }
}

namespace Act.UI.Core
{
    public class CommandBarCollection : IEnumerable
    {
        readonly List<CommandBar> _bars = new List<CommandBar>();
        readonly Action _changed;

        internal CommandBarCollection(Action changed) { _changed = changed; }

        /// <summary>The bar of that name, made on first use.</summary>
        public CommandBar this[string name]
        {
            get
            {
                CommandBar bar = _bars.Find(b => b.Name == name);
                if (bar == null)
                {
                    bar = new CommandBar(name, _changed);
                    _bars.Add(bar);
                }
                return bar;
            }
        }

        public IEnumerator GetEnumerator() { return _bars.GetEnumerator(); }
    }

    public class CommandBar
    {
        internal CommandBar(string name, Action changed)
        {
            Name = name;
            ControlCollection = new CommandBarControls(changed);
        }

        public string Name { get; private set; }
        public CommandBarControls ControlCollection { get; private set; }
    }

    public class CommandBarControls : IEnumerable
    {
        readonly List<CommandBarControl> _controls = new List<CommandBarControl>();
        readonly Action _changed;

        internal CommandBarControls(Action changed) { _changed = changed; }

        /// <summary>The control with that command name, on the bar or under one of its controls; null if none.</summary>
        public CommandBarControl this[string commandName]
        {
            get { return Find(_controls, commandName); }
        }

        public bool Contains(string commandName) { return this[commandName] != null; }

        public void Add(CommandBarControl control)
        {
            control.Changed = _changed;
            _controls.Add(control);
            _changed();
        }

        /// <summary>Removes the control from the bar or from under its parent; a missing control is ignored.</summary>
        public void Remove(CommandBarControl control)
        {
            if (control == null) return;
            if (!_controls.Remove(control))
                foreach (CommandBarControl parent in _controls) parent.SubItems.Remove(control);
            _changed();
        }

        public IEnumerator GetEnumerator() { return _controls.GetEnumerator(); }

        static CommandBarControl Find(List<CommandBarControl> controls, string commandName)
        {
            foreach (CommandBarControl control in controls)
            {
                if (control.CommandName == commandName) return control;
                CommandBarControl sub = Find(control.SubItems, commandName);
                if (sub != null) return sub;
            }
            return null;
        }
    }

    public class CommandBarControl
    {
        public enum ItemDisplayStyle { TextOnly, ImageAndText }

        internal readonly List<CommandBarControl> SubItems = new List<CommandBarControl>();
        internal Action Changed = delegate { };

        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public string CommandName { get; set; }
        public Icon Icon { get; set; }
        public bool HasSeparator { get; set; }
        public ItemDisplayStyle DisplayStyle { get; set; }

        public void AddSubItem(CommandBarControl control)
        {
            control.Changed = Changed;
            SubItems.Add(control);
            Changed();
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public CommandBarButton(string caption, string toolTip, Image image, string commandName, Icon icon, Icon pressedIcon = null)
        {
            Caption = caption;
            ToolTip = toolTip;
            CommandName = commandName;
            Icon = icon;
        }
    }
}
