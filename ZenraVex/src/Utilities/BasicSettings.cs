/*
 * Keeps the program's settings in one shared object that is read from an XML file in the common
 * application-data folder on first use and written back when SerializeObject is called.
 * getInstance loads lazily through LoadSettingsFile. Whenever reading throws, LoadSettingsFile
 * falls back to a fresh default object whose language is picked from the current culture. Most
 * members are plain property pairs over private fields whose initializers supply the defaults,
 * while the properties marked XmlIgnore are computed anew on each read from files beside the
 * executable. The measurement folder default comes from a recursive scan of the documents folder
 * for demo measurement files, and the cursor colour reaches XML through a packed unsigned integer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace ZenraVex.Utilities
{
    [Serializable()]
    public class BasicSettings
    {
        /// <summary>
        /// Joined to SettingsPath both when getInstance loads and when SerializeObject saves, so
        /// the two must name the same file.
        /// </summary>
        const string SettingFileName = "set.xml";
        /// <summary>
        /// Upper bound on lastFilesList, enforced by addLastRecentFile.
        /// </summary>
        public const int MaxLastRecentFiles = 4;

        public enum YSkalMode
        {
            eZeroToMax,
            eAutoSkal,
            eMaxRangeSkal,
        }
        private YSkalMode m_ySkalMode = YSkalMode.eAutoSkal;
        public enum YCombineMode
        {
            eSameUnit,
            eSameUnitRange,
            eSingle,
        }

        // same path, but not deserialized
        private string m_measureDefaultDir = DefaultMeasurePath;


        /// <summary>
        /// The single shared instance; it stays null until getInstance first runs.
        /// </summary>
        [NonSerialized]
        private static BasicSettings m_me;
        /// <summary>
        /// Left at the enum's first member, eSameUnit, unless set.
        /// </summary>
        private YCombineMode m_yCombineMode;
        private bool m_expertMode;
        /// <summary>
        /// Both this field and m_measureDefaultDir call DefaultMeasurePath in their initializers,
        /// so every construction of the class performs two full recursive scans of the documents
        /// folder.
        /// </summary>
        private string m_measureDir = DefaultMeasurePath;
        /// <summary>
        /// Holds a resource file name, not a language code; language_id and helpFile cut the code
        /// out of it, so it must keep the LangResource_xx.resx shape.
        /// </summary>
        private string m_language = "LangResource_en.resx";

        private bool m_mouseViewActive;
        private int m_onlineFilter = 300;
        private bool m_cursorVisible;
        private bool m_cursorYDirFree;
        private bool m_cursorBigCross = true;
        private int m_cursorWidth = 1;
        private Color m_cursorColor = Color.Blue;
        /// <summary>
        /// Most recent first; kept to MaxLastRecentFiles entries by addLastRecentFile.
        /// </summary>
        private List<string> m_lastFilesList = new List<string>();
        private List<string> m_connectedSequences = new List<string>();

        /// <summary>
        /// Creates the shared object on the first call and returns that same object afterwards, so
        /// changes made through it last in memory until SerializeObject writes them.
        /// </summary>
        public static BasicSettings getInstance()
        {
            if (m_me == null)
            {
                // When reading throws, LoadSettingsFile hands back a default object instead of
                // failing.
                m_me = LoadSettingsFile(SettingsPath + "\\" + SettingFileName);
            }
            return m_me;
        }

        #region Paths

        /// <summary>
        /// Pfad für bereitgestellte Programme
        /// </summary>
        public static string SettingsPath
        {
            // Common application-data folder plus the product name, ending in a backslash; the
            // folder is not created here, SerializeObject creates it before saving.
            get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\" + AssemblyAccessor.AssemblyProduct + "\\"; }
        }
        /// <summary>
        /// Pfad für Messungen, welche vom Anwender bearbeitet werden.
        /// </summary>
        public static string DefaultMeasurePath
        {
            get
            {
                string documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments);
                // Mono has no common documents folder (empty): the user's documents take its place.
                if (documents.Length == 0)
                    documents = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                // Result used when the scan finds no demo file: documents folder plus product
                // name, ending in a backslash.
                string retVal = documents + "\\" + AssemblyAccessor.AssemblyProduct + "\\";
                // Any exception other than an access denial inside addFile lands in this try's
                // catch, which throws away the whole scan and keeps the default path.
                try
                {
                    List<string> lstDemoPath = new List<string>();

                    // Collects every .scem file under the documents folder before any match is
                    // checked, so the cost grows with the whole documents tree.
                    addFile(documents, "*.scem", lstDemoPath);
                    foreach (string str in lstDemoPath)
                    {
			// The first file in scan order whose path has a folder named demo decides the result:
			// the path cut just before that folder, keeping its trailing backslash and original
			// case. Example: C:\Docs\App\Demo\a.scem gives C:\Docs\App\.
			if( str.ToLower().Contains ("\\demo\\") == true) {
				retVal = str.Substring( 0, str.ToLower().IndexOf ("demo\\"));
				break;
			}
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    // A failed scan (e.g. a folder that vanished meanwhile) does not keep the folder from being made.
                    if(!Directory.Exists (retVal) ) {
                    	// CreateDirectory also builds missing parent folders; a failure is
                    	// swallowed and the path is returned anyway, so callers can receive a
                    	// folder that does not exist.
                    	Directory .CreateDirectory(retVal);
                    }
                }
                catch (Exception)
                {
                }
                return retVal;
            }
        }

        /// <summary>
        /// Appends the matching files of path, then recurses into each subfolder, so a folder's own
        /// files come before those of its subfolders. A folder that denies access is skipped with
        /// its whole subtree; any other error propagates to the caller.
        /// </summary>
        private static void addFile(string path, string pattern, IList<string> files)
        {
            try
            {
                string[] dateien = Directory.GetFiles(path, pattern);
                foreach (string str in dateien)
                {
                    files.Add(str);
                }

                string[] verzeichnisse = Directory.GetDirectories(path);
                foreach (string str in verzeichnisse)
                {
                    addFile(str, pattern, files);
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        #endregion Paths

        /// <summary>
        /// Creates the settings folder when needed, then writes obj to the settings file;
        /// exceptions from the write are not caught in this method.
        /// </summary>
        public static void SerializeObject(BasicSettings obj)
        {
            if (!Directory.Exists(SettingsPath))
            {
                Directory.CreateDirectory(SettingsPath);
            }
            SaveSettingsFile(obj, SettingsPath + SettingFileName);
        }
        #region Load/Save

        /// <summary>
        /// Returns the deserialized settings, or a new default object on any exception. Only that
        /// fallback picks the language from the current culture; a file that loads keeps its stored
        /// language.
        /// </summary>
        public static BasicSettings LoadSettingsFile(string fileName)
        {
            BasicSettings retVal;
            try
            {
                retVal = (BasicSettings)SerializationHelper.DeserializeObject(typeof(BasicSettings), fileName, false, true, true);
            }
            catch (Exception)
            {
                retVal = new BasicSettings();
		// select language
		string shortlang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
		// Lists LangResource_*.resx files beside the executable and compares the two characters
		// after the prefix with the culture's two-letter code. Example: culture de matches
		// LangResource_de.resx. Without a match, the field default LangResource_en.resx stays.
		string[] languagelist = retVal.languageList;
		foreach (string lang in languagelist) {
			if (shortlang == lang.Substring ("LangResource_".Length, 2).ToLower()) {
				retVal.language = lang;
				break;
			}
		}
            }
            return retVal;
        }

        /// <summary>
        /// Speichern der BasicSettings
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="fileName"></param>
        public static void SaveSettingsFile(BasicSettings settings, string fileName)
        {
            SerializationHelper.SerializeObject(settings, fileName, true, false);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Derives the help file from the language file name: LangResource_de.resx becomes de.resx,
        /// then de.chm, appended to the fixed help prefix in the executable's folder. A language
        /// value shorter than the prefix makes Substring throw.
        /// </summary>
        public string helpFile {
		get {
			string hilanguage = language.Substring ("LangResource_".Length );
			hilanguage = hilanguage.Replace (".resx", ".chm");
			return Path.GetDirectoryName(Application.ExecutablePath) + "\\HDAS7-Help_" + hilanguage;
		}
	}
        public YSkalMode ySkalMode
        {
            get { return m_ySkalMode; }
            set { m_ySkalMode = value; }
        }

        public YCombineMode yCombineMode
        {
            get { return m_yCombineMode; }
            set { m_yCombineMode = value; }
        }

        public bool expertMode
        {
            get { return m_expertMode; }
            set { m_expertMode = value; }
        }

        public string measureDir
        {
            get { return m_measureDir; }
            set { m_measureDir = value; }
        }

        /// <summary>
        /// Read-only: only the initializer sets it, so it keeps the scanned default even after
        /// measureDir is changed.
        /// </summary>
        public string measureDefaultDir { get { return m_measureDefaultDir; } }

        public string language
        {
            get { return m_language; }
            set { m_language = value; }
        }

        /// <summary>
        /// Takes the text between the last underscore and the last dot. Example:
        /// LangResource_en.resx gives start 13 and end 15, so en. A name lacking either mark, or
        /// with the dot before the underscore, yields en.
        /// </summary>
        public string language_id
        {
            get {
        		int startpos = m_language.LastIndexOf ('_') + 1;		// '_' completely belongs to the second half (hungarian)
        		int endpos = m_language.LastIndexOf ('.');
        		if (startpos > 0 && endpos > startpos) {
        			return m_language.Substring (startpos, endpos - startpos);
        		}
        		return "en";
            }
        }

        /// <summary>
        /// Recomputed from the executable's folder on every read and kept out of XML; returns bare
        /// file names in the order Directory.GetFiles yields them.
        /// </summary>
        [XmlIgnore]
        public string[] languageList
        {
            get
            {
                string[] files = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath), "LangResource_*.resx");
                if (files != null)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        files[i] = Path.GetFileName(files[i]);
                    }
                }
                return files;
            }
        }

        [XmlIgnore]
        public string[] deviceSMELanguageList
        {
            get
            {
                // Unlike languageList, these entries are full paths.
                string[] files = Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath), "*.s19");
                return files;
            }
        }

        [XmlIgnore]
        public string[] deviceSMPLanguageList
        {
		get {
			// Each entry is the full path followed by the display name in parentheses; files for
			// which getLanguageString returns an empty name are left out.
			string[] files = Directory.GetFiles( Path.GetDirectoryName(Application.ExecutablePath), "LangResource_*.xml");
			List<string> phraselist = new List<string> ();
			if(files != null ) {
				for(int i=0; i<files.Length; i++) {
					string sname = getLanguageString(files[i]);
					if( sname.Length >0 ) {
						phraselist.Add( files[i] + " (" + sname + ")");
					}
				}
			}
			return phraselist.ToArray();
		}
	}
        
        [XmlIgnore]
        public string[] deviceSMLanguageList
        {
		get {
			// Built the same way as deviceSMPLanguageList, but from LanguageResourceSM_*.xml
			// files.
			string[] files = Directory.GetFiles( Path.GetDirectoryName(Application.ExecutablePath), "LanguageResourceSM_*.xml");
			List<string> phraselist = new List<string> ();
			if(files != null ) {
				for(int i=0; i<files.Length; i++) {
					string sname = getLanguageString(files[i]);
					if( sname.Length >0 ) {
						phraselist.Add( files[i] + " (" + sname + ")");
					}
				}
			}
			return phraselist.ToArray();
		}
	}

        /// <summary>
        /// Returns the name attribute of the root language element, but only when the document
        /// holds at least one string element anywhere. A failed load, a missing root, or a missing
        /// name or locale attribute throws and turns into an empty string, so both attributes must
        /// be present for a name to come back.
        /// </summary>
        public string getLanguageString(string file) {
		string longname = "";
		try  {
			System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument ();
			xDoc.Load (file);
			System.Xml.XmlNodeList xNl = xDoc.SelectNodes ("//string");
			if (xNl.Count > 0) {
				System.Xml.XmlNode root = xDoc.SelectSingleNode ("/language");
				longname = root.Attributes ["name"].Value;
				string shortcut = root.Attributes ["locale"].Value;
			}
		} catch (Exception) {
			longname = "";
		}
		return longname;
        }
        
        public bool mouseViewActive
        {
            get { return m_mouseViewActive; }
            set { m_mouseViewActive = value; }
        }

        public int onlineFilter
        {
            get { return m_onlineFilter; }
            set { m_onlineFilter = value; }
        }

        public bool cursorVisible
        {
            get { return m_cursorVisible; }
            set { m_cursorVisible = value; }
        }

        public bool cursorYDirFree
        {
            get { return m_cursorYDirFree; }
            set { m_cursorYDirFree = value; }
        }

        public bool cursorBigCross
        {
            get { return m_cursorBigCross; }
            set { m_cursorBigCross = value; }
        }

        public int cursorWidth
        {
            get { return m_cursorWidth; }
            set { m_cursorWidth = value; }
        }

        [XmlIgnore]
        public Color cursorColor
        {
            get { return m_cursorColor; }
            set { m_cursorColor = value; }
        }
        /// <summary>
        /// Packs the colour with alpha in the lowest byte, then red and green, with blue in the
        /// highest; the setter unpacks in the same order. Example: Color.Blue (A 255, R 0, G 0, B
        /// 255) packs to 0xFF0000FF. cursorColor is kept out of XML, so this is the form the colour
        /// is stored in.
        /// </summary>
        public uint cursorColorSerialized {
		get { return 	(((uint) m_cursorColor.A)      )     +
				(((uint) m_cursorColor.R)      <<  8) +
				(((uint) m_cursorColor.G)      << 16) +
				(((uint) m_cursorColor.B)      << 24); }
		set {
			m_cursorColor = Color.FromArgb( (int) (value & 0xFF),
			  (int) ((value>>8 )  & 0xFF), (int) ((value>>16) & 0xFF),
			  (int) ((value>>24) & 0xFF) );
		}
        }
        /// <summary>
        /// The setter replaces the list object itself; a list assigned here is not trimmed until
        /// the next addLastRecentFile adds a new name.
        /// </summary>
        public List<string> lastFilesList
        {
            get { return m_lastFilesList; }
            set { m_lastFilesList = value; }
        }
	public List<string> connectedSequences {
		get { return m_connectedSequences; }
		set { m_connectedSequences =value; }
	}
        /// <summary>
        /// Puts a new file at the front and drops entries beyond MaxLastRecentFiles from the end.
        /// Example: with four entries, adding a fifth makes five, and index 4, the oldest, is
        /// removed. A file already in the list, compared case-sensitively, stays where it is and is
        /// not moved to the front.
        /// </summary>
        public void addLastRecentFile(string file)
        {
            if (!m_lastFilesList.Contains(file))
            {
                // insert in recent file list
                m_lastFilesList.Insert(0, file);
                // remove last file from list if reached max count
                while (m_lastFilesList.Count > BasicSettings.MaxLastRecentFiles)
                {
                    m_lastFilesList.RemoveAt(BasicSettings.MaxLastRecentFiles);
                }
            }
        }
        public void removeLastRecentFile(string file)
        {
            // Removes only the first exact match; nothing happens when the file is absent.
            m_lastFilesList.Remove(file);
        }

        private int m_transmissionRate = 300;
        public int transmissionRate
        {
            get { return m_transmissionRate; }
            set { m_transmissionRate = value; }
        }
        #region OldSettings
        private bool m_ShowDecimalPlaces = true;
        public bool ShowDecimalPlaces
        {
            get { return m_ShowDecimalPlaces; }
            set { m_ShowDecimalPlaces = value; }
        }
        private bool m_AutoSave = true;
        public bool AutoSave
        {
            get { return true; }
            set { m_AutoSave = value; }
        }
        private bool m_AutoRepeat;
        public bool AutoRepeat
        {
            get { return m_AutoRepeat; }
            set { m_AutoRepeat = value; }
        }

        private bool m_ToolBarVisible = true;
        public bool ToolBarVisible
        {
            get { return m_ToolBarVisible; }
            set { m_ToolBarVisible = value; }
        }
        private bool m_StatusBarVisible = true;
        public bool StatusBarVisible
        {
            get { return m_StatusBarVisible; }
            set { m_StatusBarVisible = value; }
        }
        private bool m_SymbolBarVisible = true;
        public bool SymbolBarVisible
        {
            get { return m_SymbolBarVisible; }
            set { m_SymbolBarVisible = value; }
        }
        private bool m_EthernetActive = true;
        public bool EthernetActive
        {
            get { return m_EthernetActive; }
            set { m_EthernetActive = value; }
        }
        private bool m_USBActive = true;
        public bool USBActive
        {
            get { return m_USBActive; }
            set { m_USBActive = value; }
        }
        private string m_EthernetIPAdr = "255.255.255.255";
        public string EthernetIPAdr
        {
            get { return m_EthernetIPAdr; }
            set { m_EthernetIPAdr = value; }
        }
        private bool m_EthernetAskAdr = false;
        public bool EthernetAskAdr
        {
            get { return m_EthernetAskAdr; }
            set { m_EthernetAskAdr = value; }
        }
        private ushort m_EthernetTimeout = 200;
        public ushort EthernetTimeout
        {
            get { return m_EthernetTimeout; }
            set { m_EthernetTimeout = value; }
        }
        private ushort m_EthernetPort1 = 12345;
        public ushort EthernetPort1
        {
            get { return m_EthernetPort1; }
            set { m_EthernetPort1 = value; }
        }
        private ushort m_EthernetPort2 = 12346;
        public ushort EthernetPort2
        {
            get { return m_EthernetPort2; }
            set { m_EthernetPort2 = value; }
        }
        private string m_LastUsedDeviceName = "";
        public string LastUsedDeviceName
        {
            get { return m_LastUsedDeviceName; }
            set { m_LastUsedDeviceName = value; }
        }
        private bool m_IgnoreMaxMeasureTime;
        public bool IgnoreMaxMeasureTime
        {
            get { return m_IgnoreMaxMeasureTime; }
            set { m_IgnoreMaxMeasureTime = value; }
        }

        #region Print

        private bool m_PrintLandscape = true;
        public bool PrintLandscape
        {
            get { return m_PrintLandscape; }
            set { m_PrintLandscape = value; }
        }
        private bool m_PrintColor = true;
        public bool PrintColor
        {
            get { return m_PrintColor; }
            set { m_PrintColor = value; }
        }
        private int m_PrintMarginTop = 100;
        public int PrintMarginTop
        {
            get { return m_PrintMarginTop; }
            set { m_PrintMarginTop = value; }
        }
        private int m_PrintMarginBottom = 100;
        public int PrintMarginBottom
        {
            get { return m_PrintMarginBottom; }
            set { m_PrintMarginBottom = value; }
        }
        private int m_PrintMarginLeft = 100;
        public int PrintMarginLeft
        {
            get { return m_PrintMarginLeft; }
            set { m_PrintMarginLeft = value; }
        }
        private int m_PrintMarginRight = 100;
        public int PrintMarginRight
        {
            get { return m_PrintMarginRight; }
            set { m_PrintMarginRight = value; }
        }

        private int m_PrintPaperSizeRawKind = -1;
        public int PrintPaperSizeRawKind
        {
            get { return m_PrintPaperSizeRawKind; }
            set { m_PrintPaperSizeRawKind = value; }
        }
        private int m_PrintPaperSourceRawKind = -1;
        public int PrintPaperSourceRawKind
        {
            get { return m_PrintPaperSourceRawKind; }
            set { m_PrintPaperSourceRawKind = value; }
        }
        private short m_PrintCopies = 1;
        public short PrintCopies
        {
            get { return m_PrintCopies; }
            set { m_PrintCopies = value; }
        }
        private bool m_PrintCollate = true;
        public bool PrintCollate
        {
            get { return m_PrintCollate; }
            set { m_PrintCollate = value; }
        }
        private int m_PrintFromPage = 0;
        public int PrintFromPage
        {
            get { return m_PrintFromPage; }
            set { m_PrintFromPage = value; }
        }
        private int m_PrintToPage = int.MaxValue;
        public int PrintToPage
        {
            get { return m_PrintToPage; }
            set { m_PrintToPage = value; }
        }
        private int m_PrintPrintRange = 0;
        public int PrintPrintRange
        {
            get { return m_PrintPrintRange; }
            set { m_PrintPrintRange = value; }
        }
        private string m_PrinterName = "";
        public string PrinterName
        {
            get { return m_PrinterName; }
            set { m_PrinterName = value; }
        }
        #endregion Print
        #endregion OldSettings
        #endregion Properties
    }
}
