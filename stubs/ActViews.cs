// Stand-in of the host's views (Act.UI.*Views), field controls and menu images: forms holding
// controls bound to field descriptors, each with a context menu. Only what the plug-in and the start use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared.Windows.Forms;

namespace Act.Shared.Windows.Forms
{
    /// <summary>Draws images beside owner-drawn menu items; the plug-in calls its drawing methods by name.</summary>
    public class MenuImage
    {
        readonly Hashtable _keys = new Hashtable();

        public MenuImage() { ImageList = new ImageList(); }

        public ImageList ImageList { get; private set; }

        public void SetMenuImage(MenuItem item, string key) { _keys[item] = key; }

        /// <summary>Measures an owner-drawn menu item.</summary>
        void xe16ebbd67ec52b5b(object sender, MeasureItemEventArgs e)
        {
            Size size = TextRenderer.MeasureText(((MenuItem)sender).Text, SystemInformation.MenuFont);
            e.ItemWidth = size.Width + 24;
            e.ItemHeight = Math.Max(size.Height, 16) + 4;
        }

        /// <summary>Draws an owner-drawn menu item with its image.</summary>
        void xf665efc05e99f2ef(object sender, DrawItemEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            bool selected = (e.State & DrawItemState.Selected) != 0;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Menu, e.Bounds);
            string key = (string)_keys[item];
            if (key != null) e.Graphics.DrawImage(ImageList.Images[int.Parse(key)], e.Bounds.Left + 2, e.Bounds.Top + 2, 16, 16);
            TextRenderer.DrawText(e.Graphics, item.Text, SystemInformation.MenuFont, new Point(e.Bounds.Left + 22, e.Bounds.Top + 2),
                selected ? SystemColors.HighlightText : SystemColors.MenuText);
        }
    }
}

namespace Act.Framework.ComponentModel
{
    public class ContactMemoControl : TextBox { public MutableEntityFieldDescriptor ContactFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return ContactFieldDescriptor; } }
    public class CompanyMemoControl : TextBox { public MutableEntityFieldDescriptor CompanyFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return CompanyFieldDescriptor; } }
    public class GroupMemoControl : TextBox { public MutableEntityFieldDescriptor GroupFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return GroupFieldDescriptor; } }
    public class ContactCheckBox : CheckBox { public MutableEntityFieldDescriptor ContactFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return ContactFieldDescriptor; } }
    public class CompanyCheckBox : CheckBox { public MutableEntityFieldDescriptor CompanyFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return CompanyFieldDescriptor; } }
    public class GroupCheckBox : CheckBox { public MutableEntityFieldDescriptor GroupFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return GroupFieldDescriptor; } }
}

namespace Act.UI.PickList
{
    public class NuPicklistControl : ComboBox { public MutableEntityFieldDescriptor ContactFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return ContactFieldDescriptor; } }
    public class CompanyPickListControl : ComboBox { public MutableEntityFieldDescriptor CompanyFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return CompanyFieldDescriptor; } }
    public class GroupPickListControl : ComboBox { public MutableEntityFieldDescriptor GroupFieldDescriptor { get; set; } public MutableEntityFieldDescriptor MappedFieldName() { return GroupFieldDescriptor; } }
}

namespace Act.UI.Contacts.Views
{
    /// <summary>A record's fields, each a label and a control bound to its descriptor; the controls share one context menu.</summary>
    public abstract class DetailView : ActView
    {
        readonly Dictionary<Control, MutableEntityFieldDescriptor> _bindings = new Dictionary<Control, MutableEntityFieldDescriptor>();
        readonly ContextMenu _fieldMenu = new ContextMenu();
        bool _loading;

        readonly RecordType _recordType;

        /// <summary>Makes a check box for a yes/no field, a pick-list control for a field with a pick list, else a memo control.</summary>
        protected DetailView(ActApplication app, RecordType recordType, Func<MutableEntityFieldDescriptor, Control> checkBox,
            Func<MutableEntityFieldDescriptor, Control> pickList, Func<MutableEntityFieldDescriptor, Control> memo) : base(app)
        {
            _recordType = recordType;
            AutoScroll = true;
            int top = 8;
            foreach (MutableEntityFieldDescriptor descriptor in app.ActFramework.GetManager(recordType).Descriptors)
            {
                Controls.Add(new Label { Text = descriptor.DisplayName, Location = new Point(8, top + 3), Width = 140 });
                Control control = descriptor.ACTFieldType == FieldDataType.YesNo ? checkBox(descriptor) : descriptor.PickListName != null ? pickList(descriptor) : memo(descriptor);
                control.Location = new Point(152, top);
                control.Width = 300;
                control.ContextMenu = _fieldMenu;
                _bindings[control] = descriptor;
                if (control is CheckBox) ((CheckBox)control).CheckedChanged += (s, e) => Store(control, ((CheckBox)control).Checked);
                else control.Validated += (s, e) => Store(control, control.Text);
                if (control is ComboBox && descriptor.PickListName != null)
                    ((ComboBox)control).Items.AddRange(app.ActFramework.PickLists.GetPickList(descriptor.PickListName).Items.ToArray());
                Controls.Add(control);
                top += 28;
            }
        }

