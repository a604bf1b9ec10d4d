/*
 * Installs or removes a Maya add-in on a background thread. It takes file contents, shelf buttons
 * and startup lines from a DataSheetHandler, and destination folders from a VersionInstallInfo. An
 * install first runs a quiet removal pass and then an install pass. Both passes walk the same
 * steps through PerformInstall: copy or delete script, plugin and icon files, then edit
 * pluginPrefs.mel, the target shelf file and userSetup.mel. Progress goes through PublishUpdate to
 * the log and the update event, and the done event reports the outcome; the _Quiet flag decides
 * whether PublishUpdate raises the event.
 */
using System;
using System.IO;

using Fenlenor.Data;
using Fenlenor.QCenter;

namespace Setup.Controllers
{
    public class AddinInstaller
    {
        /// <summary>
        /// Receives one progress line per call. PublishUpdate raises it on the worker thread
        /// started by Install or Uninstall, so a handler runs there rather than on the caller's
        /// thread.
        /// </summary>
        public delegate void AddinInstallerUpdateDelegate(String updateString);

        public event AddinInstallerUpdateDelegate AddinInstallerUpdateEvent;

        /// <summary>
        /// success is false only when an exception escapes the steps of a run. A step that reports
        /// its own failure and returns false still leads to true.
        /// </summary>
        public delegate void AddinInstallerDoneDelegate(bool success);

        public event AddinInstallerDoneDelegate AddinInstallerDoneEvent;


        public const String DATAFILE = "data.msx";

        /// <summary>
        /// The Add-in Manager's record of the installed versions, beside its data file.
        /// </summary>
        public const String RECORDFILE = "installed.msr";

        /// <summary>
        /// Source of everything installed: add-in name, version, unique ID, file names and bytes
        /// per Maya version and type, icons, shelf buttons and the userSetup.mel lines.
        /// </summary>
        DataSheetHandler m_DataSheetHandler;

        /// <summary>
        /// Target Maya version plus the destination folders (scripts, plugins, icons, preferences)
        /// and the optional shelf file to edit.
        /// </summary>
        Setup.Data.VersionInstallInfo m_InstallInfo;

        /// <summary>
        /// While true, PublishUpdate still logs but raises no update event; _Install sets it around
        /// the cleanup pass.
        /// </summary>
        bool _Quiet; 

        /// <summary>
        /// Only stores both dependencies; nothing is read from them until a run starts.
        /// </summary>
        public AddinInstaller(DataSheetHandler dataSheetHandler, Setup.Data.VersionInstallInfo installInfo)
        {
            m_DataSheetHandler = dataSheetHandler;
            m_InstallInfo = installInfo;
        }


