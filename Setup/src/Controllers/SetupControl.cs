using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

using Setup.Data;
using Fenlenor.Data;
using Fenlenor.QCenter;

namespace Setup.Controllers
{
    /// <summary>
    /// The wizard's controller: holds the package beside the program and the installation being
    /// made, walks the pages and calls the form back to show them. As the Add-in Manager it also
    /// keeps the record of the installed versions.
    /// </summary>
    public class SetupControl
    {
        public enum States
        {
            StartSetup,
            StartMSXMissing,
            StartAddinManager,
            OnlineUpdate,
            Removal,
            Paths,
            ShelfButtons,
            AddinManager,
            Installation,
            End
        }

        public enum WorkingMode
        {
            Setup,
            AddinManager
        }

        UI.Setup m_Form;
        DataSheetHandler m_DataSheetHandler;
        WorkingMode m_WorkingMode = WorkingMode.Setup;
        States m_State;
        VersionInstallInfo m_CurrentInstallation;
        List<VersionInstallInfo> m_InstalledVersions;
        bool m_Removal;
        bool m_InstallManager;
        String m_ManagerPath;

        public SetupControl(UI.Setup form)
        {
            m_Form = form;
        }

        static String ProgramFolder
        {
            get { return Path.GetDirectoryName(typeof(SetupControl).Assembly.Location); }
        }

        /// <summary>
        /// Reads the package beside the program and shows the first page: the Add-in Manager's
        /// when the record of installed versions lies beside it too.
        /// </summary>
        public void Initialize()
        {
            m_DataSheetHandler = DataSheetHandler.FromData(ProgramFolder + "\\" + AddinInstaller.DATAFILE);
            if (m_DataSheetHandler == null)
            {
                SetState(States.StartMSXMissing);
            }
            else if (File.Exists(ProgramFolder + "\\" + AddinInstaller.RECORDFILE))
            {
                m_WorkingMode = WorkingMode.AddinManager;
                m_InstalledVersions = ReadRecord(ProgramFolder);
                SetState(States.StartAddinManager);
            }
            else
            {
                SetState(States.StartSetup);
            }
        }

        public WorkingMode GetWorkingMode()
        {
            return m_WorkingMode;
        }

        void SetState(States state)
        {
            m_State = state;
            m_Form.UpdateState(state);
        }

        /// <summary>
        /// The pages of the flow under way, in order: a removal, or an installation with the
        /// shelf and Add-in Manager pages only when the package needs them.
        /// </summary>
        List<States> GetPages()
        {
            List<States> pages = new List<States>();
            if (m_Removal)
            {
                pages.Add(States.Removal);
            }
            else
            {
                pages.Add(States.StartSetup);
                pages.Add(States.Paths);
                if (m_DataSheetHandler.IncludesShelfButtons())
                    pages.Add(States.ShelfButtons);
                if (m_WorkingMode == WorkingMode.Setup && m_DataSheetHandler.IncludesAddinManager())
                    pages.Add(States.AddinManager);
            }
            pages.Add(States.Installation);
            pages.Add(States.End);
            return pages;
        }

        public void WizardNext()
        {
            if (!m_Form.VerifyState(m_State) || !m_Form.ProcessInformation(m_State))
                return;
            if (m_State == States.End)
            {
                Finish();
                return;
            }
            List<States> pages = GetPages();
            int index = pages.IndexOf(m_State);
            if (index == -1)
                return;
            SetState(pages[index + 1]);
            if (m_State == States.Installation)
                StartInstallation();
        }

        public void WizardPrevious()
        {
            // The "MSX Missing" page has no package, and no page before it.
            if (m_DataSheetHandler == null)
                return;
            List<States> pages = GetPages();
            int index = pages.IndexOf(m_State);
            if (index > 0)
                SetState(pages[index - 1]);
            else if (m_WorkingMode == WorkingMode.AddinManager)
                SetState(States.StartAddinManager);
        }

        /// <summary>
        /// Waits for Maya to be closed, then installs or removes the current installation on the
        /// installer's worker thread.
        /// </summary>
        void StartInstallation()
        {
            if (!new CloseProcessControl("maya").WaitForClose())
                return;
            m_InstallManager = !m_Removal && m_WorkingMode == WorkingMode.Setup &&
                m_DataSheetHandler.IncludesAddinManager() && m_Form.InstallAddinManager;
            m_ManagerPath = m_Form.AddinManagerPath;

            AddinInstaller installer = new AddinInstaller(m_DataSheetHandler, m_CurrentInstallation);
            installer.AddinInstallerUpdateEvent += m_Form.InstallerUpdate;
            installer.AddinInstallerDoneEvent += InstallerDone;
            if (m_Removal)
                installer.Uninstall();
            else
                installer.Install();
        }

