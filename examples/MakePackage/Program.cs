/*
 * Builds or updates an add-in project from command-line arguments and writes both the project file
 * and the package. An existing project file is loaded; otherwise a fresh sheet gets a new unique
 * ID. The general info is read from the sheet first, so keys left out keep their values, and it is
 * written back once after all keys are handled. The project is saved before paths are checked and
 * contents read, so reported problems are printed but do not stop the package from being written.
 * Returns 1 on too few arguments, an unloadable project or an unknown key, else 0.
 */
using System;
using System.IO;

using Fenlenor.Data;
using Fenlenor.QCenter;

namespace MakePackage
{
	/// <summary>
	/// Makes the data.msx package that the Setup wizard installs, through DataSheetHandler:
	///   MakePackage &lt;project file&gt; &lt;output file&gt; [key=value ...]
	/// The project keeps the add-in's unique ID, so a later run with a new version of the same
	/// project makes an update of the same add-in.
	/// </summary>
	class Program
	{
		const string USAGE = "usage: MakePackage <project file> <output file> [key=value ...]\n" +
			"keys: name, version, author, description, maya=<Maya version>, script=<Maya version>:<path>,\n" +
			"      plugin=<Maya version>:<path>, icon=<path>, readme=<path>, homepage=<url>,\n" +
			"      shelf=<label>:<command>, startup=<userSetup.mel lines>, dataurl=<url>, addinmanager=true|false";

		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine(USAGE);
				return 1;
			}
			// The log goes beside the executable, not into the working folder.
			string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
			Logger.Init("MakePackage", Path.Combine(folder, "msg.log"), "make_package_log");

			DataSheetHandler handler = new DataSheetHandler();
			if (File.Exists(args[0]))
			{
				if (!handler.LoadProject(args[0]))
				{
					Console.WriteLine("Unable to load the project " + args[0]);
					return 1;
				}
				Console.WriteLine("Project: " + handler.GetProjectName(args[0]));
			}
			else
			{
				handler.CreateDataSheet();
				handler.SetNewUniqueID();
			}

			string name = handler.GetAddinName(), version = handler.GetAddinVersion();
			string author = handler.GetAuthorName(), description = handler.GetBriefDescription();
			for (int i = 2; i < args.Length; i++)
			{
				int equals = args[i].IndexOf('=');
				string key = equals < 0 ? args[i] : args[i].Substring(0, equals);
				string value = equals < 0 ? "" : args[i].Substring(equals + 1);
				// For script, plugin and shelf: the part before the first ':' and the rest.
				string[] pair = value.Split(new char[] { ':' }, 2);
				// With no ':' the whole value becomes the first part and the second is empty. For
				// "script=2011:C:\a.mel" the split at the first ':' gives "2011" and "C:\a.mel",
				// keeping the drive colon in the path.
				if (pair.Length < 2)
					pair = new string[] { value, "" };
				switch (key)
				{
					case "name": name = value; break;
					case "version": version = value; break;
					case "author": author = value; break;
					case "description": description = value; break;
					case "maya": handler.AddVersion(value); break;
					// Relative paths are resolved against the current working folder, so the
					// project keeps absolute paths.
					case "script": handler.AddScriptFile(pair[0], Path.GetFullPath(pair[1])); break;
					case "plugin": handler.AddPluginFile(pair[0], Path.GetFullPath(pair[1])); break;
					case "icon": handler.AddIconFile(Path.GetFullPath(value)); break;
					case "readme": handler.AddReadMeFile(Path.GetFullPath(value)); break;
					case "homepage": handler.SetHomePageURL(value); break;
					case "shelf": handler.AddShelfButton(new ShelfButtonData(pair[0], pair[1])); break;
					case "startup": handler.SetUserSetupLines(value); break;
					case "dataurl": handler.SetDataURL(value); break;
					// bool.Parse takes only "true" or "false", in any case, and throws
					// FormatException on other text.
					case "addinmanager": handler.SetIncludeAddinManager(bool.Parse(value)); break;
					default:
						Console.WriteLine("Unknown key: " + key + "\n" + USAGE);
						return 1;
				}
			}
			// Setting these once after the loop means the last value given for a key wins.
			handler.SetGeneralInfo(name, version, author, description);
			// The project is written back to the first argument even when it was just created, so
			// a later run loads the same unique ID.
			handler.SerializeProject(args[0]);

			string errors;
			// Errors are separated by '\r', which is turned into the console's line break.
			if (!handler.ValidatePaths(out errors))
				Console.Write(errors.Replace("\r", Environment.NewLine));
			if (!handler.ReadContents(out errors))
				Console.Write(errors.Replace("\r", Environment.NewLine));
			handler.SerializeData(args[1]);

			Console.WriteLine(handler.GenerateSummary().Replace("\r\n", Environment.NewLine));
			return 0;
		}
	}
}
