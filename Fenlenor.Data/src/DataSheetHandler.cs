using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using QCenter = Fenlenor.QCenter;

namespace Fenlenor.Data
{
	/// <summary>
	/// Handles all the data for Fenlenor
	/// </summary>
	public class DataSheetHandler
	{   
		private DataSheet m_dataSheet;

		#region [DESCRIPTION INFO]

		/// <summary>
		/// Gets the name of the addin
		/// </summary>
		/// <returns>string</returns>
		public string GetAddinName()
		{
			return m_dataSheet.Name;
		}
		
		/// <summary>
		/// Gets the version of the addin
		/// </summary>
		/// <returns>string</returns>
		public string GetAddinVersion()
		{
			return m_dataSheet.Version;
		}

		/// <summary>
		/// Get the brief description
		/// </summary>
		/// <returns></returns>
		public string GetBriefDescription()
		{
			return m_dataSheet.BriefDescription;
		}
		#endregion

		#region [PROJECT MANAGEMENT]

		public enum SerializeMethodEnum
		{
			Local,
			Production
		}

		public void CreateDataSheet()
		{
			m_dataSheet = new DataSheet();
		}
		
		public bool SetGeneralInfo(string scriptName, string scriptVersion, string authorName, string briefDescription)
		{
			if ( m_dataSheet == null )
				return false;

			m_dataSheet.Name = scriptName;
			m_dataSheet.Version = scriptVersion;
			m_dataSheet.AuthorName = authorName;
			m_dataSheet.BriefDescription = briefDescription;

			return true;
		}

		/// <summary>
		/// Clears the versions
		/// </summary>
		/// <returns></returns>
		public bool ClearVersions()
		{   
			if (m_dataSheet == null)
				return false;

			m_dataSheet.MayaVersions.Clear();

			return true;
		}

		public bool AddVersion(string version)
		{   
			if (m_dataSheet == null)
				return false;

			if (m_dataSheet.MayaVersions.IndexOf(version) == -1)
			{
				m_dataSheet.MayaVersions.Add(new VersionData(version));
			}

			m_dataSheet.MayaVersions.Sort();

			return true;
		}

		/// <summary>
		/// Remove a version for the list.
		/// </summary>
		/// <param name="version"></param>
		/// <returns>Returns false if the version was not found</returns>
		public bool RemoveVersion(string version)
		{
			return m_dataSheet.MayaVersions.Remove(version);
		}
		public int NumberOfVersions
		{
			get { return m_dataSheet.MayaVersions.Count; }
		}
		
		/// <summary>
		/// Read the list of versions
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public string GetVersionString(int i)
		{
			return m_dataSheet.MayaVersions[i].ToString();
		}

		/// <summary>
		/// Generate a string that would have the version formatted.
		/// </summary>
		/// <returns></returns>
		public string GetAllVersionsString()
		{   
			if (m_dataSheet == null)
			{
				return null;
			}

			// Generates the string
			string text = "";
			int i;
			for (i = 0; i < m_dataSheet.MayaVersions.Count - 1; i++)
			{
				text += "Maya " + m_dataSheet.MayaVersions[i] + ", ";
			}

			// Adds the last one
			if (m_dataSheet.MayaVersions.Count != 0)
			{
				text += "Maya " + m_dataSheet.MayaVersions[i];
			}
			else
			{
				text += "No Maya version";
			}

			return text;
		}

		/// <summary>
		/// Add a script file filename to the list of script files.
		/// </summary>
		/// <param name="version"></param>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool AddScriptFile(string version, string path)
		{
			m_dataSheet.MayaVersions[version].AddFile(path, VersionData.FileTypes.Script);
			return true;
		}

