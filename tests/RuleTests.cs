// Tests of the rules, branches and error paths the jobs rest on, related cases grouped.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.DataTransfer;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// Facts that touch forms or the host run their bodies through Ui.Run, and each Host sits in a
/// using block so its state ends with the test.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ProxyLoadsLibrariesEndingIn9OnlyUpToVersion9And10OnlyFrom10()
    {
        // The copies go into the folder of the assembly holding ABV.AsmProxy, because the plugin
        // count read below changes with what is in that folder.
        string folder = Path.GetDirectoryName(typeof(ABV.AsmProxy).Assembly.Location);
        // Copies ActDataTransfer.dll under the given name, starts a host at the given version,
        // reads its PluginCount and deletes the copy in finally, so a failing host still leaves no
        // copy behind for the next call.
        Func<string, string, int> plugins = (copyName, version) =>
        {
            string copy = Path.Combine(folder, copyName);
            File.Copy(Path.Combine(folder, "ActDataTransfer.dll"), copy, true);
            int count = 0;
            try { Ui.Run(() => { using (Host host = new Host(version, false)) count = host.PluginCount; }); }
            finally { File.Delete(copy); }
            return count;
        };
        // Expected counts, traced: Probe10 at 9.0 gives 1 and at 10.1 gives 2; Probe9 at 9.5 gives
        // 2 and at 12.0 gives 1, so each copy counts only on its own side of version 10.
        Assert.Equal(new[] { 1, 2, 2, 1 }, new[] { plugins("Probe10.dll", "9.0"), plugins("Probe10.dll", "10.1"), plugins("Probe9.dll", "9.5"), plugins("Probe9.dll", "12.0") });
    }

    [Fact]
    public void VersionCheckAndRecordTypesFollowTheHostVersion()
    {
        Ui.Run(() =>
        {
            // Below version 8 the add-on stops after a single message box carrying the application
            // title, and it adds no AbacusCalculatedFields control to the command bar.
            using (Host old = new Host("7.0"))
            {
                Assert.Equal(new[] { "MessageBoxForm|" + CommandBarHelper.ApplicationTitle + "|This add-on needs version 8 or later of the host; it is not started." }, old.Dialogs.Seen);
                Assert.Null(old.App.Explorer.CommandBarCollection[""].ControlCollection["AbacusCalculatedFields"]);
            }
            using (Host nine = new Host("9.0", false))
            {
                // At 9.0 the version's record type is Opportunity and "Company" also maps to
                // Opportunity. "group" and "CONTACT" show that names match regardless of case, and
                // an unknown name such as "Lead" throws a plain Exception.
                Assert.Equal(RecordType.Opportunity, CommandBarHelper.GetRecordTypeForVersion());
                Assert.Equal(RecordType.Opportunity, CommandBarHelper.GetRecordType("Company"));
                Assert.Equal(RecordType.Group, CommandBarHelper.GetRecordType("group"));
                Assert.Equal(RecordType.Contact, CommandBarHelper.GetRecordType("CONTACT"));
                Assert.Throws<Exception>(() => CommandBarHelper.GetRecordType("Lead"));
            }
            // From 12.0 on, "Company" maps to the Company record type itself.
            using (Host twelve = new Host("12.0", false))
                Assert.Equal(RecordType.Company, CommandBarHelper.GetRecordType("Company"));
        });
    }

    [Fact]
    public void IsAffirmativeAcceptsTTrueAnd1Only()
    {
        // Surrounding spaces and letter case are ignored (" t ", "True"), while "yes", "0" and the
        // empty string are all rejected.
        Assert.True(CommandBarHelper.IsAffirmative(" t "));
        Assert.True(CommandBarHelper.IsAffirmative("True"));
        Assert.True(CommandBarHelper.IsAffirmative("1"));
        Assert.False(CommandBarHelper.IsAffirmative("yes"));
        Assert.False(CommandBarHelper.IsAffirmative("0"));
        Assert.False(CommandBarHelper.IsAffirmative(""));
    }

    [Fact]
    public void SetFieldValueConvertsByFieldTypeAndKeepsAValueItCannotConvert()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                // The wrapper below finds built-in contact fields by display name.
                EntityManagerFields contacts = new EntityManagerFields(host.App.ActFramework.Contacts);
                MutableEntity contact = host.App.ApplicationState.CurrentContact;
                // Birthday and Visits are added here so that date and number conversions are
                // covered beside the built-in fields.
                MutableEntityFieldDescriptor birthday = host.App.ActFramework.Contacts.AddField("Contact", "Birthday", "Birthday", FieldDataType.Date);
                MutableEntityFieldDescriptor visits = host.App.ActFramework.Contacts.AddField("Contact", "Visits", "Visits", FieldDataType.Number);
                // Text and numbers are converted by the target field's type. "12.50" becomes the
                // decimal 12.50, "2024-02-29" becomes a leap-day DateTime, "true" becomes a bool,
                // and 41.6 is rounded to 42 for a number field.
                CommandBarHelper.SetFieldValue(contacts["Sales"], contact, "12.50");
                CommandBarHelper.SetFieldValue(birthday, contact, "2024-02-29");
                CommandBarHelper.SetFieldValue(contacts["Active"], contact, "true");
                CommandBarHelper.SetFieldValue(visits, contact, 41.6);
                Assert.Equal(12.50m, contacts["Sales"].GetValue(contact));
                Assert.Equal(new DateTime(2024, 2, 29), birthday.GetValue(contact));
                Assert.Equal(true, contacts["Active"].GetValue(contact));
                Assert.Equal(42, visits.GetValue(contact));
                // Each change is also saved through a hidden statement, which fails and says so; no value was reported.
                Assert.Equal(4, host.Dialogs.Seen.Count(s => s.EndsWith("syntax error")));
                Assert.DoesNotContain(host.Dialogs.Seen, s => s.EndsWith(" , SS"));

                // "maybe" is no boolean, so the text is stored as given instead of causing an
                // exception.
                CommandBarHelper.SetFieldValue(contacts["Active"], contact, "maybe");
                Assert.Equal("maybe", contacts["Active"].GetValue(contact));
                // A text field's maximum length is read through a hidden property name, so it is reported and kept.
                CommandBarHelper.SetFieldValue(contacts["Phone"], contact, 5550100);
                Assert.Equal(5550100, contacts["Phone"].GetValue(contact));
                Assert.Equal(2, host.Dialogs.Seen.Count(s => s.StartsWith("MessageBoxForm|") && s.EndsWith(" , SS")));
                // A null value clears the field.
                CommandBarHelper.SetFieldValue(contacts["Sales"], contact, null);
                Assert.Null(contacts["Sales"].GetValue(contact));
            }
        });
    }

    /// <summary>
    /// Indexes an entity manager's field descriptors by display name. First throws when no
    /// descriptor matches, so a misspelt name fails the test at lookup time.
    /// </summary>
    sealed class EntityManagerFields
    {
        readonly EntityManager _manager;
        public EntityManagerFields(EntityManager manager) { _manager = manager; }
        public MutableEntityFieldDescriptor this[string name] { get { return _manager.Descriptors.First(d => d.DisplayName == name); } }
    }

    [Fact]
    public void BuildKeyFilterNarrowsToTheCurrentRecordOrTheLookup()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                // The ids are in record order; ids[0] is the current contact and ids[1] is the one
                // the "bob jones" lookup finds below.
                Guid[] ids = host.App.ActFramework.Contacts.Records.Select(r => r.ID).ToArray();
                // SaveTarget.All needs no narrowing, so the filter is the empty string.
                Assert.Equal("", CommandBarHelper.BuildKeyFilter(CommandBarHelper.SaveTarget.All, "Total", RecordType.Contact));
                // Default2 narrows to the current record, so only ids[0] appears.
                Assert.Equal("UPDATE product_references set Total = (SELECT Total'" + ids[0] + "')",
                    CommandBarHelper.BuildKeyFilter(CommandBarHelper.SaveTarget.Default2, "Total", RecordType.Contact));
                // Before any lookup is made, the Lookup target lists both records, each quoted and
                // separated by a comma.
                Assert.EndsWith("'" + ids[0] + "','" + ids[1] + "')", CommandBarHelper.BuildKeyFilter(CommandBarHelper.SaveTarget.Lookup, "Total", RecordType.Contact));

                Act.Framework.Lookups.LookupManager lookups = host.App.ActFramework.Lookups;
                // Replacing the lookup with "bob jones" leaves only ids[1] in the filter.
                lookups.LookupContactsReplace("bob jones", OperatorEnum.EqualTo, lookups.GetCriteriaColumn("Contact", true), false, true);
                Assert.EndsWith("(SELECT Total'" + ids[1] + "')", CommandBarHelper.BuildKeyFilter(CommandBarHelper.SaveTarget.Lookup, "Total", RecordType.Contact));
                // A lookup that matches no one makes the Lookup target throw with the message
                // below, instead of returning an empty filter.
                lookups.LookupContactsReplace("Nobody", OperatorEnum.EqualTo, lookups.GetCriteriaColumn("Contact", true), false, true);
                Exception error = Assert.Throws<Exception>(() => CommandBarHelper.BuildKeyFilter(CommandBarHelper.SaveTarget.Lookup, "Total", RecordType.Contact));
                Assert.Equal("The list of candidates for the calculated field cannot be empty.", error.Message);
            }
        });
    }

    [Fact]
    public void LongFormulaTextsAreStoredCompressedAndReadBack()
    {
        // Worked size: "[Sales] * 2 + " is 14 characters, so 600 repeats plus "1" give 8401
        // characters, and the stored form must be under 840.
        string formula = string.Concat(Enumerable.Repeat("[Sales] * 2 + ", 600)) + "1";
        string stored = StringHelper.Encode(ref formula);
        Assert.True(stored.Length < formula.Length / 10);
        Assert.Equal(formula, StringHelper.Decode(stored));
        // Text that was never encoded decodes to itself, so plain stored formulas still read back.
        Assert.Equal("[Sales] * 2", StringHelper.Decode("[Sales] * 2"));

        // A text that stays long once encoded goes to a file beside the library (the separators of its name are hidden).
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                MutableEntityFieldDescriptor sales = host.App.ActFramework.Contacts.Descriptors.First(d => d.DisplayName == "Sales");
                string file = Path.GetDirectoryName(typeof(CommandBarHelper).Assembly.Location) + "SalesContact";
                // 400 GUIDs in "N" form are 12800 hex characters. Random text like this does not
                // shrink much, so it stays long once encoded.
                Func<string> random = () => string.Concat(Enumerable.Range(0, 400).Select(i => Guid.NewGuid().ToString("N")));
                string second = random();
                try
                {
                    // The second store writes to the same file as the first one. The file then
                    // holds exactly the second text, unencoded, and finally removes it.
                    CommandBarHelper.StoreState(sales, new PromptOption(random(), true), RecordType.Contact, false, CommandBarHelper.SaveTarget.DefinitionOnly);
                    CommandBarHelper.StoreState(sales, new PromptOption(second, true), RecordType.Contact, false, CommandBarHelper.SaveTarget.DefinitionOnly);
                    Assert.Equal(second, File.ReadAllText(file));
                }
                finally { File.Delete(file); }
            }
        });
    }

    [Fact]
    public void ScriptRunnerRunsEachBatchBetweenGoLines()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                // Batches are split at lines holding only GO, in any case and with surrounding
                // spaces. The blank batch between the first two GO lines does not fail, and the
                // last batch runs two statements together.
                EmbeddedResourceProcessor.ProcessContent("CREATE TABLE First (A TEXT)\nGO\n\n  go  \nCREATE TABLE Second (B TEXT);\nINSERT INTO Second VALUES ('x')\nGo\n");
                // group_concat over the sorted names shows that both tables were created.
                Assert.Equal("First,Second", CommandBarHelper.ExecuteScalar("SELECT group_concat(name) FROM (SELECT name FROM sqlite_master WHERE name IN ('First', 'Second') ORDER BY name)"));
                Assert.Equal("x", CommandBarHelper.ExecuteScalar("SELECT B FROM Second"));
                // Creating First again raises SqliteException out of the runner, so batch errors
                // are not swallowed.
                Assert.Throws<SqliteException>(() => EmbeddedResourceProcessor.ProcessContent("CREATE TABLE First (A TEXT)\nGO"));
            }
        });
    }

    [Fact]
    public void DateDifferenceAcrossMonthEndsAndLeapYears()
    {
        // Collects the three out values into one array for comparison.
        Func<DateTime, DateTime, int[]> difference = (end, start) =>
        {
            int years, months, days;
            CommandBarHelper.GetDateDifference(end, start, out years, out months, out days);
            return new[] { years, months, days };
        };
        // From 31 January to 1 March 2024 the result is 1 month and 1 day.
        Assert.Equal(new[] { 0, 1, 1 }, difference(new DateTime(2024, 3, 1), new DateTime(2024, 1, 31)));
        // From 29 February 2024 to 28 February 2025 is 11 months and 28 days, one day short of a
        // full year.
        Assert.Equal(new[] { 0, 11, 28 }, difference(new DateTime(2025, 2, 28), new DateTime(2024, 2, 29)));
        // 2000 is a leap year under the century rule, so 28 February to 1 March spans 2 days,
        // while in 1900, which is not a leap year, it spans 1.
        Assert.Equal(new[] { 0, 0, 2 }, difference(new DateTime(2000, 3, 1), new DateTime(2000, 2, 28)));
        Assert.Equal(new[] { 0, 0, 1 }, difference(new DateTime(1900, 3, 1), new DateTime(1900, 2, 28)));
        // An exact anniversary gives whole years with zero months and days.
        Assert.Equal(new[] { 3, 0, 0 }, difference(new DateTime(2027, 6, 15), new DateTime(2024, 6, 15)));
    }

    [Fact]
    public void StoredKeyThatDoesNotDecryptToTheProductIsRefused()
    {
        // Uses a real key under HKEY_CURRENT_USER; finally deletes only the LicenseKey value, and
        // the key itself stays.
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("AbacusCalculatedFields");
        try
        {
            // The stored value is encrypted under a different key text. The check returns false,
            // and the add-on then reports evaluation mode.
            key.SetValue("LicenseKey", TripleDesCipher.Encrypt(CommandBarHelper.ApplicationTitle, "another machine"));
            Assert.False(CommandBarHelper.CheckStoredKey());
            Assert.True(CommandBarHelper.IsEvaluation);
            // A value that is not Base64 also yields false instead of an exception.
            key.SetValue("LicenseKey", "%%% not base64 %%%");
            Assert.False(CommandBarHelper.CheckStoredKey());
        }
        finally { key.DeleteValue("LicenseKey", false); }
    }

    [Fact]
    public void QuestionBoxRemembersATickedAnswerForItsKey()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                // Dialogs without a visible check box are left unanswered (false). Otherwise the
                // handler ticks the box and clicks No.
                host.Dialogs.Answer = form =>
                {
                    CheckBox remember = Dialogs.All(form).OfType<CheckBox>().FirstOrDefault(c => c.Visible);
                    if (remember == null) return false;
                    remember.Checked = true;
                    Dialogs.Click(form, "No");
                    return true;
                };
                // Both calls use the key "overwrite"; the second returns the remembered answer, so
                // Seen past its first entry holds one dialog.
                DialogResult first = CommandBarHelper.ShowConfirmDialog("overwrite", "Overwrite the formula?", MessageBoxButtons.YesNoCancel, "remember");
                DialogResult second = CommandBarHelper.ShowConfirmDialog("overwrite", "Overwrite the formula?", MessageBoxButtons.YesNoCancel, "remember");
                Assert.Equal(first, second);
                Assert.Single(host.Dialogs.Seen.Skip(1));
                // Clearing the remembered answers makes the same call show the box again, bringing
                // the count to 2.
                CacheRegistry.ClearRememberedAnswers();
                CommandBarHelper.ShowConfirmDialog("overwrite", "Overwrite the formula?", MessageBoxButtons.YesNoCancel, "remember");
                Assert.Equal(2, host.Dialogs.Seen.Skip(1).Count());
            }
        });
    }

    [Fact]
    public void GridSearchFindsByPrefixAndSelectsTheRow()
    {
        Ui.Run(() =>
        {
            using (Form form = new Form())
            {
                GridSearchControl search = new GridSearchControl();
                form.Controls.Add(search);
                form.Show();
                // Rows come back sorted: Active, Contact, Phone, Sales. Column 1 holds the
                // formatter's result, so row 2, Phone, shows its length 5.
                search.PopulateWithFormatter(new object[] { "Sales", "Phone", "Contact", "Active" }, "Active", value => value.ToString().Length);
                Assert.Equal(4, search.Grid.Rows.Count);
                Assert.Equal("Contact", search.Grid.GetData(1, 0));
                Assert.Equal(5, search.Grid.GetData(2, 1));
                Assert.Null(search.SelectedValue);

                Action<string> type = text =>
                {
                    search.SearchTextBox.Text = text;
                    // OnKeyUp is protected, so it is called through reflection to act as a key
                    // release after the text changes.
                    typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(search.SearchTextBox, new object[] { new KeyEventArgs(Keys.A) });
                };
                // "ph" matches Phone by prefix regardless of case. The box is completed to
                // "Phone", with the untyped rest "one" selected.
                type("ph");
                Assert.Equal("Phone", search.SelectedValue);
                Assert.Equal("Phone", search.SearchTextBox.Text);
                Assert.Equal("one", search.SearchTextBox.SelectedText);
                // Text with no match leaves the earlier selection in place.
                type("zz");
                Assert.Equal("Phone", search.SelectedValue);
            }
        });
    }

    [Fact]
    public void FormulaTextBoxColoursKeywordsAndUndoesAndRedoes()
    {
        Ui.Run(() =>
        {
            using (Form form = new Form())
            {
                FormulaTextBox box = new FormulaTextBox();
                // With two undo levels, the two undos below reach "1" and no older state is kept.
                box.MaxUndoLevels = 2;
                form.Controls.Add(box);
                form.Show();
                box.SetFieldKeywords(new ArrayList { "+", "AND" }, new object[] { "ABS" });
                box.Text = "1";
                box.Text = "2";
                // Offsets in the text: 0 is the A of ABS, a function; 13 is the A of AND, a
                // keyword; 17 is the plain "3". Functions and keywords get different colours, and
                // the plain digit keeps ForeColor.
                box.Text = "ABS([Sales]) AND 3";
                box.Select(0, 1);
                Color function = box.SelectionColor;
                box.Select(13, 1);
                Color keyword = box.SelectionColor;
                box.Select(17, 1);
                Assert.NotEqual(function, keyword);
                Assert.NotEqual(box.ForeColor, keyword);
                Assert.Equal(box.ForeColor, box.SelectionColor);

                box.Undo();
                box.Undo();
                Assert.Equal("1", box.Text);
                Assert.False(box.CanUndo);
                box.Redo();
                Assert.Equal("2", box.Text);
                // Setting new text after a redo empties the redo history.
                box.Text = "4";
                Assert.False(box.CanRedo);
            }
        });
    }

    /// <summary>
    /// Exposes the protected WndProc so a test can feed raw window messages, with the key code
    /// carried in wParam.
    /// </summary>
    sealed class KeyBox : PasteAwareRichTextBox
    {
        public void Send(int message, Keys key)
        {
            Message m = Message.Create(Handle, message, (IntPtr)(int)key, IntPtr.Zero);
            WndProc(ref m);
        }
    }

    [Fact]
    public void FormulaBoxPastesOnlyWhileCtrlIsHeldAndItsEditMenuServesAnyTextBox()
    {
        Ui.Run(() =>
        {
            using (Form form = new Form())
            {
                KeyBox box = new KeyBox();
                TextBox other = new TextBox { Top = 100 };
                form.Controls.Add(box);
                form.Controls.Add(other);
                form.Show();
                Clipboard.Clear();
                // A paste is sent while the clipboard is empty and no key is held; the test goes
                // on only if that does not throw.
                box.Send(NativeMethods.WmPaste, Keys.None);
                Clipboard.SetText("[Sales]");
                box.Focus();
                // Ctrl down followed by V pastes the clipboard text.
                box.Send(NativeMethods.WmKeyDown, Keys.ControlKey);
                box.Send(NativeMethods.WmKeyDown, Keys.V);
                Assert.Equal("[Sales]", box.Text);
                // Moving focus away and back forgets the held Ctrl, so V alone pastes nothing and
                // the text is not doubled.
                other.Focus();
                box.Focus();
                box.Send(NativeMethods.WmKeyDown, Keys.V);
                Assert.Equal("[Sales]", box.Text);

                // The menu serves a plain TextBox. OnPopup is protected and is invoked through
                // reflection, after which item 0 follows other.CanUndo and item 1 is disabled.
                CommandContextMenu menu = new CommandContextMenu { Command = other };
                TextEditMenu.AttachEditMenu(menu);
                typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { EventArgs.Empty });
                Assert.Equal(new[] { other.CanUndo, false }, new[] { menu.MenuItems[0].Enabled, menu.MenuItems[1].Enabled });
            }
        });
    }
}
