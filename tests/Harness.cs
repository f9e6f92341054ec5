// Test helpers: runs a test's window work on one UI thread, answers the modal dialogs it opens,
// and starts the host the way the start (example/) does: AsmProxy -> ABV.Plugin -> logon.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Act.UI;
using Act.UI.ContactViews;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
    /// <summary>Runs the action on a new STA thread and fails the test with its exception.</summary>
    public static void Run(Action action)
    {
        Exception error = null;
        Thread thread = new Thread(() => { try { action(); } catch (Exception ex) { error = ex; } });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(TimeSpan.FromSeconds(90)), "the UI work did not finish");
        if (error != null) throw new TargetInvocationException(error);
    }
}

/// <summary>Answers every modal dialog: by default it notes and closes it, or Answer handles it.</summary>
sealed class Dialogs : IDisposable
{
    readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };
    readonly HashSet<Form> _handled = new HashSet<Form>();
    public readonly List<string> Seen = new List<string>();
    public Func<Form, bool> Answer;

    public Dialogs()
    {
        _timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                if (form.Modal && form.Visible && _handled.Add(form))
                {
                    Seen.Add(form.GetType().Name + "|" + form.Text + "|" + Describe(form));
                    // Answered after the tick returns, so that a dialog the answer opens is answered too.
                    form.BeginInvoke((Action)(() => { if (Answer == null || !Answer(form)) Cancel(form); }));
                }
        };
        _timer.Start();
    }

    /// <summary>The message of a message box, or the texts of a form's controls.</summary>
    public static string Describe(Form form)
    {
        FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        if (message != null) return (string)message.GetValue(form);
        return string.Join("|", All(form).Select(c => c.Text).Where(t => t.Length > 0));
    }

    public static IEnumerable<Control> All(Control parent)
    {
        foreach (Control c in parent.Controls)
        {
            yield return c;
            foreach (Control child in All(c)) yield return child;
        }
    }

    static void Cancel(Form form)
    {
        Button cancel = All(form).OfType<Button>().FirstOrDefault(b => b.Text == "Cancel");
        if (cancel != null) cancel.PerformClick();
        else form.Close();
    }

    public static void Click(Form form, string buttonText)
    {
        All(form).OfType<Button>().First(b => b.Text == buttonText).PerformClick();
    }

    public void Dispose() { _timer.Dispose(); }
}

/// <summary>The host window with the plug-in loaded through AsmProxy, as the start does it.</summary>
sealed class Host : IDisposable
{
    public readonly ActApplication App;
    public readonly ABV.AsmProxy Proxy = new ABV.AsmProxy();
    public readonly Dialogs Dialogs = new Dialogs();

    public Host(string version = "12.0", bool logon = true)
    {
        App = Program.CreateHost(Path.Combine(Path.GetTempPath(), "abv-test-" + Guid.NewGuid() + ".db"), version);
        App.Show();
        Proxy.OnLoad(App);
        if (!logon) return;
        App.Logon();
        App.ShowView(new ContactDetailView(App));
    }

    /// <summary>Moves to the contact list: on a detail view every repaint of a formula control runs the
    /// hidden field-property query, which fails, and a dialog repaints its owner before it opens.</summary>
    public void ShowContactList() { App.ShowView(new ContactListView(App)); }

    public int PluginCount { get { return ((System.Collections.ArrayList)typeof(ABV.AsmProxy).GetField("_plugins", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Proxy)).Count; } }

    /// <summary>Runs a host command and lets the dialogs it opens be answered.</summary>
    public void Run(string command) { Assert.True(App.RunCommand(command), "no handler for " + command); }

    public void Dispose()
    {
        if (App.ActFramework.IsLoggedOn) App.Logoff();
        Proxy.OnUnLoad();
        Dialogs.Dispose();
        App.Dispose();
    }
}