        /// <summary>
        /// Returns at once. The work runs on a new thread, and its outcome arrives only through
        /// AddinInstallerDoneEvent.
        /// </summary>
        public void Install()
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(_Install));
            thread.Start();
        }

        /// <summary>
        /// Like Install, but runs only the removal pass, and that pass's messages are not hidden.
        /// </summary>
        public void Uninstall()
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(_Uninstall));
            thread.Start();
        }

        /// <summary>
        /// Every progress line goes to the log first, so lines hidden by _Quiet still remain in the
        /// log.
        /// </summary>
        public void PublishUpdate(String update)
        {
            Logger.Log(this, "Publish Update: " + update);
            if (!_Quiet) 
            {
                AddinInstallerUpdateEvent(update);
            }
        }




        private void _Install()
        {
            try
            {
                PublishUpdate("Install Initialized: " + m_DataSheetHandler.GetAddinName() + " " + m_DataSheetHandler.GetAddinVersion() + " For Maya " + m_InstallInfo.Version);
                // The hidden cleanup pass removes the files and the pluginPrefs.mel, shelf and
                // userSetup.mel entries of an earlier install. This keeps the appending done by
                // the install pass from duplicating those entries.
                _Quiet = true;

                PerformInstall(Mode.Uninstall);
                _Quiet = false;
                PerformInstall(Mode.Install);

            }
            catch (Exception e)
            {
                // Any exception that escapes either pass ends the run here, skipping the remaining
                // steps, and the done event reports false.
                PublishUpdate("Error: " + e.Message);
                AddinInstallerDoneEvent(false);
                return;
            }
           
            AddinInstallerDoneEvent(true);
        }

        private void _Uninstall()
        {
            try
            {
                PerformInstall(Mode.Uninstall);
            }
            catch (Exception e)
            {
                PublishUpdate("Error: " + e.Message);
                AddinInstallerDoneEvent(false);
                return;
            }
          
            AddinInstallerDoneEvent(true);
        }

        /// <summary>
        /// Selects which half of each step runs. Its ToString plus "ing" gives the log text, so
        /// Install becomes "Installing".
        /// </summary>
        enum Mode
        {
            Install = 0,
            Uninstall = 1,
        };

        /// <summary>
        /// Runs five steps in a fixed order for either mode: scripts, plugins, icons, shelf
        /// buttons, startup. Each helper reports its own failure through PublishUpdate and returns
        /// false. The wrappers do not check that result, so a failing step does not stop the later
        /// ones.
        /// </summary>
        private void PerformInstall(Mode mode)
        {
            
            Logger.Log(this, "Performing " + mode.ToString());
            if (mode == Mode.Install)
            {
                PublishUpdate("Installing " + m_DataSheetHandler.GetAddinName() + "...");
            }
            else if (mode == Mode.Uninstall)
            {
                PublishUpdate("Cleaning previous installation of " + m_DataSheetHandler.GetAddinName() + "...");
            }

            // Scripts come before startup in both modes; the userSetup.mel edited by the startup
            // step lives in the scripts folder.
            InstallScripts(mode);
            InstallPlugins(mode);
            InstallIcons(mode);
            

            
            InstallShelfButtons(mode);
            InstallStartup(mode);
        }

        


    
        /// <summary>
        /// Each Install* wrapper maps a mode to its add or remove helper; a Mode value outside the
        /// two cases does nothing.
        /// </summary>
        private void InstallShelfButtons(Mode mode)
        {
            Logger.Log(this, mode.ToString() + "ing Shelf Buttons");
            switch (mode)
            {
                case Mode.Install:
                    PatchShelves();
                    break;
                case Mode.Uninstall:
                    UnpatchShelves();
                    break;
            }
        }

       
        private void InstallStartup(Mode mode)
        {
            Logger.Log(this, mode.ToString() + "ing Startup");
            switch (mode)
            {
                case Mode.Install:
                    PatchStartup();
                    break;
                case Mode.Uninstall:
                    UnpatchStartup();
                    break;
            }
        }

        private void InstallScripts(Mode mode)
        {
            Logger.Log(this, mode.ToString() + "ing Scripts");
            switch (mode)
            {
                case Mode.Install:
                    CopyFiles(VersionData.FileTypes.Script);
                    break;
                case Mode.Uninstall:
                    RemoveFiles(VersionData.FileTypes.Script);
                    break;
            }
        }
        private void InstallPlugins(Mode mode)
        {
            Logger.Log(this, mode.ToString() + "ing Plugins");
            switch (mode)
            {
                case Mode.Install:
                    // Plugin files are written before pluginPrefs.mel is told to load them.
                    CopyFiles(VersionData.FileTypes.Plugin);
                    PatchPlugins();
                    break;
                case Mode.Uninstall:
                    RemoveFiles(VersionData.FileTypes.Plugin);
                    UnpatchPlugins();
                    break;
            }
        }
        private void InstallIcons(Mode mode)
        {
            Logger.Log(this, mode.ToString() + "ing Icons");
            switch (mode)
            {
                case Mode.Install:
                    CopyIcons();
                    break;
                case Mode.Uninstall:
                    RemoveIcons();
                    break;
            }
        }

        /// <summary>
        /// For the target version, deletes each file of the given type listed in the data sheet
        /// from the folder GetSubPath picks. The count comes from GetNumberOfType. A file not on
        /// disk is reported as already removed rather than as an error.
        /// </summary>
        private bool RemoveFiles(Fenlenor.Data.VersionData.FileTypes type)
        {
            Logger.Log(this, "Removing " + type.ToString() + " Files");
            try
            {
                int numberOfFiles = m_DataSheetHandler.GetNumberOfType(m_InstallInfo.Version, type);

                for (int i = 0; i < numberOfFiles; i++)
                {
                    String fileName = m_DataSheetHandler.GetFileName(m_InstallInfo.Version, type, i);

                    // Errors for a single file, including a name rejected by ResolveTargetPath,
                    // are dropped without a message, so the remaining files are still tried.
                    try
                    {
                        String targetPath = ResolveTargetPath(GetSubPath(type), fileName);
                        if (File.Exists(targetPath))
                        {
                            File.Delete(targetPath);
                            PublishUpdate("- Removed " + fileName);
                        }
                        else
                        {
                            PublishUpdate("- File " + fileName + " already removed");
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // Reached only for data sheet failures outside the per-file try, such as the count
                // lookup or GetFileName.
                PublishUpdate("Unable to remove files");
                PublishUpdate(e.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes each file of the given type for the target version, overwriting any existing file
        /// because FileMode.Create truncates. A failure on one file stops the loop and returns
        /// false, leaving the files already written in place. A failure to read the count is also
        /// sent to Reporter.
        /// </summary>
        private bool CopyFiles(Fenlenor.Data.VersionData.FileTypes type)
        {
            Logger.Log(this, "Copying " + type.ToString() + " Files");
            int number = 0;
            try
            {
                number = m_DataSheetHandler.GetNumberOfType(m_InstallInfo.Version, type);

            }
            catch (Exception e)
            {
                PublishUpdate("Cannot connect to datasheet");
                Reporter.Report(e, "Setup Controller");
                return false;
            }
            for (int i = 0; i < number; i++)
            {
                try
                {
                    String fileName = m_DataSheetHandler.GetFileName(m_InstallInfo.Version, type, i);
                    PublishUpdate("- Copying " + fileName + "...");
                    
                    byte[] fileBytes = m_DataSheetHandler.GetFileBytes(m_InstallInfo.Version, type, i);
                    using (FileStream fs = new FileStream(ResolveTargetPath(GetSubPath(type), fileName), FileMode.Create))
                    {
                        fs.Write(fileBytes, 0, fileBytes.Length);
                        fs.Close();
                    }
                }
                catch (Exception e)
                {
                    PublishUpdate("- Unable to copy files");
                    PublishUpdate(e.Message);
                    return false;
                }
            }

            return true;




        }
        /// <summary>
        /// Joins folder and file name with a backslash and rejects the result unless its full path
        /// lies strictly inside the folder's full path, compared ignoring case. For example, folder
        /// C:\s with "..\x.mel" resolves to C:\x.mel, which is outside C:\s\, so it throws. An
        /// empty name resolves to C:\s\ itself and also throws because the lengths match. The
        /// joined, unnormalised path is what gets returned.
        /// </summary>
        private static String ResolveTargetPath(String folder, String fileName)
        {
            String target = folder + "\\" + fileName;
            String fullFolder = Path.GetFullPath(folder + "\\");
            String fullTarget = Path.GetFullPath(target);
            if (!fullTarget.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase) || fullTarget.Length == fullFolder.Length)
            {
                throw new IOException("Invalid file name: " + fileName);
            }
            return target;
        }

        /// <summary>
        /// Only Script and Plugin have folders; any other type gives null.
        /// </summary>
        private String GetSubPath(Fenlenor.Data.VersionData.FileTypes type)
        {
            switch (type)
            {
                case VersionData.FileTypes.Script:
                    return m_InstallInfo.ScriptsPath;
                case VersionData.FileTypes.Plugin:
                    return m_InstallInfo.PluginsPath;

            }
            return null;
        }

        /// <summary>
        /// Deletes each icon named by GetIconFilenames from the icons folder. As in RemoveFiles, a
        /// per-file error is dropped so later icons are still tried.
        /// </summary>
        private bool RemoveIcons()
        {
            Logger.Log(this, "Removing Icon Files");
            try
            {
                String[] iconFiles = m_DataSheetHandler.GetIconFilenames();

                foreach (String iconFile in iconFiles)
                {
                    try
                    {
                        String iconPath = ResolveTargetPath(m_InstallInfo.IconsPath, iconFile);
                        if (File.Exists(iconPath))
                        {
                            File.Delete(iconPath);
                            PublishUpdate("- Removed " + iconFile);
                        }
                        else
                        {
                            PublishUpdate("- File " + iconFile + " already removed");
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to remove Icon files");
                PublishUpdate(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads icons by index from 0 and stops at the first index for which GetIconFileBytes
        /// returns null. Any error stops the copying and leaves the icons already written in place.
        /// </summary>
        private bool CopyIcons()
        {
            Logger.Log(this, "Copying Icon Files");
            try
            {
                if (m_DataSheetHandler.IncludesIcons())
                {
                    int i = 0;
                    byte[] iconBytes = m_DataSheetHandler.GetIconFileBytes(i);
                    while (iconBytes != null)
                    {
                        PublishUpdate("- Copying " + m_DataSheetHandler.GetIconFilename(i));
                        using (FileStream fs = new FileStream(ResolveTargetPath(m_InstallInfo.IconsPath, m_DataSheetHandler.GetIconFilename(i)), FileMode.Create))
                        {
                            fs.Write(iconBytes, 0, iconBytes.Length);
                            fs.Close();
                        }
                        iconBytes = m_DataSheetHandler.GetIconFileBytes(++i);
                    }
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to copy icon files");
                PublishUpdate(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads plugin file names by index until GetFileName returns null. For each name, it
        /// removes every pluginPrefs.mel line containing the name without its extension, rewriting
        /// the whole file once per plugin. For example, "tool.mll" gives "tool", and any line
        /// containing "tool" anywhere is dropped. A name without a dot makes Substring(0, -1)
        /// throw, which ends in the false result below.
        /// </summary>
        private bool UnpatchPlugins()
        {
            Logger.Log(this, "UnPatching Plugins");
            try
            {
                bool patched = false;
                if (m_DataSheetHandler.IncludesPlugins(m_InstallInfo.Version))
                {
                    String pluginPrefsPath = m_InstallInfo.PreferencesPath + "\\pluginPrefs.mel";
                    if (File.Exists(pluginPrefsPath))
                    {
                        int i = 0;
                        String fileName = m_DataSheetHandler.GetFileName(m_InstallInfo.Version, VersionData.FileTypes.Plugin, i);
                        while (fileName != null)
                        {
                            String goodLines = "";
                            String pluginName = fileName.Substring(0, fileName.LastIndexOf("."));
                            StreamReader sr = File.OpenText(pluginPrefsPath);
                            String input;
                            while ((input = sr.ReadLine()) != null)
                            {
                                if (input.LastIndexOf(pluginName) == -1) // Must preserve this entry
                                {
                                    goodLines += input + '\n';
                                }
                                else
                                {
                                    patched = true;
                                }
                            }
                            sr.Close();
                            StreamWriter sw = File.CreateText(pluginPrefsPath);
                            sw.Write(goodLines);
                            sw.Close();
                            fileName = m_DataSheetHandler.GetFileName(m_InstallInfo.Version, VersionData.FileTypes.Plugin, ++i);
                        }
                        // patched records whether any plugin's pass removed a line; it only
                        // chooses the message.
                        if (patched)
                        {
                            PublishUpdate("- Cleaned entries from pluginPrefs.mel...");
                        }
                        else
                        {
                            PublishUpdate("- pluginPrefs.mel was found clean");
                        }
                    }
                    else
                    {
                        // A missing pluginPrefs.mel is reported and returns false without
                        // throwing, so the run goes on.
                        PublishUpdate("- Unable to locate pluginPrefs.mel");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to unpach pluginPrefs.mel");
                PublishUpdate(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends one deferred autoLoadPlugin call per plugin to pluginPrefs.mel and does not
        /// create the file if it is missing. For "tool.mll" the written line is
        /// evalDeferred("autoLoadPlugin(\"\", \"tool\", \"tool\")"); where the inner MEL string's
        /// quotes are escaped with backslashes.
        /// </summary>
        private bool PatchPlugins()
        {
            Logger.Log(this, "Patching Plugins");
            
            try
            {

                if (m_DataSheetHandler.IncludesPlugins(m_InstallInfo.Version))
                {
                    PublishUpdate("- Patching pluginPrefs.mel...");
                    String pluginPrefsPath = m_InstallInfo.PreferencesPath + "\\pluginPrefs.mel";

                    if (File.Exists(pluginPrefsPath))
                    {
                        int i = 0;
                        String fileName = m_DataSheetHandler.GetFileName(m_InstallInfo.Version, VersionData.FileTypes.Plugin, i);
                        using (StreamWriter sw = System.IO.File.AppendText(pluginPrefsPath))
                        {
                            while (fileName != null)
                            {
                                String pluginName = fileName.Substring(0, fileName.LastIndexOf("."));
                                sw.Write("evalDeferred(\"autoLoadPlugin(\\\"\\\"" + ", " + "\\\"" + pluginName + "\\\", " + "\\\"" + pluginName + "\\\")\"); \n");
                                fileName = m_DataSheetHandler.GetFileName(m_InstallInfo.Version, VersionData.FileTypes.Plugin, ++i);
                            }
                            sw.Close();
                        }
                    }
                    else
                    {
                        PublishUpdate("- Unable to locate pluginPrefs.mel");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to patch pluginPrefs.mel");
                PublishUpdate(e.Message);
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Reads the data sheet's shelf buttons by index until GetShelfButton returns null. For
        /// each button, it rereads the target shelf file and rewrites it without any shelfButton
        /// block that has a -label line with that button's label. It does nothing when the sheet
        /// has no buttons, no target shelf is set or the shelf file does not exist.
        /// </summary>
        private bool UnpatchShelves()
        {
            Logger.Log(this, "Unpatching Shelves");
            StreamReader sr = null;
            try
            {
                if (m_DataSheetHandler.IncludesShelfButtons() && m_InstallInfo.TargetShelf != null && File.Exists(m_InstallInfo.TargetShelf.Path))
                {
                    int i = 0;
                    ShelfButtonData button = m_DataSheetHandler.GetShelfButton(i);

                    while (button != null)
                    {
                        String goodLines = "";
                        String label = button.Label;
                        sr = File.OpenText(m_InstallInfo.TargetShelf.Path);
                        String input;
                        while ((input = sr.ReadLine()) != null)
                        {
                            // A block starts at a line containing shelfButton and runs to a line
                            // that is ';' after trimming, the terminator PrepareButtonString
                            // writes. Only the lines after the opening one are searched for the
                            // label. If the file ends before such a line, ReadLine returns null,
                            // Trim throws, and the method returns false.
                            if (input.LastIndexOf("shelfButton") != -1) // Begin shelfButton Instance
                            {
                                String shelfButton = input + '\n';
                                bool include = false;
                                input = sr.ReadLine();

                                while (input.Trim() != ";") // Read until we get an end of line.
                                {
                                    if (input.LastIndexOf("-label \"" + label + "\"") != -1)
                                    {
                                        include = true;
                                    }
                                    shelfButton += input + '\n';
                                    input = sr.ReadLine();
                                }

                                if (!include)
                                {
                                    // A kept block is written back whole, terminator line
                                    // included.
                                    input = shelfButton + input;
                                    goodLines += input + '\n';
                                }
                                else
                                {
                                    PublishUpdate("- Removed " + label + " from shelf " + m_InstallInfo.TargetShelf.ToString());
                                }


                            }
                            else
                            {
                                goodLines += input + '\n';
                            }

                        }
                        sr.Close();
                        StreamWriter sw = File.CreateText(m_InstallInfo.TargetShelf.Path);
                        sw.Write(goodLines);
                        sw.Close();
                        button = m_DataSheetHandler.GetShelfButton(++i);
                    }
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to unpatch the shelf");
                PublishUpdate(e.Message);

                return false;
            }
            finally
            {
                // Closes the last reader if an exception left it open.
                if (sr != null)
                    sr.Close();
            }

            return true;
        }
       /// <summary>
       /// Inserts each data sheet button's text before the last '}' in the shelf file. It rereads
       /// and rewrites the file per button, so buttons land in sheet order. A file without '}'
       /// makes Substring(0, -1) throw, and the method returns false. The same three conditions as
       /// in UnpatchShelves gate it.
       /// </summary>
       private bool PatchShelves()
        {
            Logger.Log(this, "Patching Shelves");
            
            try
            {

                if (m_DataSheetHandler.IncludesShelfButtons() && m_InstallInfo.TargetShelf != null && File.Exists(m_InstallInfo.TargetShelf.Path))
                {
                    PublishUpdate("- Patching " + m_InstallInfo.TargetShelf.ToString() + ".mel ...");

                    int i = 0;
                    ShelfButtonData button = m_DataSheetHandler.GetShelfButton(i);

                    while (button != null)
                    {
                        StreamReader sr = File.OpenText(m_InstallInfo.TargetShelf.Path);
                        String allFile = sr.ReadToEnd();
                        sr.Close();
                        String buttonString = PrepareButtonString(button);
                        String newFile = allFile.Substring(0, allFile.LastIndexOf("}")) + buttonString + "}";
                        StreamWriter sw = File.CreateText(m_InstallInfo.TargetShelf.Path);
                        sw.Write(newFile);
                        sw.Close();
                        button = m_DataSheetHandler.GetShelfButton(++i);
                    }
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to patch the shelf");
                PublishUpdate(e.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds a 34 by 34 icon-only MEL shelfButton block, placing label and command between
        /// double quotes as given. With no icon, the commandButton.xpm image is used, and
        /// -doubleClickCommand is added only when one is set. The closing line of four spaces and
        /// ';' is what UnpatchShelves looks for, and the -label line is what it matches on.
        /// </summary>
        private String PrepareButtonString(ShelfButtonData shelfButton)
        {
            String buttonString = "    shelfButton\n" +
            "        -enableCommandRepeat 1\n" +
            "        -enable 1\n" +
            "        -width 34\n" +
            "        -height 34\n" +
            "        -manage 1\n" +
            "        -visible 1\n" +
            "        -preventOverride 0\n" +
            "        -align \"center\"\n" +
            "        -label \"" + shelfButton.Label + "\"\n" +
            "        -labelOffset 0\n" +
            "        -font \"tinyBoldLabelFont\"\n" +
            "        -marginWidth 1\n" +
            "        -marginHeight 1\n" +
            "        -command \"" + shelfButton.Command + "\"\n" +
            "        -actionIsSubstitute 0\n";
            if(shelfButton.Icon != null)
            {
                buttonString += "        -image \"" + shelfButton.Icon + "\"\n" +
                                "        -style \"iconOnly\"\n";
            }
            else
            {
                buttonString += "        -image \"commandButton.xpm\"\n" +
                                "        -style \"iconOnly\"\n";
            }
            if (shelfButton.DoubleCommand != null)
            {
                buttonString += "        -doubleClickCommand \"" + shelfButton.DoubleCommand + "\"\n";
            }

            buttonString += "    ;\n";
            return buttonString;
        }
        
        /// <summary>
        /// Rewrites userSetup.mel without every block framed by the START and END marker comments
        /// that carry this add-in's unique ID, as PatchStartup writes them. A missing file is left
        /// alone, and the method returns true.
        /// </summary>
        private bool UnpatchStartup()
        {
            Logger.Log(this, "Unpatching Startup");
            StreamReader sr = null;
            try
            {

                if (m_DataSheetHandler.IncludesStartupScript())
                {
                    PublishUpdate("- Unpatching userSetup.mel...");
                    String userSetupPath = m_InstallInfo.ScriptsPath + "\\userSetup.mel";


                    String goodLines = "";


                    if (File.Exists(userSetupPath))
                    {
                        sr = File.OpenText(userSetupPath);
                        String input;
                        Boolean stringCleaned = false;
                        while ((input = sr.ReadLine()) != null)
                        {
                            if (input.LastIndexOf("// " + m_DataSheetHandler.GetUniqueID() + "::MSG_STRING_START") != -1)
                            {
                                stringCleaned = true;
                                // Skips to the END marker, then takes the next line in place of
                                // the marker; that line is kept without being checked for another
                                // START marker. If END is the last line, the null read becomes an
                                // empty line. With no END at all, LastIndexOf on null throws and
                                // the method returns false.
                                input = sr.ReadLine();

                                while (input.LastIndexOf("// " + m_DataSheetHandler.GetUniqueID() + "::MSG_STRING_END") == -1)
                                {
                                    input = sr.ReadLine();
                                }
                                input = sr.ReadLine();
                            }

                            goodLines += input + '\n';

                        }

                        sr.Close();

                        if (stringCleaned)
                        {
                            PublishUpdate("- Cleaned entries from userSetup.mel ");
                        }
                        else
                        {
                            PublishUpdate("- userSetup.mel was found clean");
                        }

                        // The file is rewritten even when no block was found.
                        StreamWriter sw = File.CreateText(userSetupPath);
                        sw.Write(goodLines);
                        sw.Close();
                    }

                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to unpatch userSetup.mel");
                PublishUpdate(e.Message);
                return false;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
            return true;
        }

        /// <summary>
        /// Appends the data sheet's userSetup lines wrapped in START and END marker comments keyed
        /// by the unique ID, so UnpatchStartup can find and remove them later. File.AppendText
        /// creates userSetup.mel if it does not exist yet.
        /// </summary>
        private bool PatchStartup()
        {
            Logger.Log(this, "Patching userSetup.mel");
            
            try
            {

                if (m_DataSheetHandler.IncludesStartupScript())
                {
                    PublishUpdate("- Patching userSetup.mel");
                    String userSetupPath = m_InstallInfo.ScriptsPath + "\\userSetup.mel";

             
                    StreamWriter sw = System.IO.File.AppendText(userSetupPath);
                    sw.Write("\n// " + m_DataSheetHandler.GetUniqueID() + "::MSG_STRING_START\n" + m_DataSheetHandler.GetUserSetupLines() + "\n// " + m_DataSheetHandler.GetUniqueID() + "::MSG_STRING_END\n");
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                PublishUpdate("Failed to patch userSetup.mel");
                PublishUpdate(e.Message);
                return false;
            }
            return true;
        }
    }
}
