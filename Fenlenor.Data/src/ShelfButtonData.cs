/*
 * Holds the label, command, double-click command and icon of one shelf button, all null until set.
 * ShelfButtonDataArray uses the label as the button's identity and matches it without regard to
 * case.
 */
using System;
using System.Runtime;

namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for ShelfButtonData.
	/// </summary>
	[Serializable]
	public class ShelfButtonData
	{
		private string m_sLabel = null;
		private string m_sCommand = null;
		private string m_sDblCommand = null;
		private string m_sIcon = null;

		public ShelfButtonData()
		{
		}
		public ShelfButtonData( string label, string command )
		{
			m_sLabel = label;
			m_sCommand = command;
		}
		public string Label
		{
			get { return m_sLabel; }
			set { m_sLabel = value; }
		}
		public string Command
		{
			get { return m_sCommand; }
			set { m_sCommand = value; }
		}
		public string DoubleCommand
		{
			get { return m_sDblCommand; }
			set { m_sDblCommand = value; }
		}
		public string Icon
		{
			get { return m_sIcon; }
			set { m_sIcon = value; }
		}
		/// <summary>
		/// Returns the label so that lists and text output show the button by its label.
		/// </summary>
		public override string ToString()
		{
			return Label;
		}
	}
}
