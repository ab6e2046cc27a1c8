// Stand-in for the host game's API, not the game's code: saving values to an XML file and loading them.
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Verse
{
    public static class Scribe
    {
        public static bool saving;
        public static XElement node;

        public static void Save(string path, Action expose)
        {
            saving = true;
            node = new XElement("savegame");
            expose();
            node.Save(path);
        }

        public static void Load(string path, Action expose)
        {
            saving = false;
            node = XElement.Load(path);
            expose();
        }
    }

    public static class Scribe_Values
    {
        public static void Look<T>(ref T value, string label, T defaultValue = default(T))
        {
            if (Scribe.saving)
            {
                Scribe.node.Add(new XElement(label, Convert.ToString(value, CultureInfo.InvariantCulture)));
                return;
            }
            // A label that the file lacks gives the default.
            XElement element = Scribe.node.Element(label);
            value = element == null ? defaultValue : (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
