/*
 * Exercises DataSheetHandler end to end: authoring a sheet, checking and dropping missing files,
 * saving and reopening a project, and exporting and reading back a package. Each test instance
 * gets its own folder and starts the log in it, and Dispose closes that log again. Author builds a
 * sheet that lists four Maya versions but has files only for 2011, plus two shelf buttons whose
 * labels differ only in case. Source files are tiny text files, so content checks compare their
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Fenlenor.Data;
using Xunit;

namespace Tests
{
    public class DataTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor, so the folder exists when the log is
        /// started in it.
        /// </summary>
        readonly string m_dir = TestFolders.Make();

        public DataTests()
        {
            TestFolders.InitLog(m_dir);
        }

        public void Dispose()
        {
            Fenlenor.QCenter.Logger.Close();
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(m_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A file in the data's format that holds another object than a data sheet.
        /// </summary>
        string WriteOther(string name)
        {
            string path = Path.Combine(m_dir, name);
            using (FileStream fs = File.Create(path))
                new BinaryFormatter().Serialize(fs, new List<string> { "not a sheet" });
            return path;
        }

        DataSheetHandler Author()
        {
            DataSheetHandler handler = new DataSheetHandler();
            handler.CreateDataSheet();
            handler.SetNewUniqueID();
            handler.SetGeneralInfo("Hello", "1.0", "Me", "Greets");
            // Versions are added out of order. The assertion below shows they come back sorted
            // numerically, with 8.5 first and 2011-x64 after 2011.
            foreach (string version in new[] { "2012", "2011-x64", "8.5", "2011" })
                handler.AddVersion(version);
            handler.AddScriptFile("2011", Write("hello.mel", "global proc hello() {}"));
            handler.AddPluginFile("2011", Write("hello.so", "plug-in"));
            handler.AddIconFile(Write("hello.png", "icon"));
            handler.AddReadMeFile(Write("README.txt", "read me"));
            handler.SetHomePageURL("http://localhost/hello");
            handler.AddShelfButton(new ShelfButtonData("Hi", "hello"));
            // The labels match without regard to case: "HI" replaces "Hi", its command "hello2"
            // wins, and a single button remains.
            handler.AddShelfButton(new ShelfButtonData("HI", "hello2"));
            handler.SetUserSetupLines("hello;");
            // The URL is never fetched here; it only has to be present for the summary to report
            // online update as supported.
            handler.SetDataURL("http://127.0.0.1:1/data.msx");
            handler.SetIncludeAddinManager(false);
            return handler;
        }

        [Fact]
        public void AuthorPackage()
        {
            DataSheetHandler handler = Author();

            Assert.Equal("Maya 8.5, Maya 2011, Maya 2011-x64, Maya 2012", handler.GetAllVersionsString());
            Assert.Equal("hello2", handler.GetShelfButton("hi").Command);
            Assert.Single(handler.GetShelfButtons());
            Assert.False(handler.ValidateGeneration()); // 8.5, 2011-x64 and 2012 have no files
            string summary = handler.GenerateSummary();
            Assert.Contains("Hello 1.0", summary);
            Assert.Contains("Startup Script: Yes", summary);
            Assert.Contains("Home Page URL: http://localhost/hello", summary);
            Assert.Contains("Addin-Manager: Not Included", summary);
            Assert.Contains("Online Update: Supported", summary);
            Assert.Contains("Button \"HI\" executes \"hello2\"", summary);
            // The script list gives the count, then each file's full source path after "\r\n".
            Assert.Contains("Script Files: 1\r\n" + Path.Combine(m_dir, "hello.mel"), summary);

            handler.RemoveVersion("8.5");
            handler.RemoveVersion("2011-x64");
            handler.RemoveVersion("2012");
            // Generation passes once only 2011, the version with files, is left.
            Assert.True(handler.ValidateGeneration());
        }

        [Fact]
        public void SummaryOfABareSheetSaysNone()
        {
            DataSheetHandler handler = new DataSheetHandler();
            handler.CreateDataSheet();
            string summary = handler.GenerateSummary();
            Assert.Contains("Maya compatibility: No Maya version", summary);
            Assert.Contains("Startup Script: None", summary);
            Assert.Contains("Readme File: None", summary);
            Assert.Contains("Online Update: Not Supported", summary);
            Assert.False(handler.ValidateGeneration());
        }

        [Fact]
        public void ValidatePathsDropsMissingFilesAndReadContentsLoads()
        {
            DataSheetHandler handler = Author();
            // One missing script and two missing icons are added beside the existing ones.
            handler.AddScriptFile("2011", Path.Combine(m_dir, "gone.mel"));
            handler.AddIconFile(Path.Combine(m_dir, "gone.png"));
            handler.AddIconFile(Path.Combine(m_dir, "gone2.png"));
            string errors;

            // Each missing file is reported on a line ending in '\r'. A version's errors come
            // under a "Errors found in Maya 2011" header. Missing files are also removed, so the
            // script count is back to 1 and only hello.png remains.
            Assert.False(handler.ValidatePaths(out errors));
            Assert.Contains("Cannot open " + Path.Combine(m_dir, "gone.png") + "\r", errors);
            Assert.Contains("Cannot open " + Path.Combine(m_dir, "gone2.png") + "\r", errors);
            Assert.Contains("Errors found in Maya 2011\rCannot open " + Path.Combine(m_dir, "gone.mel"), errors);
            Assert.Equal(1, handler.GetNumberOfType("2011", VersionData.FileTypes.Script));
            Assert.Equal(new[] { "hello.png" }, handler.GetIconFilenames());

            // A second check finds nothing, which proves the first one dropped the files, and the
            // error text is empty.
            Assert.True(handler.ValidatePaths(out errors));
            Assert.Equal("", errors);
            Assert.True(handler.ReadContents(out errors));
            Assert.Equal("plug-in", System.Text.Encoding.UTF8.GetString(handler.GetFileBytes("2011", VersionData.FileTypes.Plugin, 0)));
            Assert.Equal("read me", System.Text.Encoding.UTF8.GetString(handler.GetReadMeFileBytes()));

            // Deleting the readme after validation makes ReadContents fail, with an error ending
            // in "\r\r".
            File.Delete(Path.Combine(m_dir, "README.txt"));
            Assert.False(handler.ReadContents(out errors));
            Assert.Equal("Cannot open " + Path.Combine(m_dir, "README.txt") + "\r\r", errors);
        }

        [Fact]
        public void SaveAndReopenProject()
        {
            DataSheetHandler handler = Author();
            string errors;
            // The contents are loaded before saving, yet the reopened project returns null bytes
            // below, so a project keeps only paths.
            handler.ReadContents(out errors);
            string project = Path.Combine(m_dir, "hello.mpj");
            handler.SerializeProject(project);

            DataSheetHandler reopened = new DataSheetHandler();
            Assert.True(reopened.LoadProject(project));
            Assert.Equal("Hello", reopened.GetProjectName(project));
            Assert.Equal(handler.GetUniqueID(), reopened.GetUniqueID());
            Assert.Equal(Path.Combine(m_dir, "hello.so"), reopened.GetPluginFileName("2011", 0));
            Assert.Equal(Path.Combine(m_dir, "hello.png"), reopened.GetIconFullPath(0));
            Assert.Null(reopened.GetFileBytes("2011", VersionData.FileTypes.Script, 0));

            // Plain text and a foreign object both make LoadProject return false.
            Assert.False(reopened.LoadProject(Write("junk.mpj", "not a project")));
            Assert.False(reopened.LoadProject(WriteOther("other.mpj")));
        }

        [Fact]
        public void ExportAndReadBackPackage()
        {
            DataSheetHandler handler = Author();
            string errors;
            handler.ReadContents(out errors);
            string package = Path.Combine(m_dir, "data.msx");
            // The package is written after ReadContents, so it carries the file bytes. Read back,
            // it names files without their folders, e.g. "hello.mel".
            handler.SerializeData(package);

            DataSheetHandler read = DataSheetHandler.FromData(package);
            Assert.Equal("Hello", read.GetAddinName());
            Assert.Equal(handler.GetUniqueID(), read.GetUniqueID());
            Assert.Equal("hello.mel", read.GetFileName("2011", VersionData.FileTypes.Script, 0));
            Assert.Equal("global proc hello() {}", System.Text.Encoding.UTF8.GetString(read.GetFileBytes("2011", VersionData.FileTypes.Script, 0)));
            Assert.Equal("hello.png", read.GetIconFilename(0));
            Assert.Equal("README.txt", read.GetReadMeFilename());
            Assert.Equal("hello;", read.GetUserSetupLines());

            // Plain text, a foreign object and a missing file all make FromData return null.
            Assert.Null(DataSheetHandler.FromData(Write("junk.msx", "not a package")));
            Assert.Null(DataSheetHandler.FromData(WriteOther("other.msx")));
            Assert.Null(DataSheetHandler.FromData(Path.Combine(m_dir, "missing.msx")));
        }
    }
}
