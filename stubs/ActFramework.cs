// Stand-in of the host's framework (Act.Framework*, Act.Shared*): records, field descriptors,
// lookups and pick lists held in memory. Only the members the plug-in and the start call.
using System;
using System.Collections.Generic;
using Act.Data;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Groups;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.PickLists;
using Act.Shared;
using Act.Shared.Collections;

namespace Act.Framework
{
    public enum RecordType { Contact = 0, Company = 1, Group = 2, Opportunity = 3, Detail = 3 }

    /// <summary>Holds the session's database loader in a private field (the plug-in finds it by type).</summary>
    public class SessionManager
    {
        private CommandLoader _loader;

        public SessionManager(CommandLoader loader) { _loader = loader; }
    }

    public class ActFramework
    {
        public ActFramework(string databaseName, string connectionString, string password)
        {
            CurrentDatabase = databaseName;
            SessionManager = new SessionManager(new CommandLoader(connectionString, password));
            Contacts = new ContactManager();
            Companies = new CompanyManager();
            Groups = new GroupManager();
            Lookups = new LookupManager(this);
            PickLists = new PickListManager();
            Fields = new FieldManager(this);
        }

        public string CurrentDatabase { get; private set; }
        public SessionManager SessionManager { get; private set; }
        public bool IsLoggedOn { get; set; }
        public ContactManager Contacts { get; private set; }
        public CompanyManager Companies { get; private set; }
        public GroupManager Groups { get; private set; }
        public LookupManager Lookups { get; private set; }
        public PickListManager PickLists { get; private set; }
        public FieldManager Fields { get; private set; }

        public EntityManager GetManager(RecordType recordType)
        {
            switch (recordType)
            {
                case RecordType.Contact: return Contacts;
                case RecordType.Company: return Companies;
                default: return Groups;
            }
        }

        /// <summary>All records of a record type.</summary>
        public DataList GetRecords(RecordType recordType)
        {
            return new DataList(GetManager(recordType).Records.ConvertAll(e => e.ID).ToArray());
        }
    }

    public class FieldManager
    {
        readonly ActFramework _framework;

        internal FieldManager(ActFramework framework) { _framework = framework; }

        public FieldDescriptorCollection GetFields(RecordType recordType)
        {
            return new FieldDescriptorCollection(_framework.GetManager(recordType).Descriptors);
        }
    }
}

namespace Act.Framework.Database
{
    public enum FieldDataType { Character, Currency, Date, DateTime, Decimal, Image, InitialCaps, Integer, Lowercase, Number, Phone, Time, Uppercase, YesNo }

    public class FieldDescriptor
    {
        public FieldDescriptor(string tableName, string columnName, string displayName, FieldDataType type)
        {
            TableName = tableName;
            ColumnName = columnName;
            DisplayName = displayName;
            Name = displayName;
            ACTFieldType = type;
        }

        public string TableName { get; private set; }
        public string ColumnName { get; private set; }
        public string DisplayName { get; private set; }
        public string Name { get; private set; }
        public FieldDataType ACTFieldType { get; private set; }
        /// <summary>Name of the pick list the field's control offers, or null.</summary>
        public string PickListName { get; set; }

        public override string ToString() { return DisplayName; }
    }

    public class FieldDescriptorCollection : List<FieldDescriptor>
    {
        public FieldDescriptorCollection(IEnumerable<MutableEntityFieldDescriptor> items) : base(items) { }

        public FieldDescriptor Find(string name)
        {
            return base.Find(f => f.DisplayName == name || f.TableName + "." + f.ColumnName == name);
        }
    }
}

namespace Act.Framework.MutableEntities
{
    public abstract class MutableEntity
    {
        protected MutableEntity()
        {
            ID = Guid.NewGuid();
            Fields = new FieldCollection();
        }

        public Guid ID { get; private set; }
        public bool IsNew { get; set; }
        public FieldCollection Fields { get; private set; }

        /// <summary>Saves the record; the values live in memory, so it only ends the record's new state.</summary>
        public void Update() { IsNew = false; }

        public class FieldCollection
        {
            public delegate void FieldChangedHandler(string fieldName);
            public event FieldChangedHandler FieldChanged;

            readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            /// <summary>The value of a field by its "Table.Column" name; null when it has none.</summary>
            public object this[string fieldName, bool useRealName]
            {
                // useRealName is ignored here and the key is always "Table.Column", unlike the
                // host, where the flag says which kind of name is given.
                get { object value; return _values.TryGetValue(fieldName, out value) ? value : null; }
            }

            /// <summary>Stores the value under the field's "Table.Column" name and tells the listeners its display name.</summary>
            internal void Set(string fieldName, string displayName, object value)
            {
                _values[fieldName] = value;
                if (FieldChanged != null) FieldChanged(displayName);
            }
        }
    }

    public class MutableEntityFieldDescriptor : FieldDescriptor
    {
        public MutableEntityFieldDescriptor(string tableName, string columnName, string displayName, FieldDataType type)
            : base(tableName, columnName, displayName, type) { }

