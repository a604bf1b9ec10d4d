using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for FileData.
	/// </summary>
	[Serializable]
	public class FileData : ISerializable
	{
		private string m_sPath;
		private string m_sFileName;
		private byte[] m_aContents;

		public FileData(string path )
		{   
			m_sPath = path;

			FileInfo file = new FileInfo(m_sPath);
			m_sFileName = file.Name;
		}

		public byte[] Contents
		{
			get { return m_aContents; }
		}
		public override string ToString()
		{
			return m_sPath;
		}

		public string Path
		{
			get { return m_sPath; }
		}

		public string FileName
		{
			get { return this.m_sFileName; }
		}

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{   

			// If we are simply serializing ( which should only be a local project
			if ( context.State == StreamingContextStates.File )
			{
				info.AddValue("file_path", this.m_sPath);
				info.AddValue("file_name", this.m_sFileName);
			}
			else
			{
				info.AddValue("contents", m_aContents );
				info.AddValue("file_name", m_sFileName);
			}
		}

		protected FileData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{   

			if ( context.State == StreamingContextStates.File )
			{
				this.m_sPath = (string) info.GetValue( "file_path", typeof(string) );
				// When deserializing a project, we don`t need to read the contents again.
				m_sFileName = (string) info.GetValue( "file_name", typeof(string) );

			}
			else
			{
				m_aContents = (byte[]) info.GetValue( "contents", typeof(byte[]) );
				// Never read by data, but is useless since the archive stays on the deserializer side.
				m_sPath = m_sFileName = (string) info.GetValue( "file_name", typeof(string) );
			}
		}
		
		/// <summary>
		/// Actually open the file and read the contents
		/// </summary>
		/// <returns></returns>
		public bool ReadContents()
		{   
			try
			{   

				using ( FileStream fileStream = File.OpenRead( this.m_sPath ) )
				{
					// Gets the contents inside an array of binary data.
					m_aContents = new byte[fileStream.Length];
					fileStream.Read( m_aContents, 0, (int) fileStream.Length );
					fileStream.Close();
				}
			}
			catch (Exception )
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Just checks if the file exists, but doesn't load it.
		/// </summary>
		/// <returns></returns>
		public bool ValidatePath()
		{
			return File.Exists(m_sPath);
		}
	}
}
