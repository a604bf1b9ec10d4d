/*
 * Wraps a shelf file path and derives a display name from it: "shelf_Custom.mel" gives "Custom" by
 * dropping the extension and then as many leading characters as "shelf_" has.
 */
using System;

namespace Setup.Data
{
    [Serializable]
    public class ShelfData
    {
        const string SHELF_FILE_PREFIX = "shelf_";

        String m_fileName;
        String m_path;

        public ShelfData(String path)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(path);
            m_fileName = file.Name.Substring(0, file.Name.LastIndexOf("."));
            m_path = path;
        }

        public override string ToString()
        {
            return m_fileName.Substring(SHELF_FILE_PREFIX.Length);
        }

        public String Path
        {
            get { return m_path; }
        }
    }
}
