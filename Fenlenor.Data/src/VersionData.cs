/*
 * Holds the script files and plug-in files registered for one Maya version string, each kind in
 * its own FileDataArray keyed by full path. Callers add and remove entries by path, can call
 * ValidatePaths to drop paths that no longer exist, and must call ReadContents before
 * GetFileByteArray returns bytes for a file added by path. CompareTo orders instances numerically
 * so that sorting a list of them runs from the lowest version number to the highest.
 */
using System;
using System.Globalization;


using QCenter = Fenlenor.QCenter;

namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for VersionData.
	/// </summary>
	[Serializable]
	public class VersionData : System.IComparable
	{
		/// <summary>
		/// Both lists are created in the constructor and never replaced.
		/// </summary>
		private FileDataArray m_aScriptFiles;
		private FileDataArray m_aPluginFiles;

		private string m_sVersion;

		public VersionData( string version )
		{   
			m_sVersion = version;

			m_aScriptFiles = new FileDataArray();
			m_aPluginFiles = new FileDataArray();
		}
	
		public override string ToString()
		{
			return m_sVersion;
		}

		public enum FileTypes { Script, Plugin };

		/// <summary>
		/// Returns true even when the path was already listed, because FileDataArray.Add does.
		/// </summary>
		public bool AddFile( string path, FileTypes type )
		{
			switch ( type )
			{
				case FileTypes.Script:
					return m_aScriptFiles.Add( path );

				case FileTypes.Plugin:
					return m_aPluginFiles.Add( path );
					
				default:
				   return false;
			}
		}

		/// <summary>
		/// Matches on FileData.ToString, which is the full path, and removes only the first match;
		/// an unknown path does nothing.
		/// </summary>
		public void RemoveFile(string filename, FileTypes type)
		{
			int i=0;
			switch ( type )
			{
				case FileTypes.Script:
					while ( i<m_aScriptFiles.Count && m_aScriptFiles[i].ToString() != filename )
						i++;
					if ( i < m_aScriptFiles.Count )
						m_aScriptFiles.RemoveAt(i);
				
					break;

				case FileTypes.Plugin:
					
					while ( i<m_aPluginFiles.Count && m_aPluginFiles[i].ToString() != filename )
						i++;

					if ( i < m_aPluginFiles.Count )
						m_aPluginFiles.RemoveAt(i);

					break;					
			}
		}

		/// <summary>
		/// Returns the stored full path, or null when the index is at or past the end of that list.
		/// </summary>
		public string GetFileName(int index, FileTypes type)
		{
			switch ( type )
			{
				case FileTypes.Script:
					if ( index < m_aScriptFiles.Count )
						return m_aScriptFiles.GetFileData(index).ToString();
					else
						return null;

					
				case FileTypes.Plugin:
					if ( index < m_aPluginFiles.Count )
						return m_aPluginFiles.GetFileData(index).ToString();
					else
						return null;
					
				default:
					return null;
			}
		}


		#region IComparable Members

		/// <summary>
		/// Parses both version strings as invariant-culture floats after cutting out the last
		/// "-x64"; if either string does not parse, the exception is logged and rethrown, so Sort
		/// fails on such an entry.
		/// </summary>
		public int CompareTo(object obj)
		{
			string thisVersion = this.m_sVersion;
			string otherVersion = ((VersionData) obj).m_sVersion;

			QCenter.Logger.Log(this, "Comparing \"" + thisVersion + "\" to \"" + otherVersion + "\"");
			float v1, v2;
			int i;

			try
			{
				// The other version is parsed first, so when both are bad only its failure is
				// logged.
				i = otherVersion.LastIndexOf("-x64");
				if ( i  != -1 )
					v2 = float.Parse( otherVersion.Remove( otherVersion.LastIndexOf("-x64"), "-x64".Length ), CultureInfo.InvariantCulture );
				else
					v2 = float.Parse( otherVersion, CultureInfo.InvariantCulture );

			}
			catch(Exception e)
			{
				QCenter.Logger.Log(this, "Failed to parse \""+otherVersion+"\"");
				QCenter.Logger.Log(this, e.Message);


				i = otherVersion.LastIndexOf("-x64");
				if ( i  != -1 )
				{
					QCenter.Logger.Log(this, "v2.LastIndexOf(\"-x64\") : " + otherVersion.LastIndexOf("-x64"));
					QCenter.Logger.Log(this, "v2.Remove(v2.LastIndexOf(\"-x64\"), \"-x64\".Length) : " + otherVersion.Remove( otherVersion.LastIndexOf("-x64"), "-x64".Length ));
				}

				throw e;
			}

			try
			{
				i = thisVersion.LastIndexOf("-x64");
				if ( i  != -1 )
					v1 = float.Parse( thisVersion.Remove( thisVersion.LastIndexOf("-x64"), "-x64".Length ), CultureInfo.InvariantCulture );
				else
					v1 = float.Parse( thisVersion, CultureInfo.InvariantCulture );
			}
			catch(Exception e)
			{
				QCenter.Logger.Log(this, "Failed to parse \""+thisVersion+"\"");
				QCenter.Logger.Log(this, e.Message);

				i = thisVersion.LastIndexOf("-x64");
				if ( i  != -1 )
				{
					QCenter.Logger.Log(this, "v1.LastIndexOf(\"-x64\") : " + thisVersion.LastIndexOf("-x64"));
					QCenter.Logger.Log(this, "v1.Remove(v1.LastIndexOf(\"-x64\"), \"-x64\".Length) : " + thisVersion.Remove( thisVersion.LastIndexOf("-x64"), "-x64".Length ));
				}

				
				throw e;
			}

			// Example: "8.5" against "2011" gives 8.5 < 2011 and returns -1, so numeric order wins
			// over text order, where "8.5" would sort after "2011".
			if ( v1 < v2 )
			{
				return -1;
			}
			else if ( v1 > v2 )
			{
				return 1;
			}
			else
			{
				// Equal numbers fall back to a string comparison, so "2011" and "2011-x64" stay
				// distinct, and the shorter "2011" sorts before "2011-x64".
				return thisVersion.CompareTo(otherVersion);
			}
		}

		#endregion

		public int NumberOfFiles(FileTypes type)
		{
			switch ( type )
			{
				case FileTypes.Script:
					return m_aScriptFiles.Count;

				case FileTypes.Plugin:
					return m_aPluginFiles.Count;

				default:
					return 0;
			}
		}

		/// <summary>
		/// Returns null for an index past the end; otherwise returns the FileData contents, which
		/// stay null until ReadContents succeeds unless the entry was deserialized from a data
		/// file.
		/// </summary>
		public byte[] GetFileByteArray(FileTypes type, int index)
		{
			FileData data = null;
			switch ( type )
			{
				case FileTypes.Script:
					data = m_aScriptFiles.GetFileData( index );
					break;

				case FileTypes.Plugin:
					data = m_aPluginFiles.GetFileData( index );
					break;

				default:
					break;
			}

			if ( data != null )
				return data.Contents;
			else
				return null;
		}

		/// <summary>
		/// Tries every file rather than stopping at the first failure, and joins one "Cannot open"
		/// line per failed file, separated by "\r"; returns false if any failed.
		/// </summary>
		public bool ReadContents( out string errors )
		{
			errors = "";
			
			FileData data;
			for ( int i=0 ; i<m_aScriptFiles.Count ; i++)
			{
				data = m_aScriptFiles.GetFileData(i);
				if ( !data.ReadContents() )
				{
					errors += "Cannot open " + data.Path + "\r";
				}
			}

			for ( int i=0 ; i<m_aPluginFiles.Count ; i++)
			{
				data = m_aPluginFiles.GetFileData(i);
				if ( !data.ReadContents() )
				{
					errors += "Cannot open " + data.Path + "\r";
				}
			}

			if ( errors != "" )
				return false;

			return true;
		}
		
		public bool ValidatePaths( out string errors )
		{
			errors = "";
			
			FileData data;
			// A missing file is removed from the list, and i is stepped back. Example: for [a
			// (missing), b], a is removed at i = 0, i becomes -1, and the loop's increment brings
			// it back to 0, so b is still checked.
			for ( int i=0 ; i<m_aScriptFiles.Count ; i++)
			{
				data = m_aScriptFiles.GetFileData(i);
				if ( !data.ValidatePath() )
				{
					errors += "Cannot open " + data.Path + "\r";

					// Remove it if it cannot validate
					this.m_aScriptFiles.RemoveAt(i);

					// Decrement by one so we read the same index again
					i--;

				}
			}

			for ( int i=0 ; i<m_aPluginFiles.Count ; i++)
			{
				data = m_aPluginFiles.GetFileData(i);
				if ( !data.ValidatePath() )
				{
					errors += "Cannot open " + data.Path + "\r";

					// Remove it if it cannot validate
					this.m_aPluginFiles.RemoveAt(i);

					// Decrement by one so we read the same index again
					i--;
				}
			}

			if ( errors != "" )
				return false;

			return true;
		}
	}
}
