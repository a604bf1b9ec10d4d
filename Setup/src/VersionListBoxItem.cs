using System;

namespace Setup
{
    /// <summary>
    /// The display text adds the Maya version to the name; Version keeps the bare version for
    /// lookups.
    /// </summary>
    public class VersionListBoxItem
    {
        String _name, _version;

        public VersionListBoxItem(String name, String version)
        {
            _name = name + " For Maya " + version;
            _version = version;
        }

        public override String ToString()
        {
            return _name;
        }

        public String Version
        {
            get { return _version; }
        }
    }
}
