using System;
using System.IO;
using Fenlenor.QCenter;

namespace Tests
{
    /// <summary>
    /// Wizard tests share the program's folder, where data.msx and the record lie.
    /// </summary>
    public abstract class WizardTest : IDisposable
    {
        internal Wizard m_wizard;

        internal Wizard Start()
        {
            Close();
            m_wizard = new Wizard();
            return m_wizard;
        }

        /// <summary>
        /// Closes the wizard and its log, so that the test's own log can take its place.
        /// </summary>
        void Close()
        {
            if (m_wizard != null)
                m_wizard.Dispose();
            m_wizard = null;
        }

        /// <summary>
        /// Writes the package to the path as the given version.
        /// </summary>
        internal void WritePackage(Package package, string path, string version)
        {
            Close();
            TestFolders.InitLog(TestFolders.Make());
            package.Handler.SetGeneralInfo("Hello", version, "Me", "Greets");
            package.Save(path);
            Logger.Close();
        }

        internal Package NewPackage(bool manager, string dataUrl)
        {
            Close();
            TestFolders.InitLog(TestFolders.Make());
            Package package = new Package(manager, dataUrl, "2011", "2012");
            Logger.Close();
            return package;
        }

        /// <summary>
        /// Installs the package for the version into the folders, through every page.
        /// </summary>
        internal void Install(string version, MayaFolders maya, string managerFolder)
        {
            EnterInstallation(version, maya, managerFolder);
            if (!m_wizard.WaitForInstallation())
                throw new TimeoutException("The installation did not end");
        }

        internal void EnterInstallation(string version, MayaFolders maya, string managerFolder)
        {
            m_wizard.Choose("m_cbxVersions", "Maya " + version);
            m_wizard.Next();
            m_wizard.Type("m_tbxScriptsPath", maya.Scripts);
            m_wizard.Type("m_tbxPrefsPath", maya.Prefs);
            m_wizard.Type("m_tbxPluginsPath", maya.Plugins);
            m_wizard.Next();
            m_wizard.Choose("m_cbxShelves", "Custom");
            m_wizard.Next();
            if (m_wizard.Page == "Add-in Manager Installation")
            {
                m_wizard.Get<System.Windows.Forms.CheckBox>("_cbxAddinManager").Checked = managerFolder != null;
                if (managerFolder != null)
                    m_wizard.Type("_tbxAddinManagerPath", managerFolder);
                m_wizard.Next();
            }
        }

        public virtual void Dispose()
        {
            Close();
            File.Delete(Wizard.DataFile);
            File.Delete(Wizard.RecordFile);
        }
    }
}
