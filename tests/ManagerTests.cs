/*
 * Tests the add-in manager mode of the setup wizard. In this mode an install also puts the program
 * files and a binary record of installed Maya versions into an add-ins folder, and a program that
 * finds that record beside itself opens on the manager page. StartManager builds that state by
 * installing twice into m_managerFolder and copying the record into the program folder. The tests
 * then drive the manager's remove, reinstall and online update paths. Record reads the list back
 * so the assertions can see which versions it holds and in what order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Fenlenor.Data;
using Setup.Data;
using Xunit;

namespace Tests
{
    public class ManagerTests : WizardTest
    {
        readonly string m_managerFolder = Path.Combine(TestFolders.Make(), "Add-ins", "Hello");
        readonly MayaFolders m_maya2011 = new MayaFolders("2011");
        readonly MayaFolders m_maya2012 = new MayaFolders("2012");

        /// <summary>
        /// Reads the record an install wrote into a folder as one List&lt;VersionInstallInfo&gt;;
        /// list order is the order the versions were recorded, 2011 then 2012 in these tests.
        /// </summary>
        static List<VersionInstallInfo> Record(string folder)
        {
            using (FileStream fs = File.OpenRead(Path.Combine(folder, Setup.Controllers.AddinInstaller.RECORDFILE)))
            {
                return (List<VersionInstallInfo>)new BinaryFormatter().Deserialize(fs);
            }
        }

        /// <summary>
        /// Installs 2011 and 2012 with the manager, then starts the program as the manager: its
        /// record lies beside it.
        /// </summary>
        Wizard StartManager(Package package)
        {
            WritePackage(package, Wizard.DataFile, "1.0");
            Start();
            // A new Start comes before each Install, so the 2012 run works on the record that the
            // 2011 run left in the manager folder.
            Install("2011", m_maya2011, m_managerFolder);
            Start();
            Install("2012", m_maya2012, m_managerFolder);
            // Overwrite is set so a record left in the program folder by an earlier test is
            // replaced; the copied record is what makes the final Start open the manager.
            File.Copy(Path.Combine(m_managerFolder, Setup.Controllers.AddinInstaller.RECORDFILE), Wizard.RecordFile, true);
            return Start();
        }

        [Fact]
        public void InstallTheManager()
        {
            WritePackage(NewPackage(true, null), Wizard.DataFile, "1.0");
            Wizard wizard = Start();
            Install("2011", m_maya2011, m_managerFolder);

            foreach (string file in new[] { "Setup.exe", "Fenlenor.Data.dll", "Fenlenor.QCenter.dll", "Stubs.dll", "data.msx" })
                Assert.True(File.Exists(Path.Combine(m_managerFolder, file)), file);
            Assert.False(File.Exists(Path.Combine(m_managerFolder, "msg.log")));
            // Assert.Single fails unless the first install recorded exactly one version, and it
            // returns that entry for the field checks.
            VersionInstallInfo installed = Assert.Single(Record(m_managerFolder));
            Assert.Equal("2011", installed.Version);
            Assert.Equal(m_maya2011.Scripts, installed.ScriptsPath);
            Assert.Equal(m_maya2011.Prefs, installed.PreferencesPath);
            Assert.Equal(m_maya2011.Plugins, installed.PluginsPath);
            Assert.Equal("Custom", installed.TargetShelf.ToString());

            Start();
            Install("2012", m_maya2012, m_managerFolder);
            Assert.Equal(new[] { "2011", "2012" }, Record(m_managerFolder).ConvertAll(i => i.Version));

            // Installing 2011 again with no manager folder keeps the record at two entries: 2011
            // gets no duplicate and the run adds nothing.
            Start();
            Install("2011", m_maya2011, null);
            Assert.Equal(2, Record(m_managerFolder).Count);
        }

        [Fact]
        public void StartTheManager()
        {
            Wizard wizard = StartManager(NewPackage(true, null));
            Assert.Equal("Addin Manager", wizard.Page);
            Assert.Equal("Hello Add-in Manager", wizard.Form.Text);
            Assert.Equal("Welcome to Hello Addin Manager.", wizard.Get<Label>("_lblWelcomeAddin").Text);
            Assert.True(wizard.Get<Button>("_btnRemove").Enabled);
            Assert.True(wizard.Get<Button>("_btnReinstall").Enabled);
            // Online update is off because this package has a null data URL; the package written
            // below sets one, and the button turns on.
            Assert.False(wizard.Get<Button>("_btnOnlineUpdate").Enabled);
            Assert.False(wizard.Get<Button>("m_btnNext").Enabled);

            WritePackage(NewPackage(true, "http://127.0.0.1:1/data.msx"), Wizard.DataFile, "1.0");
            wizard = Start();
            Assert.True(wizard.Get<Button>("_btnOnlineUpdate").Enabled);
        }

        [Fact]
        public void RemoveAnInstallation()
        {
            Wizard wizard = StartManager(NewPackage(true, null));
            wizard.Click("_btnRemove");
            Assert.Equal("Remove an Installation", wizard.Page);
            Assert.False(wizard.Get<Button>("m_btnNext").Enabled);
            ListBox versions = wizard.Get<ListBox>("_lbxAddinVersions");
            Assert.Equal(new[] { "Hello For Maya 2011", "Hello For Maya 2012" }, new[] { versions.Items[0].ToString(), versions.Items[1].ToString() });
            // Selecting and then clearing the selection shows that Next follows the current
            // selection, not just the first one made.
            versions.SelectedIndex = 0;
            versions.SelectedIndex = -1;
            Assert.False(wizard.Get<Button>("m_btnNext").Enabled);
            versions.SelectedIndex = 0;
            wizard.Next();
            Assert.Equal("Installation", wizard.Page);
            Assert.True(wizard.WaitForInstallation());
            wizard.Next();
            Assert.Equal("Hello has been succesfully removed from your copy of Maya 2011", wizard.Get<Label>("m_lblFinish").Text);

            // Removal deletes the add-in's files but keeps exactly the user's entries that
            // MayaFolders wrote: the other plug-in's line, the user's shelf button (Custom ends
            // equal to General with the name swapped) and the user's userSetup line.
            Assert.False(File.Exists(Path.Combine(m_maya2011.Scripts, "hello.mel")));
            Assert.False(File.Exists(Path.Combine(m_maya2011.Plugins, "hello.so")));
            Assert.False(File.Exists(Path.Combine(m_maya2011.Prefs, "icons", "hello.png")));
            Assert.Equal("evalDeferred(\"autoLoadPlugin(\\\"\\\", \\\"other\\\", \\\"other\\\")\");\n", File.ReadAllText(Path.Combine(m_maya2011.Prefs, "pluginPrefs.mel")));
            Assert.Equal(File.ReadAllText(m_maya2011.Shelf("General")).Replace("General", "Custom"), File.ReadAllText(m_maya2011.Shelf("Custom")));
            Assert.Equal("print \"mine\";", File.ReadAllText(Path.Combine(m_maya2011.Scripts, "userSetup.mel")).Trim());
            // 2012 stays installed, and the record beside the program now holds 2012 alone.
            Assert.True(File.Exists(Path.Combine(m_maya2012.Scripts, "hello.mel")));
            Assert.Equal("2012", Assert.Single(Record(Wizard.ProgramFolder)).Version);
        }

        [Fact]
        public void ReinstallWithTheRecordedFolders()
        {
            Wizard wizard = StartManager(NewPackage(true, null));
            // Reinstall opens the normal wizard at Welcome, and Previous from there goes back to
            // the manager page.
            wizard.Click("_btnReinstall");
            Assert.Equal("Welcome", wizard.Page);
            wizard.Click("m_btnPrevious");
            Assert.Equal("Addin Manager", wizard.Page);
            wizard.Click("_btnReinstall");

            wizard.Choose("m_cbxVersions", "Maya 2011");
            wizard.Next();
            Assert.Equal(m_maya2011.Scripts, wizard.Get<TextBox>("m_tbxScriptsPath").Text);
            Assert.Equal(m_maya2011.Prefs, wizard.Get<TextBox>("m_tbxPrefsPath").Text);
            Assert.Equal(m_maya2011.Plugins, wizard.Get<TextBox>("m_tbxPluginsPath").Text);
            wizard.Next();
            Assert.Equal("Custom", wizard.Get<ComboBox>("m_cbxShelves").Text);
            wizard.Next();
            Assert.Equal("Installation", wizard.Page);
            Assert.True(wizard.WaitForInstallation());
            SetupTests.AssertInstalledOnce(m_maya2011);
        }

        [Fact]
        public void OnlineUpdate()
        {
            // Listening on port 0 lets the system pick a free loopback port; the probe is stopped
            // so HttpListener can bind that same port for the data URL.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            Package package = NewPackage(true, url + "data.msx");
            // The served copy is written as version 2.0 while the installed data file is 1.0, so a
            // finished update shows in the file bytes and in the install log.
            string served = Path.Combine(TestFolders.Make(), "data.msx");
            WritePackage(package, served, "2.0");
            Wizard wizard = StartManager(package);
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            // The thread answers exactly one request with the served file and then ends, so the
            // second update attempt below finds no server.
            new Thread(delegate()
            {
                HttpListenerContext context = server.GetContext();
                byte[] bytes = File.ReadAllBytes(served);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }).Start();

            wizard.Click("_btnOnlineUpdate");
            Assert.Equal("Online Update", wizard.Page);
            Assert.True(Wizard.WaitFor(delegate { return wizard.Page == "Welcome"; }));
            server.Close();
            Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(Wizard.DataFile));
            Install("2011", m_maya2011, null);
            Assert.Contains("Install Initialized: Hello 2.0 For Maya 2011", wizard.Get<TextBox>("m_tbxInstall").Text);
            SetupTests.AssertInstalledOnce(m_maya2011);

            // With the server closed, the update fails: the wizard stays on the manager page,
            // shows one error dialog and keeps the data file it already had.
            wizard = Start();
            wizard.Click("_btnOnlineUpdate");
            Assert.True(Wizard.WaitFor(delegate { return wizard.Page == "Addin Manager" && wizard.Dialogs.Count == 1; }));
            Assert.StartsWith("Online Update: Unable to update Hello:", wizard.Dialogs[0]);
            Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(Wizard.DataFile));
        }
    }
}
