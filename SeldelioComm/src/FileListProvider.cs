/*
 * Holds a list of ListEntry items and turns it into an XML directory listing string. The list is
 * kept by reference from construction, so later changes the caller makes to it show up in both
 * getFileList and the next getFileListAsXML call. The XML is built in memory with XmlDocument,
 * saved to a MemoryStream and decoded back into a UTF-8 string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Seldelio.Comm
{
    public class FileListProvider
    {

        private const string PROCESSING_INSTRUCTION_FIRST = "xml";
        private const string PROCESSING_INSTRUCTION_LAST = "version=\"1.0\"";

        private const string XMLNS_XSI_ATTRIBUTE_NAME = "xmlns:xsi";
        private const string XMLNS_XSI_VALUE = "http://www.w3.org/2001/XMLSchema-instance";

        private const string XMLNS_XSD_ATTRIBUTE_NAME = "xmlns:xsd";
        private const string XMLNS_XSD_VALUE = "http://www.w3.org/2001/XMLSchema";

        private const string OBJ_VERSION_ELEMENT_NAME = "objVersion";
        private const string OBJ_VERSION_VALUE = "1";

        private const string DIRECTORY_ELEMENT_NAME = "Directory";
        private const string DIRECTORY_ENTRIES_ELEMENT_NAME = "directoryEntries";
        private const string DIRECTORY_ENTRY_ELEMENT_NAME = "directoryEntry";

        private const string TYPE_ATTRIBUTE_NAME = "type";
        private const string NAME_ATTRIBUTE_NAME = "name";
        private const string SIZE_ATTRIBUTE_NAME = "size";
        private const string DATETIME_ATTRIBUTE_NAME = "dateTime";

        /// <summary>
        /// This is the caller's own list instance and is never copied. A null list makes
        /// getFileListAsXML throw when it enumerates.
        /// </summary>
        private List<ListEntry> m_List;

        public FileListProvider(List<ListEntry> myList)
        {
            m_List = myList;
        }

        ~FileListProvider()
        {
        }

        public List<ListEntry> getFileList()
        {
            // Returns the stored reference, so edits through it change what the next XML export
            // writes.
            return m_List;
        }

        /// <summary>
        /// Builds a Directory root with xsi and xsd namespace attributes, an objVersion child fixed
        /// at 1, and a directoryEntries child with one directoryEntry per list item, in list order.
        /// An empty list gives an empty directoryEntries element.
        /// </summary>
        public String getFileListAsXML()
        {
            XmlDocument myDoc = new XmlDocument();

            XmlProcessingInstruction procInstr = myDoc.CreateProcessingInstruction(PROCESSING_INSTRUCTION_FIRST, PROCESSING_INSTRUCTION_LAST);
            myDoc.AppendChild(procInstr);

            XmlElement Directory = myDoc.CreateElement(DIRECTORY_ELEMENT_NAME);
            myDoc.AppendChild(Directory);

            Directory.SetAttribute(XMLNS_XSI_ATTRIBUTE_NAME, XMLNS_XSI_VALUE);
            Directory.SetAttribute(XMLNS_XSD_ATTRIBUTE_NAME, XMLNS_XSD_VALUE);

            XmlElement ObjVersion = myDoc.CreateElement(OBJ_VERSION_ELEMENT_NAME);
            XmlNode OvText = myDoc.CreateTextNode(OBJ_VERSION_VALUE);
            ObjVersion.AppendChild(OvText);
            Directory.AppendChild(ObjVersion);

            XmlElement DirEntries = myDoc.CreateElement(DIRECTORY_ENTRIES_ELEMENT_NAME);
            Directory.AppendChild(DirEntries);

            foreach (ListEntry ListItem in m_List)
            {
                XmlElement DirEntry = myDoc.CreateElement(DIRECTORY_ENTRY_ELEMENT_NAME);

                // Any type other than FILE is written as "0".
                DirEntry.SetAttribute(TYPE_ATTRIBUTE_NAME, (ListItem.type == FileType.FILE ? "1" : "0"));
                DirEntry.SetAttribute(NAME_ATTRIBUTE_NAME, ListItem.name);
                DirEntry.SetAttribute(SIZE_ATTRIBUTE_NAME, ListItem.size.ToString());
                // Uses the custom format yyyy-MM-ddTHH:mm:ss, with the T as a literal, no time
                // zone and no fractional seconds, so the DateTime's Kind is not written.
                DirEntry.SetAttribute(DATETIME_ATTRIBUTE_NAME, ListItem.dateTime.ToString("yyyy-MM-ddTHH:mm:ss"));

                DirEntries.AppendChild(DirEntry);
            }

            System.IO.MemoryStream ms = new System.IO.MemoryStream();

            myDoc.Save(ms);

            // Saving to a stream can emit a UTF-8 byte order mark, which decodes to U+FEFF.
            // Trimming it makes the returned string start directly with the XML declaration.
            return Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
        }
    }
}
