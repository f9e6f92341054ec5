// One short test a job (J1-J17 of the guide), each through the plug-in as the start loads it.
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

public class JobTests
{
    static readonly string[] MenuCaptions = { "Edit Import Mappings", "Update Formulas For Current View", "Add/Edit Roll-Up Fields", "About", "What's New",
        "Enter License Key", "View Log", "Customer Support", "How to use this product", "Download Latest Version", "View HTML help" };

    static CommandBarControls Bar(Host host) { return host.App.Explorer.CommandBarCollection[""].ControlCollection; }

    [Fact]
    public void J1_ProxyStartsThePluginBesideIt()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host(logon: false))
                Assert.Equal(1, host.PluginCount);
        });
    }

    [Fact]
    public void J2_WithoutAKeyThePluginShowsTheUpdateDialogAndRunsAsEvaluation()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host(logon: false))
            {
                Assert.Contains(host.Dialogs.Seen, s => s.StartsWith("AboutForm|") && s.Contains("Update"));
                Assert.True(CommandBarHelper.IsEvaluation);
                Assert.Same(host.App, CommandBarHelper.Application);
                Assert.Null(Bar(host)["AbacusCalculatedFields"]);
                host.App.Logon();
                Assert.NotNull(Bar(host)["AbacusCalculatedFields"]);
            }
        });
    }

    [Fact]
    public void J3_LogonAddsTheMenuWithItsCommandsAndRunsTheSetupScript()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                CommandBarControl parent = Bar(host)["AbacusCalculatedFields"];
                Assert.Equal(CommandBarHelper.ApplicationTitle, parent.Caption);
                foreach (string caption in MenuCaptions.Concat(new[] { "v" + CommandBarHelper.ApplicationTitle }))
                    Assert.NotNull(Bar(host)[caption]);
                Assert.False(host.App.RunCommand("Edit Import Mappings"));
                host.ShowContactList();
                host.Run("v" + CommandBarHelper.ApplicationTitle);
                Assert.True(host.Dialogs.Seen.Any(s => s.StartsWith("AboutDialog|")), string.Join(";", host.Dialogs.Seen) + " status:" + host.App.StatusBar.Text);
                using (SqliteConnection db = new SqliteConnection(ConnectionString(host)))
                {
                    db.Open();
                    SqliteCommand tables = new SqliteCommand("SELECT group_concat(name) FROM (SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name)", db);
                    Assert.Equal("QUERYDTLS,SubstitutionToken,product_references", tables.ExecuteScalar());
                }
            }
        });
    }

    static string ConnectionString(Host host)
    {
        return ((Act.Data.CommandLoader)CommandBarHelper.GetFieldValue(host.App.ActFramework.SessionManager, typeof(Act.Data.CommandLoader))).ConnectionString;
    }

    [Fact]
    public void J4_LogoffRemovesTheButtonsAndMenuItems()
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
                    Assert.False(host.App.RunCommand(caption));
                }
            }
        });
    }

    [Fact]
    public void J5_CalculatedFieldsWindowStopsAtTheHiddenFieldPropertyQuery()
    {
        Ui.Run(() =>
        {
            using (Host host = new Host())
            {
                host.ShowContactList();
                host.Run("Update Formulas For Current View");
                Assert.EndsWith("near \"Contact\": syntax error", host.App.StatusBar.Text);
            }
        });
    }
}
