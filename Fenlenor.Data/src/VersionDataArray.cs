/*
 * Lists the supported versions and finds a VersionData by its exact version string; "2011" and
 * "2011-x64" are separate keys.
 */
using System;

namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for VersionDataArray.
	/// </summary>
	[Serializable]
	public class VersionDataArray: StringArray
	{
		/// <summary>
		/// Linear search by exact, case-sensitive text; returns null when the version is not
		/// listed.
		/// </summary>
		public VersionData this[string version]
		{
			get
			{
				int i=0;
				while ( i<Count && this[i].ToString()!=version )
				{
					i++;
				}
				if ( i<Count && this[i].ToString()==version )
				{
					return (VersionData)this[i];
				}
				else
				{
					return null;
				}
			}
		}
	}
}
