/*
 * Pairs a Maya version with the text a list shows for it; name "Tool" with version "8.5" displays
 * as "Tool For Maya 8.5".
 */
using System;

namespace Setup
{
    public class VersionListBoxItem
    {
        String _displayText, _version;

        public VersionListBoxItem(String name, String version)
        {
            _displayText = name + " For Maya " + version;
            _version = version;
        }

        public override String ToString()
        {
            return _displayText;
        }

        public String Version
        {
            get { return _version; }
        }
    }
}
