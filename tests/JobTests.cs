// One short test a job, each through the plug-in as the start loads it.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.DataTransfer;
using Act.Framework;
using Act.Framework.MutableEntities;
using Act.UI.Core;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// Each fact runs the plug-in end to end inside Ui.Run, on its own STA thread, and builds a fresh
/// Host for it. By default that host loads the plug-in through AsmProxy, logs on and shows a
/// contact detail view. The fact then fires command bar captions, and the modal dialogs that open
/// are noted in Dialogs.Seen and cancelled unless the fact sets Dialogs.Answer to fill them in.
/// Assertions read that log, the status bar, the command bar, the session's SQLite file or private
/// fields reached by reflection. Static CommandBarHelper members such as IsEvaluation and Cache
/// outlive each host, so the facts rely on running one at a time.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Captions of the plug-in's menu items; the logon and logoff facts also check the "v" +
    /// ApplicationTitle version item beside them.
    /// </summary>
    static readonly string[] MenuCaptions = { "Edit Import Mappings", "Update Formulas For Current View", "Add/Edit Roll-Up Fields", "About", "What's New",
        "Enter License Key", "View Log", "Customer Support", "How to use this product", "Download Latest Version", "View HTML help" };

    /// <summary>
    /// The command bar keyed by the empty string; the tests expect its indexer to return null for a
    /// caption that is not present.
    /// </summary>
    static CommandBarControls Bar(Host host) { return host.App.Explorer.CommandBarCollection[""].ControlCollection; }

    [Fact]
    public void ProxyStartsThePluginBesideIt()
    {
        Ui.Run(() =>
        {
            // Without logon only the proxy's load runs; PluginCount reads the private _plugins
            // list of AsmProxy.
            using (Host host = new Host(logon: false))
                Assert.Equal(1, host.PluginCount);
        });
    }

    [Fact]
    public void WithoutAKeyThePluginShowsTheUpdateDialogAndRunsAsEvaluation()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host(logon: false))
            {
                // The dialog the plug-in shows at load is noted even though nothing answered it,
                // because Dialogs cancels it by default.
                Assert.Contains(host.Dialogs.Seen, s => s.StartsWith("AboutForm|") && s.Contains("Update"));
                Assert.True(CommandBarHelper.IsEvaluation);
                Assert.Same(host.App, CommandBarHelper.Application);
                // The menu is absent before logon and is added by the logon on the next lines.
                Assert.Null(Bar(host)["AbacusCalculatedFields"]);
                host.App.Logon();
                Assert.NotNull(Bar(host)["AbacusCalculatedFields"]);
            }
        });
    }

    [Fact]
    public void LogonAddsTheMenuWithItsCommandsAndRunsTheSetupScript()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                CommandBarControl parent = Bar(host)["AbacusCalculatedFields"];
                // The parent menu entry's caption is the application title.
                Assert.Equal(CommandBarHelper.ApplicationTitle, parent.Caption);
                foreach (string caption in MenuCaptions.Concat(new[] { "v" + CommandBarHelper.ApplicationTitle }))
                    Assert.NotNull(Bar(host)[caption]);
                // The test expects RunCommand to report no handling for this command on the detail
                // view, although its menu item exists.
                Assert.False(host.App.RunCommand("Edit Import Mappings"));
                host.ShowContactList();
                host.Run("v" + CommandBarHelper.ApplicationTitle);
                // On failure, the message lists every noted dialog and the status bar text to show
                // where the command stopped.
                Assert.True(host.Dialogs.Seen.Any(s => s.StartsWith("AboutDialog|")), string.Join(";", host.Dialogs.Seen) + " status:" + host.App.StatusBar.Text);
                using (SqliteConnection db = new SqliteConnection(ConnectionString(host)))
                {
                    db.Open();
                    // group_concat joins the table names in name order, so the expected value
                    // lists exactly these three tables and no others.
                    SqliteCommand tables = new SqliteCommand("SELECT group_concat(name) FROM (SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name)", db);
                    Assert.Equal("QUERYDTLS,SubstitutionToken,product_references", tables.ExecuteScalar());
                }
            }
        });
    }

    static string ConnectionString(Host host)
    {
        // GetFieldValue picks the session manager's field of type CommandLoader, so the test opens
        // the same SQLite file that Host created in the temp folder.
        return ((Act.Data.CommandLoader)CommandBarHelper.GetFieldValue(host.App.ActFramework.SessionManager, typeof(Act.Data.CommandLoader))).ConnectionString;
    }

    [Fact]
    public void LogoffRemovesTheButtonsAndMenuItems()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.App.Logoff();
                Assert.Null(Bar(host)["AbacusCalculatedFields"]);
                foreach (string caption in MenuCaptions.Concat(new[] { "v" + CommandBarHelper.ApplicationTitle }))
                {
                    Assert.Null(Bar(host)[caption]);
                    // Once logged off, each command must report no handler and no item may remain.
                    Assert.False(host.App.RunCommand(caption));
                }
            }
        });
    }

    [Fact]
    public void CalculatedFieldsWindowStopsAtTheHiddenFieldPropertyQuery()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                host.Run("Update Formulas For Current View");
                // The error text ends up in the status bar rather than in a dialog.
                Assert.EndsWith("near \"Contact\": syntax error", host.App.StatusBar.Text);
            }
        });
    }

    static MutableEntityFieldDescriptor Field(Host host, string name)
    {
        // First throws if no contact field has this display name.
        return host.App.ActFramework.Contacts.Descriptors.First(d => d.DisplayName == name);
    }

    static T Private<T>(object owner, string name)
    {
        // GetField returns null for a missing or public name, and GetValue then throws a
        // NullReferenceException.
        return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
    }

    [Fact]
    public void FormulaEditorStopsAtTheHiddenPasswordQuery()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                // The failure comes from the form's constructor itself, before any window opens.
                SqliteException error = Assert.Throws<SqliteException>(() => new FormulaEditorForm(RecordType.Contact, Field(host, "Sales")));
                Assert.EndsWith("near \"PasswordContact\": syntax error", error.Message);
            }
        });
    }

    [Fact]
    public void ExportAndImportAskForTheirFilesAndStopWhenCancelled()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                host.App.StatusBar.Text = "";
                host.Run("About");
                host.Run("What's New");
                // Skip(1) drops the load-time dialog. Field [1] of each "Type|Text|contents" entry
                // is the form title: About opens a Save As dialog and What's New opens an Open
                // dialog, and both are cancelled.
                Assert.Equal(new[] { "Save As", "Open" }, host.Dialogs.Seen.Skip(1).Select(s => s.Split('|')[1]));
                // An empty status bar shows that cancelling ends each command without reporting an
                // error.
                Assert.Equal("", host.App.StatusBar.Text);
            }
        });
    }

    [Fact]
    public void OptionsKeepTheEnableFlagAndAllowOnlyTheFirstRefreshModeInEvaluation()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                bool? enabled = null;
                int mode = -1;
                // Forms other than OptionsForm return false and are cancelled, including the
                // message box that OK brings up.
                host.Dialogs.Answer = form =>
                {
                    if (!(form is OptionsForm)) return false;
                    CheckBox enable = Private<CheckBox>(form, "enableCheckBox");
                    ComboBox modes = Private<ComboBox>(form, "modeComboBox");
                    enabled = enable.Checked;
                    mode = modes.SelectedIndex;
                    enable.Checked = !enable.Checked;
                    modes.SelectedIndex = 2;
                    Private<Button>(form, "okButton").PerformClick();
                    return true;
                };
                host.Run("Enter License Key");
                // .Value throws if no OptionsForm opened, which would mean the answer never ran.
                bool first = enabled.Value;
                host.Run("Enter License Key");
                // The checkbox flipped on the first run reads back flipped on the second, so the
                // setting is kept.
                Assert.Equal(!first, enabled);
                // Index 2 was chosen and OK'd, yet the second opening reads 0; in evaluation only
                // the first mode is kept.
                Assert.Equal(0, mode);
                // One message box per OK, two runs in all.
                Assert.Equal(2, host.Dialogs.Seen.Count(s => s.StartsWith("MessageBoxForm|")));
            }
        });
    }

    [Fact]
    public void RollUpAsksForTheRecordsThenStopsAtTheHiddenFieldPropertyQuery()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                string[] choices = null;
                host.Dialogs.Answer = form =>
                {
                    if (!(form is RecordTypeDialog)) return false;
                    // Records the radio buttons checked when the dialog opens, before "Contacts"
                    // is chosen.
                    choices = Dialogs.All(form).OfType<RadioButton>().Where(r => r.Checked).Select(r => r.Text).ToArray();
                    Dialogs.All(form).OfType<RadioButton>().First(r => r.Text == "Contacts").Checked = true;
                    // The OK button is found by its DialogResult, not its text.
                    Dialogs.All(form).OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                    return true;
                };
                host.Run("Add/Edit Roll-Up Fields");
                // Exactly one radio, the one labelled "Contact", is checked on opening.
                Assert.Equal(new[] { "Contact" }, choices);
                Assert.EndsWith("near \"Contact\": syntax error", host.App.StatusBar.Text);
            }
        });
    }

    [Fact]
    public void FieldControlsGetThePluginContextMenuWithImages()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                Control[] fields = Dialogs.All(host.App.CurrentView).Where(c => !(c is Label)).ToArray();
                // The detail view holds five field controls besides labels, and all of them share
                // one context menu instance.
                Assert.Equal(5, fields.Length);
                Assert.Single(fields.Select(f => f.ContextMenu).Distinct());
                Assert.Equal(new[] { "Update", "Edit Field Content", "Switch Field", "Edit Field Properties" }, fields[0].ContextMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                // xe4a69f0d7d1c2167 is a private field of the view whose ImageList holds the
                // menu's two images.
                Assert.Equal(2, Private<Act.Shared.Windows.Forms.MenuImage>(host.App.CurrentView, "xe4a69f0d7d1c2167").ImageList.Images.Count);
                // Item 3 is "Edit Field Properties"; clicking it throws from SQLite.
                Assert.Throws<SqliteException>(() => fields[0].ContextMenu.MenuItems[3].PerformClick());

                // A field control with a context menu of its own gets the items too, and the shared menu keeps them.
                Act.UI.ContactViews.ContactDetailView view = new Act.UI.ContactViews.ContactDetailView(host.App);
                // This control is given a menu of its own before the view is shown, so the plug-in
                // has to extend a menu it did not create.
                Control own = Dialogs.All(view).Last(c => !(c is Label));
                own.ContextMenu = new ContextMenu();
                host.App.ShowView(view);
                // Both the shared menu and the control's own menu end up with the same four items.
                Assert.All(new[] { Dialogs.All(view).First(c => !(c is Label)).ContextMenu, own.ContextMenu }, menu => Assert.Equal(4, menu.MenuItems.Count));
            }
        });
    }

    /// <summary>Puts a formula state for every contact field in the plug-in's cache, as LoadState keeps it.</summary>
    static void Seed(Host host, params PromptOption[] sales_phone)
    {
        // Cleared first so that no entry left by an earlier fact remains; sales_phone needs at
        // least two elements or indexing throws.
        CommandBarHelper.Cache.Clear();
        foreach (MutableEntityFieldDescriptor field in host.App.ActFramework.Contacts.Descriptors)
            CommandBarHelper.Cache[field] = new PromptOption("", true);
        CommandBarHelper.Cache[Field(host, "Sales")] = sales_phone[0];
        CommandBarHelper.Cache[Field(host, "Phone")] = sales_phone[1];
    }

    [Fact]
    public void FormulaControlsTakeTheirStateColoursAndDependentFormulasAreRecomputed()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                // The formula text wraps "Phone" in the plug-in's token markers; Sales is set to
                // that token times 2.
                string token = @"x15ab16837b0fc901\xB594CD2121258FC05FF8824328757877" + "Phone" + @"xC9FB72BEA0F5CE79338EB299320D1EFF";
                Seed(host, new PromptOption(token + " * 2", true), new PromptOption("555", false));
                host.App.ShowView(new Act.UI.ContactViews.ContactDetailView(host.App));
                // Controls are matched to fields through the plug-in's descriptor lookup, not by
                // position.
                Control sales = Dialogs.All(host.App.CurrentView).First(c => CommandBarHelper.GetControlFieldDescriptor(c) == Field(host, "Sales"));
                Control phone = Dialogs.All(host.App.CurrentView).First(c => CommandBarHelper.GetControlFieldDescriptor(c) == Field(host, "Phone"));
                Assert.Equal(new[] { OptionsForm.MainTextColor, OptionsForm.MainBackColor }, new[] { sales.ForeColor, sales.BackColor });
                // Phone, seeded with the flag false, takes the alert colours, while Sales with the
                // flag true takes the main ones.
                Assert.Equal(new[] { OptionsForm.AlertTextColor, OptionsForm.AlertBackColor }, new[] { phone.ForeColor, phone.BackColor });

                // Saving Phone fails in the hidden statement and says so; recomputing Sales fails in the hidden query,
                // and reporting it in FormatErrorMessage's hidden replacements.
                ArgumentException error = Assert.Throws<ArgumentException>(() => Field(host, "Phone").SetValue(host.App.ApplicationState.CurrentContact, "555-0199"));
                // The stack trace shows that the exception passed through the plug-in's
                // UpdateFormulaControl handler.
                Assert.Contains("ABV.Plugin.UpdateFormulaControl", error.StackTrace);
                Assert.Contains(host.Dialogs.Seen, s => s.StartsWith("MessageBoxForm|" + CommandBarHelper.ApplicationTitle) && s.EndsWith("syntax error"));

                Assert.Throws<SqliteException>(() => host.App.ActFramework.PickLists.AddItem(host.App.ActFramework.PickLists.GetPickList("Status"), "Partner"));
                // After the pick list change throws, the plug-in's cache is expected to be empty.
                Assert.Empty(CommandBarHelper.Cache);
            }
        });
    }

    [Fact]
    public void VersionCommandShowsTheAboutDialog()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                host.Run("v" + CommandBarHelper.ApplicationTitle);
                // The About dialog's title is the application title, and its contents include
                // ApplicationVersion.
                Assert.Contains(host.Dialogs.Seen, s => s.StartsWith("AboutDialog|" + CommandBarHelper.ApplicationTitle + "|") && s.Contains(CommandBarHelper.ApplicationVersion));
            }
        });
    }

    [Fact]
    public void LicenceKeyPromptRefusesAWrongAndAnEmptyKey()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                string key = "not-a-key";
                host.Dialogs.Answer = form =>
                {
                    // The TextViewerForm opened by "View HTML help" acts as the key prompt; its
                    // text box gets the current key and OK is clicked.
                    if (!(form is TextViewerForm)) return false;
                    ((TextViewerForm)form).ContentTextBox.Text = key;
                    Dialogs.Click(form, "OK");
                    return true;
                };
                host.Run("View HTML help");
                key = "";
                host.Run("View HTML help");
                // Both the wrong key and the empty one produce the refusal message, once each.
                Assert.Equal(2, host.Dialogs.Seen.Count(s => s.EndsWith("|The licence key is not valid.")));
                Assert.DoesNotContain(host.Dialogs.Seen, s => s.StartsWith("AboutDialog|"));
                Assert.True(CommandBarHelper.IsEvaluation);
                // Neither attempt leaves a stored key, and the plug-in stays in evaluation.
                Assert.False(CommandBarHelper.CheckStoredKey());
            }
        });
    }

    [Fact]
    public void ViewLogShowsTheLogLocation()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                host.Run("View Log");
                // The viewer has no title; its contents are the log location and an OK button.
                Assert.Contains("TextViewerForm||file:///example|OK", host.Dialogs.Seen);
            }
        });
    }

    [Fact]
    public void HelperCallsWork()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                string secret = TripleDesCipher.Encrypt(" formula text ", "seed");
                // Decrypt returns the text without its surrounding spaces.
                Assert.Equal("formula text", TripleDesCipher.Decrypt(secret, "seed"));
                int years, months, days;
                // The later date comes first: two years and two months from the earlier date leave
                // five days to reach the later one, giving 2, 2, 5.
                CommandBarHelper.GetDateDifference(new DateTime(2024, 3, 10), new DateTime(2022, 1, 5), out years, out months, out days);
                Assert.Equal(new[] { 2, 2, 5 }, new[] { years, months, days });
                Assert.Throws<Exception>(() => CommandBarHelper.SetContactName(host.App.ApplicationState.CurrentContact.ID, "Ann Smith"));
                Assert.Throws<Exception>(() => CommandBarHelper.FindContact(null));
                // Whitespace and an unknown name both give null, while null itself throws.
                Assert.Null(CommandBarHelper.FindContact(" "));
                Assert.Null(CommandBarHelper.FindContact("Ann Smith"));
                Assert.Throws<SqliteException>(() => CommandBarHelper.GetContactValue(host.App.ApplicationState.CurrentContact, "Sales"));
                // An empty StrongBox yields null.
                Assert.Null(CommandBarHelper.FindFieldValue(new System.Runtime.CompilerServices.StrongBox<object>(), "Sales", 2));
                // CurrentGroup is cleared through reflection so that the group lookup has no
                // current record.
                host.App.ApplicationState.GetType().GetProperty("CurrentGroup").SetValue(host.App.ApplicationState, null);
                Assert.Throws<ArgumentException>(() => CommandBarHelper.LoadCachedValue("[Members] + 1", RecordType.Group));
                // Items are trimmed, matches removed and order kept: " a ", "b", "c " minus "b"
                // gives "a", "c".
                Assert.Equal(new[] { "a", "c" }, CommandBarHelper.ExceptTrimmedStrings(new[] { " a ", "b", "c " }, new[] { "b" }));
                Assert.Equal(System.Data.DbType.Int32, CommandBarHelper.GetDbType((short)1));
                Assert.Equal(System.Data.DbType.Date, CommandBarHelper.GetDbType(DateTime.Now));
                // A short maps to Int32, but a long falls through to String.
                Assert.Equal(System.Data.DbType.String, CommandBarHelper.GetDbType(1L));
                Assert.True(CommandBarHelper.IsBetween(new DateTime(2024, 1, 2), new DateTime(2024, 1, 1), new DateTime(2024, 1, 3)));
                // A string is not compared as a date, so it counts as out of range even when its
                // text is inside it.
                Assert.False(CommandBarHelper.IsBetween("2024-01-02", new DateTime(2024, 1, 1), new DateTime(2024, 1, 3)));
                Assert.Equal("Ann Smith", CommandBarHelper.ToTitleCase("ann smith"));
                MemoryStream copy = new MemoryStream();
                CommandBarHelper.CopyStream(new MemoryStream(new byte[20000]), copy);
                // All 20000 bytes arrive in the copy.
                Assert.Equal(20000, copy.Length);
            }
        });
    }
}
