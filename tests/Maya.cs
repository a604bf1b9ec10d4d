/*
 * Test fixtures. MayaFolders builds a fake set of Maya user folders seeded with the user's own
 * plug-in, shelf and userSetup entries. Package builds an add-in datasheet through
 * DataSheetHandler for the given Maya versions, which tests save as the wizard's data file. Count
 * lets assertions check how many times an entry appears after installs and removals.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Fenlenor.Data;

namespace Tests
{
    /// <summary>
    /// A user's Maya folders for one version, as plain folders with the user's own entries in
    /// pluginPrefs.mel, the shelves and userSetup.mel.
    /// </summary>
    class MayaFolders
    {
        public readonly string Scripts, Prefs, Plugins;

        public MayaFolders(string version)
        {
            // Each instance gets its own root under a fresh temporary folder, so two MayaFolders
            // for the same version never share files.
            string root = Path.Combine(TestFolders.Make(), version);
            Scripts = Path.Combine(root, "scripts");
            Prefs = Path.Combine(root, "prefs");
            Plugins = Path.Combine(root, "plug-ins");
            Directory.CreateDirectory(Scripts);
            Directory.CreateDirectory(Plugins);
            Directory.CreateDirectory(Path.Combine(Prefs, "icons"));
            Directory.CreateDirectory(Path.Combine(Prefs, "Shelves"));
            // These seeded entries are what the tests later check have survived: one autoload line
            // for another plug-in, a Mine button on both shelves, and one userSetup line.
            File.WriteAllText(Path.Combine(Prefs, "pluginPrefs.mel"), "evalDeferred(\"autoLoadPlugin(\\\"\\\", \\\"other\\\", \\\"other\\\")\");\n");
            foreach (string shelf in new[] { "Custom", "General" })
                File.WriteAllText(Shelf(shelf), "global proc shelf_" + shelf + " () {\n    shelfButton\n        -label \"Mine\"\n        -command \"mine\"\n    ;\n}\n");
            File.WriteAllText(Path.Combine(Scripts, "userSetup.mel"), "print \"mine\";\n");
        }

        public string Shelf(string name)
        {
            return Path.Combine(Prefs, "Shelves", "shelf_" + name + ".mel");
        }

        /// <summary>
        /// Counts literal, non-overlapping occurrences of text; Regex.Escape stops quotes,
        /// backslashes and parentheses from acting as pattern syntax. For example, after one
        /// install the Custom shelf holds the user's button and Hello's, so counting shelfButton
        /// gives 2.
        /// </summary>
        public static int Count(string file, string text)
        {
            return Regex.Matches(File.ReadAllText(file), Regex.Escape(text)).Count;
        }
    }

    /// <summary>
    /// An add-in package made through DataSheetHandler, as the example makes it.
    /// </summary>
    class Package
    {
        public readonly DataSheetHandler Handler = new DataSheetHandler();

        public Package(bool manager, string dataUrl, params string[] mayaVersions)
        {
            string dir = TestFolders.Make();
            Handler.CreateDataSheet();
            Handler.SetNewUniqueID();
            Handler.SetGeneralInfo("Hello", "1.0", "Me", "Greets");
            // Script and plug-in files are added per Maya version, so an empty version list adds
            // none; the icon, readme, shelf button and userSetup line are added once for the whole
            // package.
            foreach (string version in mayaVersions)
            {
                Handler.AddVersion(version);
                Handler.AddScriptFile(version, Write(dir, "hello.mel", "global proc hello() {}"));
                Handler.AddPluginFile(version, Write(dir, "hello.so", "plug-in"));
            }
            Handler.AddIconFile(Write(dir, "hello.png", "icon"));
            Handler.AddReadMeFile(Write(dir, "README.txt", "read me"));
            Handler.AddShelfButton(new ShelfButtonData("Hello", "hello"));
            Handler.SetUserSetupLines("hello;");
            Handler.SetIncludeAddinManager(manager);
            Handler.SetDataURL(dataUrl);
            string errors;
            Handler.ReadContents(out errors);
        }

        static string Write(string dir, string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        public void Save(string path)
        {
            Handler.SerializeData(path);
        }
    }
}
