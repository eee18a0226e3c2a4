//------------------------------------------------------------------------------
// Strongly typed access to Resources.resx, in the form the resource designer writes.
// Every image is the blank placeholder Resources/blank.png.
//------------------------------------------------------------------------------

namespace ZenraVex.Properties {
    using System;

    /// <summary>
    /// The attributes mark the class as generated and keep the debugger from stepping into it; the
    /// class holds no instance state, only the two static fields below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        /// <summary>
        /// Shared by every image getter; it stays null until ResourceManager is first read, and the
        /// same instance is used after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null unless Culture is set; with a null culture each lookup uses the current thread's UI
        /// culture, and entries missing for that culture fall back to the neutral resources.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// An instance is never needed for a lookup, because every member that reads resources is
        /// static.
        /// </summary>
        internal Resources() {
        }

        /// <summary>
        /// EditorBrowsableState.Advanced hides the property from code completion unless advanced
        /// members are shown; it is still callable like any internal member.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created lazily on the first read and then kept in resourceMan, so
                // later getters reuse it instead of creating a new one.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name has to equal the manifest name of the embedded resources in
                    // this assembly; if it does not, lookups throw
                    // MissingManifestResourceException instead of returning an image.
                    resourceMan = new global::System.Resources.ResourceManager("ZenraVex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the culture for every later lookup through every getter of this
        /// class, not just one image; setting it back to null restores the UI-culture default.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each image getter passes its own key together with the stored culture. GetObject returns
        /// null when no entry has that key, and the cast passes the null on; an entry that is not a
        /// Bitmap makes the cast throw InvalidCastException.
        /// </summary>
        internal static System.Drawing.Bitmap AutoSequenz1_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("AutoSequenz1_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap AutoSequenz2_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("AutoSequenz2_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap AutoSequenz3_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("AutoSequenz3_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Balkendarstellung {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Balkendarstellung", resourceCulture); }
        }

        /// <summary>
        /// The key contains an umlaut; this manager never sets IgnoreCase, so keys are compared
        /// exactly and the resx entry name has to match character for character, including case.
        /// </summary>
        internal static System.Drawing.Bitmap Cursormenü {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Cursormenü", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Cursormenü2 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Cursormenü2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Einfügen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Einfügen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap EinheitenUmrechnen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("EinheitenUmrechnen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Einstein_modifiziert {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Einstein_modifiziert", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ExportGrafik {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ExportGrafik", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ExportTabelle {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ExportTabelle", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Geraeteeinstellungen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Geraeteeinstellungen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap GeraetespeicherAuslesen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GeraetespeicherAuslesen", resourceCulture); }
        }

        /// <summary>
        /// CtrlChannelDigitalValueView shows this image while a channel's filtered value is 0.5 or
        /// more, after making the colour of its top-left pixel transparent on the bitmap it
        /// received.
        /// </summary>
        internal static System.Drawing.Bitmap GreenBlob {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GreenBlob", resourceCulture); }
        }