		/// <summary>
		/// Gets the name of a file in the script file list
		/// </summary>
		/// <returns></returns>
		public string GetScriptFileName(Data.VersionData mayaVersion, int index)
		{
			return mayaVersion.GetFileName(index, VersionData.FileTypes.Script);
		}
		public int GetNumberOfType(string version, VersionData.FileTypes type)
		{
			VersionData mayaVersion = m_dataSheet.MayaVersions[version];
			return mayaVersion.NumberOfFiles(type);
		}
		public string GetFileName(string version, VersionData.FileTypes type, int index)
		{
			VersionData mayaVersion = m_dataSheet.MayaVersions[version];
			return mayaVersion.GetFileName(index, type);
		}
		/// <summary>
		/// Removes a script filename from the list of scripts
		/// </summary>
		/// <param name="version"></param>
		/// <param name="filename"></param>
		public void RemoveScriptFile(string version, string filename)
		{
			VersionData mayaVersion = m_dataSheet.MayaVersions[version];
			mayaVersion.RemoveFile( filename, VersionData.FileTypes.Script);
		}
		/// <summary>
		/// Adds a filename
		/// </summary>
		/// <param name="version"></param>
		/// <param name="path"></param>
		/// <returns></returns>
		public bool AddPluginFile(string version, string path)
		{
			m_dataSheet.MayaVersions[version].AddFile(path, VersionData.FileTypes.Plugin);
			return true;
		}
		public string GetPluginFileName(string version, int index)
		{
			VersionData mayaVersion = m_dataSheet.MayaVersions[version];
			return mayaVersion.GetFileName(index, VersionData.FileTypes.Plugin);
		}
		public void RemovePluginFile(string version, string filename)
		{
			VersionData mayaVersion = m_dataSheet.MayaVersions[version];
			mayaVersion.RemoveFile(filename, VersionData.FileTypes.Plugin);
		}
		public bool AddIconFile(string path)
		{
			m_dataSheet.AddIconFile( path );
			return true;
		}
		public string GetIconFullPath(int index) {return m_dataSheet.GetIconFullPath(index);}
		public string GetIconFilename(int index) {return m_dataSheet.GetIconFilename(index);}
		/// <summary>
		/// Gets all the icon filenames
		/// </summary>
		/// <returns></returns>
		public string[] GetIconFilenames()
		{
			string[] result = new string[m_dataSheet.NumberOfIcons];

			for ( int i=0; i<m_dataSheet.NumberOfIcons; i++ )
			{
				result[i] = m_dataSheet.GetIconFilename(i);
			}

			return result;
		}

		/// <summary>
		/// Gets all the icon full paths.
		/// </summary>
		/// <returns></returns>
		public string[] GetIconFullPaths()
		{
			string[] result = new string[m_dataSheet.NumberOfIcons];

			for ( int i=0; i<m_dataSheet.NumberOfIcons; i++ )
			{
				result[i] = m_dataSheet.GetIconFullPath(i);
			}

			return result;
		}

