/*
 * ArrayList whose entries are kept distinct by their ToString text, which lets the derived lists
 * look up FileData and VersionData items by path or version string. Comparisons are exact and
 * ordinal.
 */
using System;
using System.Collections;

namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for StringArray.
	/// </summary>
	[Serializable]
	public class StringArray : ArrayList
	{
		public bool Remove( string text )
		{
			int i=IndexOf( text );
			if ( i!=-1 )
			{
				base.Remove( this[i] );
				return true;
			}
			else
			{
				return false;
			}

		}
		
		/// <summary>
		/// Returns the first index whose text equals the argument, or -1 when none does, including
		/// on an empty list.
		/// </summary>
		public int IndexOf(string text)
		{
			int i=0;
			while ( i<Count && this[i].ToString()!=text )
			{
				i++;
			}
			if ( i<Count && this[i].ToString()==text )
			{
				return i;
			}
			else
			{
				return -1;
			}
		}
		/// <summary>
		/// Returns the new index, or -1 when the text is already present.
		/// </summary>
		public int Add(string text)
		{
			if ( IndexOf(text)==-1 )
			{
				return base.Add(text);
			}
			else
			{
				return -1;
			}
		}
	}
}
