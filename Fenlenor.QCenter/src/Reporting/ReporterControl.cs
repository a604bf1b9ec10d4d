using System;
using Fenlenor.Services;

namespace Fenlenor.QCenter.Reporting
{
	/// <summary>
	/// Submits one report to the error-report service. A failed submission is logged, never
	/// thrown, since reports are also sent from worker threads.
	/// </summary>
	public class ReporterControl
	{
		private Report _report;

		public ReporterControl(Report report)
		{
			_report = report;
		}

		public void Execute()
		{
			try
			{
				new ReportService().SubmitReport(_report);
				Logger.Log(this, "Report sent for " + _report.ProductName);
			}
			catch (System.Net.WebException e)
			{
				FailureInfo info = new FailureInfo();
				info.Message = "Unable to send the report: " + e.Message;
				info.Alert = FailureInfo.AlertType.Port;
				info.WebServiceException = e;
				Logger.Log(this, info.Message);
				Logger.Log(this, info.WebServiceException);
			}
		}
	}
}
