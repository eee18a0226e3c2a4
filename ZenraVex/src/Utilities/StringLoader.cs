using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ZenraVex.Utilities
{
    /// <summary>
    /// Gives the texts of the user interface. They are read from the .resx file named by
    /// BasicSettings.language (e.g. "LangResource_en.resx"), which lies next to the program.
    /// A key that the table does not hold is returned unchanged.
    /// </summary>
    public class StringLoader
    {
        private const string DefaultLanguageFile = "LangResource_en.resx";

        private static readonly object m_lock = new object();
        private static StringLoader m_me;

        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();

        private StringLoader(string languageFile)
        {
            // The program's folder (the tables are not copied along when an assembly is shadow-copied).
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The English table fills every key that the chosen language lacks.
            ReadTable(Path.Combine(dir, DefaultLanguageFile));
            if (!string.IsNullOrEmpty(languageFile) && languageFile != DefaultLanguageFile)
                ReadTable(Path.Combine(dir, Path.GetFileName(languageFile)));
        }

        public static StringLoader getInstance()
        {
            lock (m_lock)
            {
                if (m_me == null)
                {
                    string language = DefaultLanguageFile;
                    try
                    {
                        language = BasicSettings.getInstance().language;
                    }
                    catch (Exception)
                    {
                    }
                    m_me = new StringLoader(language);
                }
                return m_me;
            }
        }

        /// <summary>
        /// Returns the text of key, or key itself when the table has no text for it.
        /// </summary>
        public string LoadString(string key)
        {
            string text;
            if (key != null && m_strings.TryGetValue(key, out text))
                return text;
            return key;
        }

        /// <summary>
        /// Returns the text of an enum member, looked up by the member's name.
        /// </summary>
        public string LoadEnumString(string enumMemberName)
        {
            return LoadString(enumMemberName);
        }

        /// <summary>
        /// Reads the data/value pairs of a .resx file; a missing or broken file adds nothing.
        /// </summary>
        private void ReadTable(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                foreach (XmlNode data in doc.SelectNodes("/root/data"))
                {
                    XmlAttribute name = data.Attributes["name"];
                    XmlNode value = data.SelectSingleNode("value");
                    if (name != null && value != null)
                        m_strings[name.Value] = value.InnerText;
                }
            }
            catch (XmlException)
            {
            }
        }
    }
}