		public void RemoveIconFile(string filename) {m_dataSheet.RemoveIconFile(filename);}
		/// <summary>
		/// Sets the userSetup.mel initialization lines data
		/// </summary>
		/// <param name="lines"></param>
		public void SetUserSetupLines(string lines) { m_dataSheet.UserSetupLines = lines;}
		public string GetUserSetupLines() {return m_dataSheet.UserSetupLines;}
		/// <summary>
		/// Generates a summary description of the script
		/// </summary>
		/// <returns></returns>
		public string GenerateSummary()
		{	
			string text = "";

			// General Info
			text = text + m_dataSheet.Name + " " + m_dataSheet.Version + "\r\n\r\n";
			text += "Maya compatibility: " + GetAllVersionsString();
			text += "\r\nStartup Script: ";
			if ( IncludesStartupScript() )
			{
				text += "Yes";
			}
			else
			{
				text += "None";
			}
			text += "\r\n";
			text += "Home Page URL: ";
			if ( GetHomePageURL() != "" )
			{
				text += this.GetHomePageURL();
			}
			else
			{
				text += "None";
			}
			text += "\r\nReadme File: ";
			if ( this.GetReadMeFilename() != null && this.GetReadMeFilename() != "" )
			{
				text += this.GetReadMeFilename();
			}
			else
			{
				text += "None";
			}
			text += "\r\n";
			text += "Addin-Manager: ";	
			if ( IncludesAddinManager() )
			{
				text += "Included";
			}
			else
			{
				text += "Not Included";
			}
			text += "\r\n";
			text += "Online Update: ";	
			if ( SupportOnlineUpdate )
			{
				text += "Supported";
			}
			else
			{
				text += "Not Supported";
			}
			

			// Common (icons,shelves)
			text += "\r\n\r\n";
			text += "Icon Files: ";
			if ( m_dataSheet.NumberOfIcons > 0 )
			{
				for ( int i=0; i<m_dataSheet.NumberOfIcons; i++ )
				{
					text += "\r\n" + m_dataSheet.GetIconFullPath(i);
				}
			}
			else
			{
				text += "None";
			}

			text += "\r\n\r\n";
			text += "Shelf Buttons: " + m_dataSheet.NumberOfShelfButtons + "\r\n";
			for ( int i=0 ; i<m_dataSheet.NumberOfShelfButtons ; i++ )
			{
				text += "Button \"" + m_dataSheet.GetShelfLabel(i) + "\" executes \"" + m_dataSheet.GetShelfCommand(i) + "\"\r\n";
			}

			// Version specific (scripts, plug-ins)
			text += "\r\n";
			foreach ( VersionData version in m_dataSheet.MayaVersions )
			{
				text = text + "Maya " + version + " resources\r\n\r\n";

				text += "Script Files: ";
				if ( version.NumberOfFiles(VersionData.FileTypes.Script) > 0 )
				{
					text += version.NumberOfFiles(VersionData.FileTypes.Script);
					for ( int i=0; i<version.NumberOfFiles(VersionData.FileTypes.Script); i++ )
					{
						text += "\r\n" + this.GetScriptFileName(version, i);
					}
				}
				else
				{
					text += "None";
				}

				text += "\r\n\r\nPlug-in Files: ";
				if ( version.NumberOfFiles(VersionData.FileTypes.Plugin) > 0 )
				{
					text += version.NumberOfFiles(VersionData.FileTypes.Plugin);
					for ( int i=0; i<version.NumberOfFiles(VersionData.FileTypes.Plugin); i++ )
					{
						text += "\r\n" + this.GetFileName(version.ToString(), VersionData.FileTypes.Plugin, i);
					}
				}
				else
				{
					text += "None";
				}

				text += "\r\n\r\n";
			}
			

			return text;
		}

