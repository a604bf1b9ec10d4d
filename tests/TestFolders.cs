/*
 * Gives each test its own GUID-named folder under the temporary path and opens the static log
 * there. Parallel runs are turned off for the assembly, since tests share the program folder's
 * files and the static logger.
 */
using System;
using System.IO;
using Fenlenor.QCenter;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class TestFolders
    {
        public static string Make()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fenlenor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string InitLog(string dir)
        {
            string log = Path.Combine(dir, "test.log");
            Logger.Init("Tests", log, "test_log");
            return log;
        }
    }
}