        void InstallerDone(bool success)
        {
            if (success)
            {
                try
                {
                    if (m_WorkingMode == WorkingMode.AddinManager)
                        m_InstalledVersions = WriteRecord(ProgramFolder);
                    else if (m_InstallManager)
                        InstallAddinManager();
                }
                catch (Exception e)
                {
                    Logger.Log(this, e);
                    m_Form.InstallerUpdate("Unable to record the installation: " + e.Message);
                }
            }
            m_Form.InstallerDone(success);
        }

        /// <summary>
        /// Copies the program, its libraries and the package into the Add-in Manager's folder and
        /// records the installation there.
        /// </summary>
        void InstallAddinManager()
        {
            m_Form.InstallerUpdate("Installing the Add-in Manager in " + m_ManagerPath);
            Directory.CreateDirectory(m_ManagerPath);
            foreach (String file in Directory.GetFiles(ProgramFolder))
            {
                String name = Path.GetFileName(file);
                String extension = Path.GetExtension(name).ToLower();
                if (name == AddinInstaller.DATAFILE || extension == ".exe" || extension == ".dll" || extension == ".config")
                    File.Copy(file, m_ManagerPath + "\\" + name, true);
            }
            WriteRecord(m_ManagerPath);
        }

        static List<VersionInstallInfo> ReadRecord(String folder)
        {
            String path = folder + "\\" + AddinInstaller.RECORDFILE;
            if (!File.Exists(path))
                return new List<VersionInstallInfo>();
            using (FileStream fs = File.OpenRead(path))
            {
                return (List<VersionInstallInfo>)new BinaryFormatter().Deserialize(fs);
            }
        }

        /// <summary>
        /// Replaces the current version's entry in the folder's record, or drops it after a
        /// removal; the other versions' entries stay.
        /// </summary>
        List<VersionInstallInfo> WriteRecord(String folder)
        {
            List<VersionInstallInfo> record = ReadRecord(folder);
            record.RemoveAll(delegate(VersionInstallInfo info) { return info.Version == m_CurrentInstallation.Version; });
            if (!m_Removal)
                record.Add(m_CurrentInstallation);
            using (FileStream fs = File.Create(folder + "\\" + AddinInstaller.RECORDFILE))
            {
                new BinaryFormatter().Serialize(fs, record);
            }
            Logger.Log(this, "Recorded " + record.Count + " installation(s) in " + folder);
            return record;
        }

        /// <summary>
        /// Opens the readme and the homepage as the user chose, then ends the program.
        /// </summary>
        void Finish()
        {
            try
            {
                if (m_Form.ShowReadMe)
                {
                    String readme = Path.GetTempPath() + m_DataSheetHandler.GetReadMeFilename();
                    File.WriteAllBytes(readme, m_DataSheetHandler.GetReadMeFileBytes());
                    Process.Start(readme);
                }
            }
            catch (Exception e)
            {
                Logger.Log(this, "ERROR: Unable to open the readme " + e.Message);
            }
            try
            {
                if (m_Form.ShowHomepage)
                    Process.Start(m_DataSheetHandler.GetHomePageURL());
            }
            catch (Exception e)
            {
                Logger.Log(this, "ERROR: Unable to open the homepage " + e.Message);
            }
            Application.Exit();
        }

        public String GetAddinName()
        {
            return m_DataSheetHandler.GetAddinName();
        }

        public List<String> GetSupportedVersions()
        {
            List<String> versions = new List<String>();
            for (int i = 0; i < m_DataSheetHandler.NumberOfVersions; i++)
                versions.Add(m_DataSheetHandler.GetVersionString(i));
            return versions;
        }

        /// <summary>
        /// The recorded installation of the version when there is one, so its folders and shelf
        /// are offered first; else a new one.
        /// </summary>
        public void SetCurrentInstallation(String version)
        {
            m_CurrentInstallation = null;
            if (m_InstalledVersions != null)
                m_CurrentInstallation = m_InstalledVersions.Find(delegate(VersionInstallInfo info) { return info.Version == version; });
            if (m_CurrentInstallation == null)
                m_CurrentInstallation = new VersionInstallInfo(version);
        }

        public String GetSelectedVersion()
        {
            return m_CurrentInstallation.Version;
        }

