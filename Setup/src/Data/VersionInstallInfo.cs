using System;

namespace Setup.Data
{
    /// <summary>
    /// One installation of the add-in for one Maya version: its folders and the shelf that gets
    /// the buttons (null when shelf buttons are opted out). Kept in the Add-in Manager's record.
    /// </summary>
    [Serializable]
    public class VersionInstallInfo
    {
        String m_version;
        String m_scriptsPath;
        String m_preferencesPath;
        String m_pluginsPath;
        ShelfData m_targetShelf;

        public VersionInstallInfo(String version)
        {
            m_version = version;
        }

        public String Version
        {
            get { return m_version; }
        }

        public String ScriptsPath
        {
            get { return m_scriptsPath; }
            set { m_scriptsPath = value; }
        }

        public String PreferencesPath
        {
            get { return m_preferencesPath; }
            set { m_preferencesPath = value; }
        }

        public String PluginsPath
        {
            get { return m_pluginsPath; }
            set { m_pluginsPath = value; }
        }

        /// <summary>
        /// The icons folder inside the preferences folder.
        /// </summary>
        public String IconsPath
        {
            get { return m_preferencesPath + "\\icons"; }
        }

        public ShelfData TargetShelf
        {
            get { return m_targetShelf; }
            set { m_targetShelf = value; }
        }
    }
}