        /// <summary>
        /// The lookup key is the quoted string, not the property name; renaming only the property
        /// leaves the lookup unchanged, while renaming only the resx entry makes this return null.
        /// </summary>
        internal static System.Drawing.Bitmap ICON_Frequenzkonverter_FCU_600 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ICON_Frequenzkonverter_FCU_600", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ICON_Service_Master_Easy_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ICON_Service_Master_Easy_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ICON_Service_Master_Plus_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ICON_Service_Master_Plus_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ICON_Serviceman_Plus_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ICON_Serviceman_Plus_16x16", resourceCulture); }
        }

        /// <summary>
        /// Both the property and the key are written in capitals; an entry stored with any other
        /// capitalisation would not be found by this exact comparison.
        /// </summary>
        internal static System.Drawing.Bitmap INFO {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("INFO", resourceCulture); }
        }

        internal static System.Drawing.Bitmap KanaeleAusDateiAnhaengen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("KanaeleAusDateiAnhaengen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap KanaeleUndAchsenVerknuepfen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("KanaeleUndAchsenVerknuepfen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Kanaele_aus_Datei {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Kanaele_aus_Datei", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Kanalinformationen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Kanalinformationen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap KommentareZurMessung {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("KommentareZurMessung", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Kommunikation {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Kommunikation", resourceCulture); }
        }

        internal static System.Drawing.Bitmap KurveAusDateiEinfuegen1 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("KurveAusDateiEinfuegen1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap KurveAusTabelleEinfuegen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("KurveAusTabelleEinfuegen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Kurvendarstellung {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Kurvendarstellung", resourceCulture); }
        }

        /// <summary>
        /// Kurvendarstellung and Kurvendarstellung1 are separate entries with their own keys; each
        /// getter reads only its own entry.
        /// </summary>
        internal static System.Drawing.Bitmap Kurvendarstellung1 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Kurvendarstellung1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap LinieEinfuegen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("LinieEinfuegen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Mausblick {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Mausblick", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Messkanal {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Messkanal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OnlineMessungStarten {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OnlineMessungStarten", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OnlineMessungStoppen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OnlineMessungStoppen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Online_Projekt_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Online_Projekt_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Ozilloskop_Darstellung {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Ozilloskop_Darstellung", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Pause {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pause", resourceCulture); }
        }

        /// <summary>
        /// The size suffix is part of the key text itself; the lookup does not scale or pick an
        /// image by size.
        /// </summary>
        internal static System.Drawing.Bitmap Punktemessung_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Punktemessung_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap RechenkanalEinfügen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RechenkanalEinfügen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SpracheAendern {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SpracheAendern", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Statusfarben {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Statusfarben", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Tabellendarstellung {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Tabellendarstellung", resourceCulture); }
        }

        /// <summary>
        /// Like Kurvendarstellung1, this reads a second entry whose key differs from
        /// Tabellendarstellung only by the trailing digit.
        /// </summary>
        internal static System.Drawing.Bitmap Tabellendarstellung1 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Tabellendarstellung1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap TextEinfuegen {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TextEinfuegen", resourceCulture); }
        }

        internal static System.Drawing.Bitmap TriggerClock {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TriggerClock", resourceCulture); }
        }

        internal static System.Drawing.Bitmap TriggerExtern {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TriggerExtern", resourceCulture); }
        }

        internal static System.Drawing.Bitmap TriggerLevel {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TriggerLevel", resourceCulture); }
        }

        internal static System.Drawing.Bitmap TriggerWindow {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("TriggerWindow", resourceCulture); }
        }

        internal static System.Drawing.Bitmap View_BAR_GRAPH_16x16 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("View_BAR_GRAPH_16x16", resourceCulture); }
        }

        internal static System.Drawing.Bitmap XAchse {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("XAchse", resourceCulture); }
        }

        internal static System.Drawing.Bitmap YAchse {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("YAchse", resourceCulture); }
        }

        /// <summary>
        /// CtrlChannelDigitalValueView shows this image while a channel's filtered value is below
        /// 0.5, using the colour of the top-left pixel as the transparent colour.
        /// </summary>
        internal static System.Drawing.Bitmap YellowBlob {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("YellowBlob", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Zahlendarstellung {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Zahlendarstellung", resourceCulture); }
        }

        /// <summary>
        /// ZoomHSn, ZoomHSnn and ZoomHSp differ only in their keys; each one reads a separate
        /// entry.
        /// </summary>
        internal static System.Drawing.Bitmap ZoomHSn {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ZoomHSn", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ZoomHSnn {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ZoomHSnn", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ZoomHSp {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ZoomHSp", resourceCulture); }
        }

        /// <summary>
        /// This is the only key that starts with a lower-case letter; the exact key string, not the
        /// property name, decides which entry is read.
        /// </summary>
        internal static System.Drawing.Bitmap globe11 {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("globe11", resourceCulture); }
        }
    }
}
