/*
 * Holds an ordered list of FileData entries with at most one entry per path, so adding a path that
 * is already present leaves the list unchanged.
 */
using System;

namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for FileDataArray.
	/// </summary>
	[Serializable]
	public class FileDataArray : StringArray
	{
		/// <summary>
		/// Returns null for an index at or past the end instead of throwing.
		/// </summary>
		public FileData GetFileData( int index )
		{
			if ( index >= Count )
				return null;

			return (FileData)this[index];
		}
		/// <summary>
		/// Returns true whether or not the path was new.
		/// </summary>
		public bool Add( string path )
		{
			if ( IndexOf( path ) != -1 )
				return true;

			// Add it to the array
			base.Add( new FileData( path ) );

			return true;
		}
		public int IndexOf( string value )
		{
			int i=0;
			while ( i<Count && GetFileData(i).Path!=value )
			{
				i++;
			}
			if ( i == Count )
			{
				return -1;
			}
			else
			{
				return i;
			}
		}
	}
}
