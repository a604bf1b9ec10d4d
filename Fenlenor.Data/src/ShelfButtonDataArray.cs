/*
 * Keeps shelf buttons in insertion order and allows only one button per label, with labels
 * compared case-insensitively by upper-casing both sides, so "Run" and "RUN" count as the same
 * button.
 */
using System;
using System.Collections;
using System.Runtime;


namespace Fenlenor.Data
{
	/// <summary>
	/// Summary description for ShelfButtonDataArray.
	/// </summary>
	[Serializable]
	public class ShelfButtonDataArray : ArrayList
	{
		public ShelfButtonDataArray()
		{
		}
		/// <summary>
		/// Uses "as", so an item that is not a ShelfButtonData reads as null.
		/// </summary>
		public new ShelfButtonData this[int index]
		{
			get { return base[index] as ShelfButtonData; }
			set { base[index] = value; }
		}
		public ShelfButtonData this[string label]
		{
			get
			{	
				return Find( label );
			}
			set
			{
				this.Find( label );
			}
		}

		/// <summary>
		/// Linear search that returns the first button whose label matches in upper case, or null.
		/// </summary>
		public ShelfButtonData Find( string label )
		{
			int i = 0;
			while ( i < this.Count && ( this[i].Label.ToUpper() != label.ToUpper() ) )
			{
				i++;
			}

			if ( i < Count )
				return this[i];
			
			return null;
		}

		/// <summary>
		/// Skips a button whose label is already present; to replace one, remove the old button
		/// first.
		/// </summary>
		public void Add( ShelfButtonData shelfbutton)
		{   

			if ( Find( shelfbutton.Label ) == null )
				base.Add( shelfbutton );
		}
	}
}