		/// <summary>
		/// Serializes the data to a file
		/// </summary>
		/// <param name="filename"></param>
		public void SerializeProject(string filename)
		{
			try
			{
				QCenter.Logger.Log(this, "Serializing Project");
				using ( Stream fs = File.Open(filename, System.IO.FileMode.Create) )
				{
					BinaryFormatter binary = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File));
					binary.Serialize(fs, m_dataSheet);
					fs.Close();
				}
			}
			catch(Exception e)
			{
				QCenter.Logger.Log(this, "Exception: Unable to serialize project" + e.Message + "\n" + e.StackTrace);
				throw e;
			}

		}
		public void SerializeData(string filename)
		{
			try
			{
				QCenter.Logger.Log(this, "Serializing Data");
				using ( Stream fs = File.Open(filename, System.IO.FileMode.Create) )
				{
					BinaryFormatter binary = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.CrossMachine));
					binary.Serialize(fs, m_dataSheet);
					fs.Close();
				}
			}
			catch(Exception e)
			{
				QCenter.Logger.Log(this, "Exception: Unable to serialize project" + e.Message + "\n" + e.StackTrace);
				QCenter.Reporter.Report(e, "Fenlenor");
				throw e;
			}

		}

		/// <summary>
		/// Loads the data from a file
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool LoadProject(string filename)
		{
			try
			{
				using ( FileStream fs = File.OpenRead(filename) )
				{
					BinaryFormatter binary = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File));
					binary.Binder = new DataSheetBinder();
					m_dataSheet = binary.Deserialize(fs) as DataSheet;
					fs.Close();
				}
			}
			catch ( Exception e)
			{
				QCenter.Logger.Log( this , "Exception: Unable to load project: " + filename);
				QCenter.Logger.Log( this , "Exception: Unable to load project: " + e.Message );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Deserializes a file
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static DataSheetHandler FromData(string filename)
		{
			DataSheetHandler dataHandler = new DataSheetHandler();

			try
			{
				QCenter.Logger.Log(dataHandler, "Derializing Data");	
				using ( FileStream fs = File.OpenRead(filename) )
				{
					BinaryFormatter binary = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.CrossMachine));
					binary.Binder = new DataSheetBinder();
					dataHandler.m_dataSheet = binary.Deserialize(fs) as DataSheet;
					fs.Close();
				}
				
				return dataHandler;
			}
			catch (Exception e)
			{
				QCenter.Logger.Log(dataHandler, "Exception: Unable to deserialize data" + e.Message + "\n" + e.StackTrace );
				return null;
			}
		}

		/// <summary>
		/// Given a file, returns the name of the project without actually loading it.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public string GetProjectName( string filename)
		{
			string name = null;
			FileStream fs = File.OpenRead(filename);
			try
			{
				QCenter.Logger.Log(this, "Deserializing Project");
				BinaryFormatter binary = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File));
				binary.Binder = new DataSheetBinder();
				DataSheet dataSheet = binary.Deserialize(fs) as DataSheet;
				fs.Close();
				name = dataSheet.Name;
			}
			catch
			{
				name = null;
			}
			finally
			{
				fs.Close();
			}
			return name;
		}

		/// <summary>
		/// Lets a project or data file make only the data's own types and the Guid that it holds;
		/// any other type in the file stops the read.
		/// </summary>
		private class DataSheetBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = typeof(DataSheet).Assembly.GetType(typeName);
				if ( type == null && typeName == typeof(Guid).FullName )
					type = typeof(Guid);
				if ( type == null )
					throw new SerializationException("Unexpected type in the file: " + typeName);
				return type;
			}
		}

		public void AddReadMeFile(string path)
		{
			if ( path == null )
			{
				m_dataSheet.ReadMeFile = null;
				return;
			}

			m_dataSheet.ReadMeFile = new FileData(path);
		}
		public void RemoveReadMeFile()
		{
			m_dataSheet.ReadMeFile = null;
		}
		public string GetReadMeFilename()
		{
			FileData readme = m_dataSheet.ReadMeFile;
			if ( readme != null ) return readme.ToString();
			return null;
		}

		public void SetHomePageURL(string URL)
		{
			m_dataSheet.HomePageURL = URL;
		}

		public string GetHomePageURL()
		{
			return m_dataSheet.HomePageURL;
		}

		/// <summary>
		/// Get the name of the author
		/// </summary>
		/// <returns></returns>
		public string GetAuthorName()
		{
			return m_dataSheet.AuthorName;
		}
		#endregion

		#region [GENERATION]
		
		/// <summary>
		/// Checks to see if the generated file has any shelf button associated with it.
		/// </summary>
		/// <returns></returns>
		public bool IncludesShelfButtons()
		{
			return m_dataSheet.NumberOfShelfButtons > 0;
		}

		/// <summary>
		/// Check if the generation will include scripts or not
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		public bool IncludesScripts(string version)
		{
			return m_dataSheet.MayaVersions[version].NumberOfFiles(VersionData.FileTypes.Script) > 0;
		}

		/// <summary>
		/// Check if the generation will include plugins or not
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		public bool IncludesPlugins(string version)
		{
			return m_dataSheet.MayaVersions[version].NumberOfFiles(VersionData.FileTypes.Plugin) > 0;
		}

		/// <summary>
		/// Check if the generation will include icons or not
		/// </summary>
		/// <returns></returns>
		public bool IncludesIcons()
		{
			return m_dataSheet.NumberOfIcons > 0;
		}

		public bool IncludesStartupScript()
		{
			return (m_dataSheet.UserSetupLines != "" && m_dataSheet.UserSetupLines != null);
		}
		
		public byte[] GetFileBytes(string version, VersionData.FileTypes type, int index)
		{
			return m_dataSheet.MayaVersions[version].GetFileByteArray( type, index );
		}
		public byte[] GetIconFileBytes(int index)
		{
			return m_dataSheet.GetIconByteArray(index);
		}
		public byte[] GetReadMeFileBytes()
		{
			return m_dataSheet.ReadMeFile.Contents;
		}

		/// <summary>
		/// Check if the generation includes a homepage or not
		/// </summary>
		/// <returns></returns>
		public bool IncludesHomepage()
		{
			if ( m_dataSheet.HomePageURL != null && m_dataSheet.HomePageURL != "" )
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Check if the generation will include a readme or not
		/// </summary>
		/// <returns></returns>
		public bool IncludesReadme()
		{
			if ( m_dataSheet.ReadMeFile != null )
			{
				return true;
			}
			return false;
		}
		#endregion

		#region [SHELF BUTTONS]
		public ShelfButtonData GetShelfButton( int index )
		{
			if ( index < m_dataSheet.ShelfButtons.Count )
			{
				return m_dataSheet.ShelfButtons[index];
			}

			return null;
		}

		public ShelfButtonData GetShelfButton( string label )
		{
			return m_dataSheet.ShelfButtons[label];
		}

		public ShelfButtonDataArray GetShelfButtons()
		{
			return m_dataSheet.ShelfButtons;
		}

		public void AddShelfButton(ShelfButtonData sb)
		{
			// Check if a shelf button with the same name already exists
			ShelfButtonData data = m_dataSheet.ShelfButtons.Find(sb.Label);
			if ( data != null )
			{
				// If this is the case, replace the two
				m_dataSheet.ShelfButtons.Remove(data);
			}

			m_dataSheet.ShelfButtons.Add( sb );
		}

		public void RemoveShelfButton(string label)
		{
			ShelfButtonData data = m_dataSheet.ShelfButtons.Find( label );
			if ( data != null )
			{
				m_dataSheet.ShelfButtons.Remove( data );
			}
		}

		
		public void RemoveShelfButton( ShelfButtonData shelfButton )
		{
			ShelfButtonData data = m_dataSheet.ShelfButtons.Find( shelfButton.Label );
			if ( data != null )
			{
				m_dataSheet.ShelfButtons.Remove( data );
			}
		}
		#endregion

		#region [HELPER FUNCTIONS]
		/// <summary>
		/// Goes through all the specified files and reads their contents.
		/// </summary>
		/// <param name="errors"></param>
		/// <returns></returns>
		public bool ReadContents(out string errors)
		{   

			return m_dataSheet.ReadContents(out errors);
		}

		/// <summary>
		/// Validates all the specified paths.
		/// </summary>
		/// <param name="errors"></param>
		/// <returns></returns>
		public bool ValidatePaths(out string errors)
		{   

			return m_dataSheet.ValidatePaths(out errors);
		}

		/// <summary>
		/// Validates the fact that sufficient information is in the datasheet to generate it.
		/// </summary>
		public bool ValidateGeneration()
		{
			bool result = true;

			if ( m_dataSheet.MayaVersions != null && m_dataSheet.MayaVersions.Count > 0 )
			{
				foreach ( VersionData versionData in m_dataSheet.MayaVersions )
				{
					if ( versionData.NumberOfFiles(VersionData.FileTypes.Script) == 0 && versionData.NumberOfFiles(VersionData.FileTypes.Plugin) == 0 )
					{
						result = false;
					}
				}
			}
			else
			{
				result = false;
			}

			return result;
		}
		
		public bool SupportOnlineUpdate
		{
			get
			{ 
				return ( m_dataSheet.DataURL != null );
			}
		}
		public void SetDataURL(string url)
		{
			m_dataSheet.DataURL = url;
		}

		public string GetDataURL()
		{
			return m_dataSheet.DataURL;
		}

		public void SetIncludeAddinManager(bool include)
		{
			m_dataSheet.IncludesAddinManager = include;
		}

		public bool IncludesAddinManager()
		{
			return m_dataSheet.IncludesAddinManager;
		}

		/// <summary>
		/// Check to see if this version id supported.
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		public bool IsVersionSupported(string version)
		{
			if ( m_dataSheet.MayaVersions[version] != null )
			{
				return true;
			}

			return false;
		}
		public string GetUniqueID()
		{
			return m_dataSheet.UniqueID.ToString();
		}
		public string SetNewUniqueID()
		{
			Guid guid = Guid.NewGuid();
			m_dataSheet.UniqueID = guid;
			return guid.ToString();
		}
		#endregion

	}
}