        public object GetValue(MutableEntity entity) { return entity.Fields[TableName + "." + ColumnName, true]; }

        /// <summary>Writes the value and raises the record's FieldChanged.</summary>
        public void SetValue(MutableEntity entity, object value) { entity.Fields.Set(TableName + "." + ColumnName, DisplayName, value); }
    }

    public class EntityManager
    {
        public readonly List<MutableEntityFieldDescriptor> Descriptors = new List<MutableEntityFieldDescriptor>();
        public readonly List<MutableEntity> Records = new List<MutableEntity>();

        public MutableEntityFieldDescriptor AddField(string tableName, string columnName, string displayName, FieldDataType type)
        {
            MutableEntityFieldDescriptor descriptor = new MutableEntityFieldDescriptor(tableName, columnName, displayName, type);
            Descriptors.Add(descriptor);
            return descriptor;
        }
    }
}

namespace Act.Framework.Contacts
{
    public class Contact : MutableEntity { }

    public class ContactManager : EntityManager
    {
        public MutableEntityFieldDescriptor[] GetContactFieldDescriptors() { return Descriptors.ToArray(); }
    }
}

namespace Act.Framework.Companies
{
    public class Company : MutableEntity { }

    public class CompanyManager : EntityManager
    {
        public MutableEntityFieldDescriptor[] GetCompanyFieldDescriptors() { return Descriptors.ToArray(); }
    }
}

namespace Act.Framework.Groups
{
    public class Group : MutableEntity { }

    public class GroupManager : EntityManager
    {
        public MutableEntityFieldDescriptor[] GetGroupFieldDescriptors() { return Descriptors.ToArray(); }
    }
}

namespace Act.Framework.Entities
{
    /// <summary>A list of record ids.</summary>
    public class DataList
    {
        public DataList(Guid[] keys) { Keys = keys; }

        public Guid[] Keys { get; private set; }
    }
}

namespace Act.Shared
{
    public enum OperatorEnum { EqualTo }
}

namespace Act.Shared.Collections
{
    public class ContactList : List<Contact>
    {
        public ContactList(IEnumerable<Contact> items) : base(items) { }
    }
}

namespace Act.Framework.Lookups
{
    public class CriteriaColumn
    {
        public CriteriaColumn(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public class ContactLookup
    {
        readonly ContactList _contacts;

        internal ContactLookup(ContactList contacts) { _contacts = contacts; }

        /// <summary>
        /// The sort criteria are ignored here, and contacts come back in record order; the host
        /// sorts by them.
        /// </summary>
        public ContactList GetContacts(object sortCriteria) { return _contacts; }
    }

    public class LookupManager
    {
        readonly ActFramework _framework;
        readonly Dictionary<RecordType, DataList> _current = new Dictionary<RecordType, DataList>();

        internal LookupManager(ActFramework framework) { _framework = framework; }

        /// <summary>
        /// byDisplayName is ignored here. The name is resolved later by
        /// FieldDescriptorCollection.Find, which accepts either a display name or a "Table.Column"
        /// name.
        /// </summary>
        public CriteriaColumn GetCriteriaColumn(string name, bool byDisplayName) { return new CriteriaColumn(name); }

        /// <summary>Finds the contacts whose field equals the value and makes them the current lookup.</summary>
        public ContactLookup LookupContactsReplace(string value, OperatorEnum op, CriteriaColumn column, bool matchCase, bool replace)
        {
            FieldDescriptor field = _framework.Fields.GetFields(RecordType.Contact).Find(column.Name);
            List<Contact> found = new List<Contact>();
            foreach (Contact contact in _framework.Contacts.Records)
            {
                object fieldValue = field == null ? null : ((MutableEntityFieldDescriptor)field).GetValue(contact);
                if (fieldValue != null && string.Equals(fieldValue.ToString(), value, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                    found.Add(contact);
            }
            _current[RecordType.Contact] = new DataList(found.ConvertAll(c => c.ID).ToArray());
            return new ContactLookup(new ContactList(found));
        }

        /// <summary>The current lookup of a record type, or null when there is none.</summary>
        public DataList GetLookup(RecordType recordType)
        {
            DataList list;
            return _current.TryGetValue(recordType, out list) ? list : null;
        }
    }
}

namespace Act.Framework.PickLists
{
    public class PickList
    {
        public PickList(string name, params string[] items)
        {
            Name = name;
            Items = new List<string>(items);
        }

        public string Name { get; private set; }
        public List<string> Items { get; private set; }
    }

    public class PickListManager
    {
        readonly Dictionary<string, PickList> _lists = new Dictionary<string, PickList>();

        public event EventHandler PickListChanged;

        public void Add(PickList pickList) { _lists[pickList.Name] = pickList; }

        public PickList GetPickList(string name)
        {
            PickList list;
            return name != null && _lists.TryGetValue(name, out list) ? list : null;
        }

        /// <summary>Adds an item to a pick list and tells the listeners.</summary>
        public void AddItem(PickList pickList, string item)
        {
            pickList.Items.Add(item);
            if (PickListChanged != null) PickListChanged(this, EventArgs.Empty);
        }
    }
}
