/*
 * Tests the QCenter logger and error reporter: the log's line format, how GetText and Init start a
 * new log, the XML report written into a Reports folder beside the services assembly, and the
 * logged failure when a file stands where that folder should be. The constructor opens a log in a
 * fresh folder and removes any file or folder at the Reports path, so each test sees only its own
 * report. Dispose closes the log.
 */
using System;
using System.IO;
using System.Xml;
using Fenlenor.QCenter;
using Xunit;

namespace Tests
{
    public class QCenterTests : IDisposable
    {
        readonly string m_dir = TestFolders.Make();
        readonly string m_log;
        readonly string m_reports;

        public QCenterTests()
        {
            m_log = TestFolders.InitLog(m_dir);
            m_reports = Path.Combine(Path.GetDirectoryName(typeof(Fenlenor.Services.Report).Assembly.Location), "Reports");
            if (File.Exists(m_reports))
                File.Delete(m_reports);
            if (Directory.Exists(m_reports))
                Directory.Delete(m_reports, true);
        }

        public void Dispose()
        {
            Logger.Close();
            if (File.Exists(m_reports))
                File.Delete(m_reports);
        }

        [Fact]
        public void LogWritesLinesAndGetTextStartsANewLog()
        {
            Logger.Log(this, "hello");
            Logger.Log(null, new InvalidOperationException("boom"));

            string text = Logger.GetText();
            // The log starts with a newline, then a timestamp with milliseconds and UTC offset,
            // the [I] level tag and the initialization message.
            Assert.Matches(@"^\n\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}[+-]\d\d:\d\d \[I\] Logger Initialized\n", text);
            Assert.Contains("[I] QCenterTests=>hello\n", text);
            // A null sender is written as <Static Function>, followed by the exception's text.
            Assert.Contains("[I] <Static Function> => System.InvalidOperationException: boom", text);

            Logger.Log(this, "after");
            // GetText returned the log so far and started a new one, so earlier lines are gone but
            // a fresh initialization line is present; calling Init again has the same effect.
            string next = Logger.GetText();
            Assert.DoesNotContain("hello", next);
            Assert.Contains("Logger Initialized", next);
            Assert.Contains("QCenterTests=>after", next);

            Logger.Init("Tests", m_log, "test_log");
            Logger.Log(this, "again");
            next = Logger.GetText();
            Assert.DoesNotContain("after", next);
            Assert.Contains("QCenterTests=>again", next);
        }

        [Fact]
        public void ReportDeliversExceptionLogAndProduct()
        {
            Logger.Log(this, "before the failure");
            Exception failure;
            try
            {
                throw new ArgumentException("bad argument");
            }
            catch (Exception e)
            {
                failure = e;
            }

            Reporter.Report(failure, "Setup Controller");

            // A single XML file shows the report was written once; its root holds the message,
            // exception type, stack trace, product name and the log up to the failure.
            string[] reports = Directory.GetFiles(m_reports, "*.xml");
            Assert.Single(reports);
            XmlDocument report = new XmlDocument();
            report.Load(reports[0]);
            XmlElement root = report.DocumentElement;
            Assert.Equal("bad argument", root["Message"].InnerText);
            Assert.Equal("System.ArgumentException", root["ExceptionType"].InnerText);
            Assert.Contains("ReportDeliversExceptionLogAndProduct", root["StackTrace"].InnerText);
            Assert.Equal("Setup Controller", root["ProductName"].InnerText);
            Assert.Contains("QCenterTests=>before the failure", root["Log"].InnerText);
        }

        [Fact]
        public void UnreachableServiceEndsInALoggedFailure()
        {
            // A file at the Reports path makes delivery fail, and the only trace of that failure
            // is in the log.
            File.WriteAllText(m_reports, "a file where the reports folder should be");

            Reporter.Report(new ArgumentException("bad argument"), "Setup Controller");

            Logger.Close();
            string log = File.ReadAllText(m_log);
            Assert.Contains("Reporting.ReporterControl=>Unable to send the report: ", log);
            Assert.Contains("Reporting.ReporterControl => System.Net.WebException", log);
        }
    }
}
