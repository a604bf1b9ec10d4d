/*
 * Builds a report from an exception, the logger's current text and a product name, then passes it
 * to a ReporterControl and runs it.
 */
using System;
using Fenlenor.Services;
using Fenlenor.QCenter.Reporting;
using Report = Fenlenor.Services.Report;

namespace Fenlenor.QCenter
{
	public class Reporter
	{
		/// <summary>
		/// The private constructor blocks instances, so callers use the static Report method.
		/// </summary>
		private Reporter()
		{
		}
        
		public static void Report(Exception ex, string productName)
		{
			Report r = CreateReport(ex, productName);
			ReporterControl rc = new ReporterControl(r);
			rc.Execute();
		}

		private static Report CreateReport(Exception ex, string productName)
		{
			string log = Logger.GetText();

			Report r = new Report();

			// A null exception still yields a report that carries only the log and product name.
			if (ex != null)
			{
				r.Message = ex.Message;
				r.Source = ex.Source;
				r.StackTrace = ex.StackTrace;
				r.ExceptionType = ex.GetType().ToString();
			}

			r.Log = log;
			r.ProductName = productName;
			return r;
		}
	}
}
