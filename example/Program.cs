// The start: does the host's part and no more. It makes a small database file and a few records,
// opens the host window, lets ABV.AsmProxy find and start the plug-in beside it, logs on and shows
// the contact detail view; closing the window logs off and unloads the plug-in.
using System;
using System.IO;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.PickLists;
using Act.UI;
using Act.UI.ContactViews;

public static class Program
{
    [STAThread]
    static void Main()
    {
        ActApplication app = CreateHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.db"), "12.0");
        ABV.AsmProxy proxy = new ABV.AsmProxy();
        proxy.OnLoad(app);
        app.Logon();
        app.ShowView(new ContactDetailView(app));
        app.FormClosing += (sender, e) => { app.Logoff(); proxy.OnUnLoad(); };
        app.Run();
    }

    /// <summary>A host window with a new database file and a few records, the first of each type current.</summary>
    public static ActApplication CreateHost(string databaseFile, string productVersion)
    {
        File.Delete(databaseFile);
        ActFramework framework = new ActFramework("Example", "Data Source=" + databaseFile, "example");

        framework.PickLists.Add(new PickList("Status", "Customer", "Prospect"));
        framework.Contacts.AddField("Contact", "FullName", "Contact", FieldDataType.Character);
        framework.Contacts.AddField("Contact", "Phone", "Phone", FieldDataType.Phone);
        framework.Contacts.AddField("Contact", "Sales", "Sales", FieldDataType.Currency);
        framework.Contacts.AddField("Contact", "Active", "Active", FieldDataType.YesNo);
        framework.Contacts.AddField("Contact", "Status", "Status", FieldDataType.Character).PickListName = "Status";
        framework.Companies.AddField("Company", "Name", "Company", FieldDataType.Character);
        framework.Companies.AddField("Company", "Revenue", "Revenue", FieldDataType.Currency);
        framework.Groups.AddField("Groups", "Name", "Group", FieldDataType.Character);
        framework.Groups.AddField("Groups", "Members", "Members", FieldDataType.Number);

        AddRecord(framework.Contacts, new Contact(), "Ann Smith", "555-0101", 1200m, true, "Customer");
        AddRecord(framework.Contacts, new Contact(), "Bob Jones", "555-0102", 300m, false, "Prospect");
        AddRecord(framework.Companies, new Company(), "Acme Ltd", 50000m);
        AddRecord(framework.Groups, new Group(), "Northern Region", 2);

        ActApplication app = new ActApplication(productVersion, framework);
        app.MoveTo(framework.Contacts.Records[0]);
        app.MoveTo(framework.Companies.Records[0]);
        app.MoveTo(framework.Groups.Records[0]);
        return app;
    }

    static void AddRecord(EntityManager manager, MutableEntity record, params object[] values)
    {
        for (int i = 0; i < values.Length; i++) manager.Descriptors[i].SetValue(record, values[i]);
        manager.Records.Add(record);
    }
}