        MutableEntity Entity
        {
            get
            {
                ActApplicationState state = Application.ApplicationState;
                return _recordType == RecordType.Contact ? state.CurrentContact : _recordType == RecordType.Company ? (MutableEntity)state.CurrentCompany : state.CurrentGroup;
            }
        }

        public override void RefreshView()
        {
            _loading = true;
            foreach (KeyValuePair<Control, MutableEntityFieldDescriptor> binding in _bindings)
            {
                object value = Entity == null ? null : binding.Value.GetValue(Entity);
                if (binding.Key is CheckBox) ((CheckBox)binding.Key).Checked = value is bool && (bool)value;
                else binding.Key.Text = value == null ? "" : value.ToString();
            }
            _loading = false;
        }

        /// <summary>Writes an edited value to the current record; a new pick-list value joins its list.</summary>
        void Store(Control control, object value)
        {
            MutableEntityFieldDescriptor descriptor = _bindings[control];
            if (_loading || Entity == null || Equals(value, descriptor.GetValue(Entity) ?? "")) return;
            Act.Framework.PickLists.PickList pickList = Application.ActFramework.PickLists.GetPickList(descriptor.PickListName);
            try
            {
                if (pickList != null && !pickList.Items.Contains((string)value)) Application.ActFramework.PickLists.AddItem(pickList, (string)value);
                descriptor.SetValue(Entity, value);
            }
            catch (Exception ex) { Application.ReportError(ex); }
        }
    }

    /// <summary>All records of a type in a list; picking one makes it current.</summary>
    public abstract class RecordListView : ActView
    {
        readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
        readonly RecordType _recordType;

        protected RecordListView(ActApplication app, RecordType recordType) : base(app)
        {
            _recordType = recordType;
            foreach (MutableEntityFieldDescriptor descriptor in app.ActFramework.GetManager(recordType).Descriptors)
                _list.Columns.Add(descriptor.DisplayName, 140);
            _list.SelectedIndexChanged += (s, e) => { if (_list.SelectedItems.Count > 0) Application.MoveTo((MutableEntity)_list.SelectedItems[0].Tag); };
            Controls.Add(_list);
        }

        public override void RefreshView()
        {
            _list.Items.Clear();
            foreach (MutableEntity entity in Application.ActFramework.GetManager(_recordType).Records)
            {
                List<string> cells = new List<string>();
                foreach (MutableEntityFieldDescriptor descriptor in Application.ActFramework.GetManager(_recordType).Descriptors)
                    cells.Add(Convert.ToString(descriptor.GetValue(entity)));
                _list.Items.Add(new ListViewItem(cells.ToArray()) { Tag = entity });
            }
        }
    }
}

namespace Act.UI.ContactViews
{
    using Act.Framework.ComponentModel;
    using Act.UI.Contacts.Views;
    using Act.UI.PickList;

    public class ContactDetailView : DetailView
    {
        private MenuImage xe4a69f0d7d1c2167 = new MenuImage();

        public ContactDetailView(ActApplication app)
            : base(app, RecordType.Contact, d => new ContactCheckBox { ContactFieldDescriptor = d }, d => new NuPicklistControl { ContactFieldDescriptor = d },
                d => new ContactMemoControl { ContactFieldDescriptor = d }) { }
    }

    public class ContactListView : RecordListView { public ContactListView(ActApplication app) : base(app, RecordType.Contact) { } }
}

namespace Act.UI.Companies.Views
{
    using Act.Framework.ComponentModel;
    using Act.UI.Contacts.Views;
    using Act.UI.PickList;

    public class CompanyDetailView : DetailView
    {
        private MenuImage x93e65b445816f4c8 = new MenuImage();

        public CompanyDetailView(ActApplication app)
            : base(app, RecordType.Company, d => new CompanyCheckBox { CompanyFieldDescriptor = d }, d => new CompanyPickListControl { CompanyFieldDescriptor = d },
                d => new CompanyMemoControl { CompanyFieldDescriptor = d }) { }
    }

    public class CompanyListView : RecordListView { public CompanyListView(ActApplication app) : base(app, RecordType.Company) { } }
}

namespace Act.UI.Groups.Views
{
    using Act.Framework.ComponentModel;
    using Act.UI.Contacts.Views;
    using Act.UI.PickList;

    public class GroupDetailView : DetailView
    {
        private MenuImage x12cf78258016140a = new MenuImage();

        public GroupDetailView(ActApplication app)
            : base(app, RecordType.Group, d => new GroupCheckBox { GroupFieldDescriptor = d }, d => new GroupPickListControl { GroupFieldDescriptor = d },
                d => new GroupMemoControl { GroupFieldDescriptor = d }) { }
    }

    public class GroupListView : RecordListView { public GroupListView(ActApplication app) : base(app, RecordType.Group) { } }
}
