// Stand-in for the maker's error-report web service (Fenlenor.Services), which can't be had: the
// client keeps each report it receives as an XML file in its reports folder, and throws
// System.Net.WebException, as the real client does when the service is unreachable, when that
// folder cannot be reached or written.
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml.Serialization;

namespace Fenlenor.Services
{
    public class Report
    {
        public string Message;
        public string Source;
        public string StackTrace;
        public string ExceptionType;
        public string Log;
        public string ProductName;
    }

    public class ReportService
    {
        /// <summary>
        /// Where the reports are kept: a Reports folder beside the program unless set.
        /// </summary>
        public string ReportsFolder =
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Reports");

        public void SubmitReport(Report report)
        {
            try
            {
                Directory.CreateDirectory(ReportsFolder);
                using (FileStream stream = File.Create(Path.Combine(ReportsFolder, Guid.NewGuid() + ".xml")))
                {
                    new XmlSerializer(typeof(Report)).Serialize(stream, report);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new WebException("Unable to reach the report service: " + e.Message, e,
                    WebExceptionStatus.ConnectFailure, null);
            }
        }
    }
}
