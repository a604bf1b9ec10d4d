/*
 * Drives the real setup form from a test, reading its private controls by reflection and pumping
 * the message loop so that events, timers and dialogs run on the test thread. A timer started in
 * the constructor scans the open forms every 100 ms, records each new dialog once and passes it to
 * OnDialog, which by default closes it. Click pumps briefly after each press, and WaitFor pumps
 * until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fenlenor.Data;
using Fenlenor.QCenter;
using Setup.Controllers;

namespace Tests
{
    /// <summary>
    /// Drives the wizard as a user does: the form made as the program makes it, shown, and its
    /// buttons clicked. Dialogs that open on top of it are answered by the handler set in
    /// OnDialog; their captions and texts are kept in Dialogs.
    /// </summary>
    class Wizard : IDisposable
    {
        /// <summary>
        /// The data and record files sit beside the SetupControl assembly; tests write and read
        /// them there.
        /// </summary>
        public static readonly string ProgramFolder = Path.GetDirectoryName(typeof(SetupControl).Assembly.Location);
        public static readonly string DataFile = Path.Combine(ProgramFolder, AddinInstaller.DATAFILE);
        public static readonly string RecordFile = Path.Combine(ProgramFolder, AddinInstaller.RECORDFILE);

        public readonly Setup.UI.Setup Form;
        public readonly List<string> Dialogs = new List<string>();
        public Action<Form> OnDialog = delegate(Form dialog) { dialog.Close(); };
        readonly System.Windows.Forms.Timer m_watcher = new System.Windows.Forms.Timer();

        public Wizard()
        {
            Form = new Setup.UI.Setup();
            Form.Show();
            m_watcher.Interval = 100;
            m_watcher.Tick += WatchDialogs;
            m_watcher.Start();
            // A short pump lets the shown form finish loading before tests read its controls.
            Pump(200);
        }

        void WatchDialogs(object sender, EventArgs e)
        {
            // A copied list is used because OnDialog may close forms while the loop runs; the seen
            // tag stops a dialog that stays open from being recorded again on the next tick.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                if (open == Form || open.IsDisposed || !open.Visible || open.Tag as string == "seen")
                    continue;
                open.Tag = "seen";
                Dialogs.Add(open.Text + ": " + DialogText(open));
                OnDialog(open);
            }
        }

        static string DialogText(Form dialog)
        {
            string text = "";
            foreach (Control control in dialog.Controls)
                if (!(control is Button))
                    text += control.Text + " ";
            // Walks from the dialog's own class up to Form, adding every private string field
            // declared at each level, so message text kept in fields is captured too.
            for (Type type = dialog.GetType(); type != typeof(Form); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.FieldType == typeof(string))
                        text += field.GetValue(dialog) + " ";
            return text;
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Setup.UI.Setup).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public string Page
        {
            get { return Get<GroupBox>("m_grpCurrentGroup").Text; }
        }

        public void Click(string button)
        {
            Get<Button>(button).PerformClick();
            Pump(100);
        }

        public void Next()
        {
            Click("m_btnNext");
        }

        public void Type(string textBox, string text)
        {
            Get<TextBox>(textBox).Text = text;
        }

        public void Choose(string comboBox, string item)
        {
            ComboBox combo = Get<ComboBox>(comboBox);
            // Cleared first, so a missing item leaves no selection; when items repeat, the last
            // match wins.
            combo.SelectedIndex = -1;
            for (int i = 0; i < combo.Items.Count; i++)
                if (combo.Items[i].ToString() == item)
                    combo.SelectedIndex = i;
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // DoEvents runs queued UI work, including the dialog timer, between short sleeps until
            // the time is up.
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pumps the UI until the condition holds; false after 30 seconds.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is checked before the timeout, so one that turns true at the last
            // moment still returns true.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 30000)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public bool WaitForInstallation()
        {
            // The exit button turning on marks the end of the installation run.
            return WaitFor(delegate { return Get<Button>("m_btnExit").Enabled; });
        }

        public void Dispose()
        {
            m_watcher.Dispose();
            if (!Form.IsDisposed)
                Form.Dispose();
            Logger.Close();
        }
    }
}
