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

		public int CompareTo(object obj)
		{
			string vOld = this.m_sVersion;
			string vNew = ((VersionData) obj).m_sVersion;

			QCenter.Logger.Log(this, "Comparing \"" + vOld + "\" to \"" + vNew + "\"");
			float v1, v2;
			int i;

			try
			{
				i = vNew.LastIndexOf("-x64");
				if ( i  != -1 )
					v2 = float.Parse( vNew.Remove( vNew.LastIndexOf("-x64"), "-x64".Length ), CultureInfo.InvariantCulture );
				else
					v2 = float.Parse( vNew, CultureInfo.InvariantCulture );

			}
			catch(Exception e)
			{
				QCenter.Logger.Log(this, "Failed to parse \""+vNew+"\"");
				QCenter.Logger.Log(this, e.Message);


				i = vNew.LastIndexOf("-x64");
				if ( i  != -1 )
				{
					QCenter.Logger.Log(this, "v2.LastIndexOf(\"-x64\") : " + vNew.LastIndexOf("-x64"));
					QCenter.Logger.Log(this, "v2.Remove(v2.LastIndexOf(\"-x64\"), \"-x64\".Length) : " + vNew.Remove( vNew.LastIndexOf("-x64"), "-x64".Length ));
				}

				throw e;
			}

			try
			{
				i = vOld.LastIndexOf("-x64");
				if ( i  != -1 )
					v1 = float.Parse( vOld.Remove( vOld.LastIndexOf("-x64"), "-x64".Length ), CultureInfo.InvariantCulture );
				else
					v1 = float.Parse( vOld, CultureInfo.InvariantCulture );
			}
			catch(Exception e)
			{
				QCenter.Logger.Log(this, "Failed to parse \""+vOld+"\"");
				QCenter.Logger.Log(this, e.Message);

				i = vOld.LastIndexOf("-x64");
				if ( i  != -1 )
				{
					QCenter.Logger.Log(this, "v1.LastIndexOf(\"-x64\") : " + vOld.LastIndexOf("-x64"));
					QCenter.Logger.Log(this, "v1.Remove(v1.LastIndexOf(\"-x64\"), \"-x64\".Length) : " + vOld.Remove( vOld.LastIndexOf("-x64"), "-x64".Length ));
				}

				
				throw e;
			}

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
				return vOld.CompareTo(vNew);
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
