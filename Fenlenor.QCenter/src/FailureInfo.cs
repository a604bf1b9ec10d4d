/*
 * Holds the details of one failure: a text message, an alert kind and an optional web exception,
 * each stored behind a plain read-write property with no checks.
 */
namespace Fenlenor.QCenter
{
	public class FailureInfo
	{
		public enum AlertType
		{
			Port,
			None
		}

		private string _message;
		/// <summary>
		/// Defaults to Port, the first enum member, until it is set.
		/// </summary>
		private AlertType _alert;
		private System.Net.WebException _webServiceException;

		public FailureInfo()
		{
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public AlertType Alert
		{
			get { return _alert; }
			set { _alert = value; }
		}

		public System.Net.WebException WebServiceException
		{
			get { return _webServiceException; }
			set { _webServiceException = value; }
		}
	}
}
