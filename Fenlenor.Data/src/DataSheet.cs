/*
 * Holds a package's descriptive fields (name, version, author, URLs, brief description, setup
 * lines, a flag and an identifier) together with its readme file, icon files, version entries and
 * shelf buttons. ReadContents and ValidatePaths both walk the readme, then each icon, then each
 * version entry. Each gathers failures into one carriage-return-separated string and returns false
 * when anything was reported. ValidatePaths also removes icons whose paths fail, so the
 * index-based icon getters afterwards see a shorter list.
 */
using System;
using System.Collections;
using Fenlenor.QCenter;

namespace Fenlenor.Data
    {
    /// <summary>
    /// Summary description for DataSheet.
    /// </summary>
[Serializable]
    public class DataSheet
        {
        /// <summary>
        /// Creates the three collections up front so that the Count-based members and the loops in
        /// ReadContents and ValidatePaths can use them without null checks; the readme, name,
        /// version and author start unset.
        /// </summary>
        public DataSheet()
            {
            m_aMayaVersions= new VersionDataArray();
            m_aIconFiles= new FileDataArray();
            m_ShelfButtonsArray= new ShelfButtonDataArray();
            // The sheet starts without a real identifier until UniqueID is set.
            m_UniqueID= Guid.Empty;

            m_sUserSetupLines=null;
            // The flag starts true, so a new sheet counts as including the add-in manager until it
            // is cleared.
            m_bIncludesAddinManager=true;
            m_sBriefDescription=null;
            m_sDataURL=null;
            extendedData=null;
            }

        // Methods
        public bool AddIconFile(string path)
            {
            return(m_aIconFiles.Add(path));
            }

        public string GetIconFilename(int index)
            {
            // Only an index at or past Count yields null; with 3 icons, index 3 returns null and
            // index 2 returns the third file's name.
            if(index>=m_aIconFiles.Count)
                return(null);
            else
                return(m_aIconFiles.GetFileData(index).FileName);
            }

        public string GetIconFullPath(int index)
            {
            if(index>=m_aIconFiles.Count)
                return(null);
            else
                return(m_aIconFiles.GetFileData(index).Path);
            }

        public void RemoveIconFile(string filename)
            {
            // Linear search comparing each element's ToString with the given name; only the first
            // match is removed, and an unmatched name leaves the list unchanged.
            int i=0;
            while(i<m_aIconFiles.Count && m_aIconFiles[i].ToString()!=filename)
                i++;
            
            if(i<m_aIconFiles.Count)
                m_aIconFiles.RemoveAt(i);
            }

        // Properties
        public System.Guid UniqueID
            {
            get {return(m_UniqueID);}
            set {m_UniqueID=value;}
            }

        public string BriefDescription
            {
            get {return(m_sBriefDescription);}
            set {m_sBriefDescription=value;}
            }
        
        public bool IncludesAddinManager
            {
            get {return(m_bIncludesAddinManager);}
            set {m_bIncludesAddinManager=value;}
            }

        public string DataURL
            {
            get {return(m_sDataURL);}
            set {m_sDataURL=value;}
            }        
        
        public ArrayList ExtendedData
            {
            // Read-only, and the constructor sets the field to null, so callers get null unless
            // the field is assigned.
            get {return(extendedData);}
            }

        public VersionDataArray MayaVersions
            {
            get {return(m_aMayaVersions);}
            }

        public string Name
            {
            get {return(m_sName);}
            set {m_sName=value;}
            }

        public string Version
            {
            get {return(m_sVersion);}
            set {m_sVersion=value;}
            }

        public string UserSetupLines
            {
            get {return(m_sUserSetupLines);}
            set {m_sUserSetupLines=value;}
            }        
        
        public int NumberOfIcons
            {
            get {return(m_aIconFiles.Count);}
            }

        public string HomePageURL
            {
            get {return(m_sHomePageURL);}
            set {m_sHomePageURL=value;}
            }

        public FileData ReadMeFile
            {
            get {return(m_ReadMeFile);}
            set {m_ReadMeFile=value;}
            }

        public string AuthorName
            {
            get {return(m_sAuthorName);}
            set {m_sAuthorName=value;}
            }

        public ShelfButtonDataArray ShelfButtons
            {
            get {return(m_ShelfButtonsArray);}
            set {m_ShelfButtonsArray=value;}
            }        
        
        public int NumberOfShelfButtons
            {
            get {return(m_ShelfButtonsArray.Count);}
            }

        public string GetShelfLabel(int i)
            {
            // Indexes the collection directly; unlike the icon getters, there is no Count check
            // here.
            return(m_ShelfButtonsArray[i].Label);
            }

        public string GetShelfCommand(int i)
            {
            return(m_ShelfButtonsArray[i].Command);
            }

        public byte[] GetIconByteArray(int index)
            {
            // A null entry from GetFileData gives null rather than a byte array.
            FileData fileData=m_aIconFiles.GetFileData(index);

            if(fileData!=null)
                return(fileData.Contents);
            else
                return(null);
            }

        /// <summary>
        /// Loads the readme, every icon and every version entry in that order, and reports failures
        /// in errors. If one icon at path P fails and nothing else does, errors becomes "Cannot
        /// open P\r\r".
        /// </summary>
        public bool ReadContents(out string errors)
            {
            errors="";

            // Documentation Files
            if(m_ReadMeFile!=null)
                if(m_ReadMeFile.ReadContents()==false)
                    errors=errors + "Cannot open " + m_ReadMeFile.Path + "\r";
            
            // Icons/Misc Graphics
            for(int i=0;i<m_aIconFiles.Count;i++)
                {
                FileData fd = m_aIconFiles.GetFileData(i);
                if(fd.ReadContents()==false)
                    errors=errors + "Cannot open " + fd.Path + "\r";
                }
            // The extra carriage return separates file errors from the version section and is
            // added only when file errors exist.
            if(errors!="")
                errors=errors+"\r";

            // Versions (inc. menus)
            string verErr;

            foreach(VersionData thisVer in m_aMayaVersions)
                if(thisVer.ReadContents(out verErr)==false)
                    {
                    // A header is added even when verErr is empty, so any version that returns
                    // false makes the whole result false.
                    errors=errors + "Errors found in Maya " + thisVer.ToString() + "\r";
                    errors=errors + verErr;
                    }

            // Success is decided only by whether any text was collected.
            if(errors!="")
                return(false);
            else
                return(true);
            }

        /// <summary>
        /// Same pass order and message format as ReadContents, but it checks paths instead of
        /// loading them, and it drops failing icons as it goes.
        /// </summary>
        public bool ValidatePaths(out string errors)
            {
            errors="";

            // Documentation Files
            if(m_ReadMeFile!=null)
                if(m_ReadMeFile.ValidatePath()==false)
                    errors=errors + "Cannot open " + m_ReadMeFile.Path + "\r";
            

            // Icons/Misc Graphics
            for(int i=0;i<m_aIconFiles.Count;i++)
                {
                FileData fd = m_aIconFiles.GetFileData(i);
                if(fd.ValidatePath()==false)
                    {
                    errors=errors + "Cannot open " + fd.Path + "\r";
                    // Removing shifts later icons down one slot, so the decrement makes the loop
                    // check the same index again. With icons A, B, C where B fails, C moves to
                    // index 1 and is checked next instead of being skipped.
                    m_aIconFiles.RemoveAt(i);
                    i--;
                    }
                }
            if(errors!="")
                errors=errors+"\r";

            // Versions (inc. menus)
            string verErr;

            // Unlike icons, failing version entries are reported but kept in the collection.
            foreach(VersionData thisVer in m_aMayaVersions)
                if(thisVer.ValidatePaths(out verErr)==false)
                    {
                    errors=errors + "Errors found in Maya " + thisVer.ToString() + "\r";
                    errors=errors + verErr;
                    }
            
            if(errors!="")
                return(false);
            else
                return(true);
            }

        #region Member Variables

        // Data members.
        private string m_sHomePageURL="";
        private string m_sName;
        private string m_sVersion;
        private string m_sAuthorName;
        private string m_sUserSetupLines;
        private FileDataArray m_aIconFiles;
        private VersionDataArray m_aMayaVersions;
        private FileData m_ReadMeFile;
        private ShelfButtonDataArray m_ShelfButtonsArray;
        private string m_sDataURL;

        private bool m_bIncludesAddinManager;

        // A list of extended data classes.
        private ArrayList extendedData;

        private string m_sBriefDescription;

        /// <summary>
        /// Remains Guid.Empty until UniqueID is assigned.
        /// </summary>
        private System.Guid m_UniqueID;

        #endregion Member Variables

    }
}
