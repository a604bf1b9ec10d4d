/*
 * Tests the setup wizard without the manager: the start page with and without a data file, a full
 * install through each page's validation, a repeat install that must not duplicate entries, the
 * prompt when a process named maya is running, and the finish page's readme and homepage options.
 * AssertInstalledOnce is shared with ManagerTests. It checks both that the add-in's entries appear
 * once and that the user's seeded entries from MayaFolders survive.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class SetupTests : WizardTest
    {
        [Fact]
        public void StartShowsThePackageOrTheMissingPage()
        {
            // With a data file beside the program, the wizard opens on Welcome and lists the
            // package's Maya versions; once the file is deleted it opens on MSX Missing, where
            // Next is off and Previous does nothing.
            WritePackage(NewPackage(true, null), Wizard.DataFile, "1.0");
            Wizard wizard = Start();
            Assert.Equal("Welcome", wizard.Page);
            Assert.Equal("Hello Setup Wizard", wizard.Form.Text);
            ComboBox versions = wizard.Get<ComboBox>("m_cbxVersions");
            Assert.Equal(new object[] { "Maya 2011", "Maya 2012" }, versions.Items.Cast<object>());

            File.Delete(Wizard.DataFile);
            wizard = Start();
            Assert.Equal("MSX Missing", wizard.Page);
            Assert.False(wizard.Get<Button>("m_btnNext").Enabled);
            wizard.Click("m_btnPrevious");
            Assert.Equal("MSX Missing", wizard.Page);
        }

        [Fact]
        public void InstallIntoMayaFolders()
        {
            WritePackage(NewPackage(false, null), Wizard.DataFile, "1.0");
            MayaFolders maya = new MayaFolders("2011");
            Wizard wizard = Start();

            // Each rejected Next raises one dialog, recorded in Dialogs in this order: no version,
            // empty folder, missing folder, no shelf. The count of 4 at the end shows the install
            // itself raised no other dialog.
            wizard.Next();
            Assert.Equal("Welcome", wizard.Page);
            Assert.Contains("Error: Please select a Maya version", wizard.Dialogs[0]);

            wizard.Choose("m_cbxVersions", "Maya 2011");
            wizard.Next();
            Assert.Equal("Folder Settings", wizard.Page);
            // Default folders are Documents\maya\<version>\..., and the reset button restores them
            // after a typed change.
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Assert.Equal(documents + "\\maya\\2011\\scripts", wizard.Get<TextBox>("m_tbxScriptsPath").Text);
            wizard.Type("m_tbxPluginsPath", maya.Plugins);
            wizard.Click("_btnResetDefault");
            Assert.Equal(documents + "\\maya\\2011\\plug-ins", wizard.Get<TextBox>("m_tbxPluginsPath").Text);

            wizard.Type("m_tbxScriptsPath", "");
            wizard.Next();
            Assert.Contains("Please fill in all required folders", wizard.Dialogs[1]);
            wizard.Type("m_tbxScriptsPath", maya.Scripts);
            wizard.Type("m_tbxPrefsPath", maya.Prefs + "-missing");
            wizard.Next();
            Assert.Contains("Invalid path: The path \"" + maya.Prefs + "-missing\" does not exist", wizard.Dialogs[2]);
            Assert.Equal("Folder Settings", wizard.Page);
            // A trailing backslash on an existing folder is accepted.
            wizard.Type("m_tbxPrefsPath", maya.Prefs + "\\");
            wizard.Type("m_tbxPluginsPath", maya.Plugins);
            wizard.Next();

            Assert.Equal("Shelf Buttons", wizard.Page);
            // The list matches the two shelf files MayaFolders wrote; it is sorted here so the
            // order it is shown in does not matter.
            Assert.Equal(new object[] { "Custom", "General" }, wizard.Get<ComboBox>("m_cbxShelves").Items.Cast<object>().Select(s => s.ToString()).OrderBy(s => s));
            wizard.Next();
            Assert.Contains("Please select a target shelf", wizard.Dialogs[3]);
            wizard.Choose("m_cbxShelves", "Custom");
            wizard.Next();

            Assert.Equal("Installation", wizard.Page);
            Assert.True(wizard.WaitForInstallation());
            string progress = wizard.Get<TextBox>("m_tbxInstall").Text;
            Assert.Contains("Install Initialized: Hello 1.0 For Maya 2011", progress);
            Assert.Contains("- Copying hello.mel...", progress);
            wizard.Next();
            Assert.Equal("Finished", wizard.Page);
            Assert.Equal("Hello has been succesfully integrated with your copy of Maya 2011", wizard.Get<Label>("m_lblFinish").Text);
            Assert.Equal(4, wizard.Dialogs.Count);

            Assert.Equal("global proc hello() {}", File.ReadAllText(Path.Combine(maya.Scripts, "hello.mel")));
            Assert.Equal("plug-in", File.ReadAllText(Path.Combine(maya.Plugins, "hello.so")));
            Assert.Equal("icon", File.ReadAllText(Path.Combine(maya.Prefs, "icons", "hello.png")));
            AssertInstalledOnce(maya);

            // A second install of the same version must still leave each entry exactly once rather
            // than appending new copies.
            wizard = Start();
            Install("2011", maya, null);
            AssertInstalledOnce(maya);
        }

        /// <summary>
        /// Counts are exact: one autoload line for hello and one for the user's other plug-in;
        /// Hello's button only on the chosen Custom shelf, next to the user's button (two
        /// shelfButton entries in all); and one marker-wrapped userSetup block after the user's own
        /// first line.
        /// </summary>
        internal static void AssertInstalledOnce(MayaFolders maya)
        {
            string pluginPrefs = Path.Combine(maya.Prefs, "pluginPrefs.mel");
            Assert.Equal(1, MayaFolders.Count(pluginPrefs, "evalDeferred(\"autoLoadPlugin(\\\"\\\", \\\"hello\\\", \\\"hello\\\")\");"));
            Assert.Equal(1, MayaFolders.Count(pluginPrefs, "autoLoadPlugin(\\\"\\\", \\\"other\\\""));
            Assert.Equal(1, MayaFolders.Count(maya.Shelf("Custom"), "-label \"Hello\""));
            Assert.Equal(2, MayaFolders.Count(maya.Shelf("Custom"), "shelfButton"));
            Assert.Equal(0, MayaFolders.Count(maya.Shelf("General"), "-label \"Hello\""));
            string userSetup = Path.Combine(maya.Scripts, "userSetup.mel");
            Assert.Equal(1, MayaFolders.Count(userSetup, "::MSG_STRING_START\nhello;\n// "));
            Assert.Equal(1, MayaFolders.Count(userSetup, "::MSG_STRING_END"));
            Assert.StartsWith("print \"mine\";\n", File.ReadAllText(userSetup));
        }

        [Fact]
        public void CloseMayaFirst()
        {
            WritePackage(NewPackage(false, null), Wizard.DataFile, "1.0");
            MayaFolders maya = new MayaFolders("2011");
            // A copy of sleep named maya, run for 600 seconds, acts as a running Maya that the
            // wizard has to deal with before installing.
            string fakeMaya = Path.Combine(TestFolders.Make(), "maya");
            File.Copy("/bin/sleep", fakeMaya);
            Process running = Process.Start(fakeMaya, "600");
            Wizard wizard = Start();
            // Close For Me ends the running process and the install goes on; Exit, used below,
            // closes the wizard, leaves the process running and installs nothing.
            wizard.OnDialog = delegate(Form dialog) { Press(dialog, "Close For Me"); };
            Install("2011", maya, null);
            Assert.StartsWith("maya running: There is an instance of maya running.", wizard.Dialogs[0]);
            Assert.True(running.HasExited);
            Assert.True(File.Exists(Path.Combine(maya.Scripts, "hello.mel")));

            running = Process.Start(fakeMaya, "600");
            MayaFolders other = new MayaFolders("2012");
            wizard = Start();
            wizard.OnDialog = delegate(Form dialog) { Press(dialog, "Exit"); };
            EnterInstallation("2012", other, null);
            Wizard.Pump(1000);
            // The process state is read before Kill, so killing it for cleanup does not change
            // what is checked.
            bool stillRunning = !running.HasExited;
            running.Kill();
            Assert.True(stillRunning);
            Assert.True(wizard.Form.IsDisposed);
            Assert.False(File.Exists(Path.Combine(other.Scripts, "hello.mel")));
        }

        [Fact]
        public void FinishOpensReadmeAndHomepage()
        {
            // Mono opens an executable path by running it, so the homepage here is a script that
            // leaves a mark when it is opened.
            string folder = TestFolders.Make();
            string homepage = Path.Combine(folder, "homepage");
            File.WriteAllText(homepage, "#!/bin/sh\necho opened > " + folder + "/opened\n");
            Process.Start("chmod", "+x " + homepage).WaitForExit();
            Package package = NewPackage(false, null);
            package.Handler.SetHomePageURL(homepage);
            WritePackage(package, Wizard.DataFile, "1.0");
            // The readme is expected in the temporary folder; any old copy is deleted first so the
            // content check proves this run produced it.
            string readme = Path.Combine(Path.GetTempPath(), "README.txt");
            File.Delete(readme);

            Wizard wizard = Start();
            Install("2011", new MayaFolders("2011"), null);
            wizard.Next();
            Assert.True(wizard.Get<CheckBox>("m_cbxReadMe").Checked);
            Assert.Equal("Visit homepage of Hello", wizard.Get<CheckBox>("m_cbxVisitHomepage").Text);
            wizard.Next();

            // The mark file appears only once the homepage script has run, which shows that the
            // finish step opened the homepage.
            Assert.True(Wizard.WaitFor(delegate { return File.Exists(Path.Combine(folder, "opened")); }));
            Assert.Equal("read me", File.ReadAllText(readme));
            Assert.True(wizard.Form.IsDisposed);
        }

        /// <summary>
        /// Clicks every control whose text matches, casting each one to Button; if nothing matches,
        /// nothing is clicked.
        /// </summary>
        static void Press(Form dialog, string text)
        {
            foreach (Control control in dialog.Controls)
                if (control.Text == text)
                    ((Button)control).PerformClick();
        }
    }
}