        public void SetRemoval(bool removal)
        {
            m_Removal = removal;
        }

        public bool PerformingRemoval()
        {
            return m_Removal;
        }

        public bool IncludesHomepage()
        {
            return m_DataSheetHandler.IncludesHomepage();
        }

        public bool IncludesReadme()
        {
            return m_DataSheetHandler.IncludesReadme();
        }

        public bool IncludesShelfButtons()
        {
            return m_DataSheetHandler.IncludesShelfButtons();
        }

        /// <summary>
        /// userSetup.mel, which gets the startup lines, lives in the scripts folder too.
        /// </summary>
        public bool ScriptsFolderRequired
        {
            get { return m_DataSheetHandler.IncludesScripts(m_CurrentInstallation.Version) || m_DataSheetHandler.IncludesStartupScript(); }
        }

        /// <summary>
        /// pluginPrefs.mel, the shelves and the icons folder live in the preferences folder.
        /// </summary>
        public bool PrefsFolderRequired
        {
            get { return PluginsFolderRequired || m_DataSheetHandler.IncludesShelfButtons() || m_DataSheetHandler.IncludesIcons(); }
        }

        public bool PluginsFolderRequired
        {
            get { return m_DataSheetHandler.IncludesPlugins(m_CurrentInstallation.Version); }
        }

        public String GetScriptsPath(bool reset)
        {
            return GetPath(m_CurrentInstallation.ScriptsPath, reset, "scripts");
        }

        public String GetPreferencesPath(bool reset)
        {
            return GetPath(m_CurrentInstallation.PreferencesPath, reset, "prefs");
        }

        public String GetPluginsPath(bool reset)
        {
            return GetPath(m_CurrentInstallation.PluginsPath, reset, "plug-ins");
        }

        /// <summary>
        /// The folder set for this installation, or Maya's default for the selected version.
        /// </summary>
        String GetPath(String path, bool reset, String folder)
        {
            if (reset || path == null)
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\maya\\" + m_CurrentInstallation.Version + "\\" + folder;
            return path;
        }

        public void SetScriptsPath(String path)
        {
            m_CurrentInstallation.ScriptsPath = path;
        }

        public void SetPreferencesPath(String path)
        {
            m_CurrentInstallation.PreferencesPath = path;
        }

        public void SetPluginsPath(String path)
        {
            m_CurrentInstallation.PluginsPath = path;
        }

        public void SetShelf(ShelfData shelf)
        {
            m_CurrentInstallation.TargetShelf = shelf;
        }

        public ShelfData GetShelf()
        {
            return m_CurrentInstallation.TargetShelf;
        }

        public bool IsOnlineUpdateEnabled()
        {
            return m_DataSheetHandler.SupportOnlineUpdate;
        }

        public bool IsRemoveEnabled()
        {
            return m_InstalledVersions != null && m_InstalledVersions.Count > 0;
        }

        public List<VersionInstallInfo> GetInstalledVersions()
        {
            return m_InstalledVersions;
        }

        public void InstallationRemoval()
        {
            m_Removal = true;
            SetState(States.Removal);
        }

        public void Reinstall()
        {
            m_Removal = false;
            SetState(States.StartSetup);
        }

        /// <summary>
        /// Downloads the package at the package's data URL on a worker thread and, when it is a
        /// package, puts it in place of data.msx and starts the installation of it.
        /// </summary>
        public void OnlineUpdate()
        {
            SetState(States.OnlineUpdate);
            new Thread(new ThreadStart(DownloadUpdate)).Start();
        }

        void DownloadUpdate()
        {
            String download = Path.GetTempFileName();
            try
            {
                Logger.Log(this, "Downloading " + m_DataSheetHandler.GetDataURL());
                new WebClient().DownloadFile(m_DataSheetHandler.GetDataURL(), download);
                DataSheetHandler update = DataSheetHandler.FromData(download);
                if (update == null)
                    throw new InvalidDataException("The downloaded file is not an add-in package");
                File.Copy(download, ProgramFolder + "\\" + AddinInstaller.DATAFILE, true);
                m_DataSheetHandler = update;
                Reinstall();
            }
            catch (Exception e)
            {
                Logger.Log(this, e);
                m_Form.Invoke(new MethodInvoker(delegate
                {
                    MessageBox.Show(m_Form, "Unable to update " + GetAddinName() + ":\n" + e.Message, "Online Update",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
                SetState(States.StartAddinManager);
            }
            finally
            {
                File.Delete(download);
            }
        }
    }
}
