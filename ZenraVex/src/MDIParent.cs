/*
 * Runs the main MDI window. On load it translates every menu, toolbar and tooltip through
 * StringLoader, builds the recent-file and external-tools menus, docks the tool menu strip and
 * subscribes to online status messages from Connection. Measurement files open into MDIChild
 * windows, and a file that is already shown reuses its window. Printing and preview configure a
 * PrintDocument from BasicSettings. BeginPrint resets the page state, the first PrintPage call
 * builds pageStructure (graphics, legend and comment parts) from the page bounds, and every call
 * renders currentPage onto a bitmap and advances it. Print settings changed in the print dialog
 * are written back to BasicSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using ZenraVex.DataClasses;
using ZenraVex.Communication;
using HDAS_USB;

namespace ZenraVex
{
    public partial class MDIParent : System.Windows.Forms.Form
    {
        /// <summary>
        /// Prepares the main window once at startup. Later steps rely on the menus already being
        /// translated and on m_toolBarManager being created before its visibility is set from the
        /// stored settings.
        /// </summary>
        private void MDIParent_Load(object sender, System.EventArgs e)
        {
            ZenraVex.Utilities.BasicSettings b = ZenraVex.Utilities.BasicSettings.getInstance();
            // Fill JFile if available
            ZenraVex.Utilities.StringLoader JFILE = ZenraVex.Utilities.StringLoader.getInstance();
            // Copies the decimal-place setting into the static ValFormat flag, so every value
            // formatted afterwards follows it.
            ZenraVex.Utilities.ValFormat.ShowDecimalPlaces = BasicSettings.getInstance().ShowDecimalPlaces;
            // Set Menu Strings and storm tips
            foreach (ToolStripItem item in menuStrip.Items)
            {
                // Each top-level item is translated recursively together with its drop-down
                // children, using the Text set in the designer as the string key.
                setChildMenuItems(item);
            }
            foreach (ToolStripItem item in contextMenuStrip.Items)
            {
                setChildMenuItems(item);
            }
            foreach (ToolStripItem item in toolMenuStrip.Items)
            {
                setChildMenuItems(item);
            }
            // Recent files and tools are added only after the translation loops, so their captions
            // (file paths and tool names) are never passed through LoadString.
            UpdateRecentFileList();
            UpdateToolsMenu();
            // Set Toolstrip Strings and toll tips
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (item is ToolStripButton)
                {
                    // The hint is looked up from the untranslated key plus "_HINT" before Text is
                    // overwritten with the translated caption. Swapping the two lines would look
                    // up the translated caption instead.
                    item.ToolTipText = StringLoader.getInstance().LoadString(item.Text + "_HINT");
                    item.Text = StringLoader.getInstance().LoadString(item.Text);
                }
                else if (item is ToolStripDropDownButton)
                {
                    // The key is saved in str because item.Text is replaced below, while the
                    // children still need the parent's key for their hint.
                    string str = item.Text;
                    item.ToolTipText = StringLoader.getInstance().LoadString(str + "_HINT");
                    item.Text = StringLoader.getInstance().LoadString(str);
                    // Set child items as well
                    foreach (ToolStripItem child in ((ToolStripDropDownButton)item).DropDownItems)
                    {
                        // Child items get the parent button's hint, not one of their own.
                        child.ToolTipText = StringLoader.getInstance().LoadString(str + "_HINT");
                        child.Text = StringLoader.getInstance().LoadString(child.Text);
                    }
                }
            }
            // Create Toolbarmanager
            m_toolBarManager = new obdenor.toolbar.ToolBarManager(this, this);

            // The tool strip's caption reuses the toolbar string of the View menu, with the &
            // mnemonic marker stripped.
            toolMenuStrip.Text = StringLoader.getInstance().LoadString("KEY_MENU_VIEW_TOOL_BAR").Replace("&", "");
            // Docks the tool menu strip on the left; the holder allows it only on the left or
            // right border.
            obdenor.toolbar.ToolBarDockHolder holder = m_toolBarManager.AddControl(toolMenuStrip, DockStyle.Left);
            holder.AllowedBorders = obdenor.toolbar.AllowedBorders.Left | obdenor.toolbar.AllowedBorders.Right;
            Form holderForm = holder.FloatForm;
            // When the floating holder window is shown or hidden, holder_VisibleChanged refreshes
            // the action items.
            holderForm.VisibleChanged += new System.EventHandler(holder_VisibleChanged);
            // Visibility of the status bar, the symbol bar and the tool menu strip is restored
            // from the stored settings.
            statusStrip.Visible = b.StatusBarVisible;
            toolStrip.Visible = b.SymbolBarVisible;
            m_toolBarManager.ShowControl(toolMenuStrip, b.ToolBarVisible);
            // Set Title
            this.Text = StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE");
            helpProvider.HelpNamespace = b.helpFile;
            //Set action items ad disabled until MDIChild is generated
            updateActionItems();
            UpdateSeqButtons();

            // subscribing to the onlineStatusMessage Event
            Connection.OnOnlineStatusMessage += new Connection.OnOnlineStatusMessageHandler(Connection_OnOnlineStatusMessage);


        }

        /// <summary>
        /// Shows status text from Connection on the status bar. The event may be raised off the UI
        /// thread.
        /// </summary>
        private void Connection_OnOnlineStatusMessage(string status, uint counter)
        {
            if (this.InvokeRequired)
            {
                // When called from another thread, the handler re-posts itself with the same
                // arguments to the UI thread through BeginInvoke and returns. The posted call then
                // passes the InvokeRequired check and runs the update.
                this.BeginInvoke(new Connection.OnOnlineStatusMessageHandler(Connection_OnOnlineStatusMessage), new object[] { status, counter });
                return;
            }
            // Only a counter greater than the last one shown updates the label, so a message
            // delivered late cannot overwrite a newer one. For example, after counter 7 is shown,
            // a queued message with counter 6 is dropped, while 8 replaces it.
            if (m_currentOnlineStatusMessageCounter < counter)
            {
                m_currentOnlineStatusMessageCounter = counter;
                this.toolStripStatusLabelLeft.Text = status;
                // Refresh repaints the strip at once instead of waiting for the next paint cycle.
                this.statusStrip.Refresh();
            }
        }

        /// <summary>
        /// Re-evaluates the action items whenever the floating toolbar window appears or
        /// disappears.
        /// </summary>
        private void holder_VisibleChanged(object sender, EventArgs e)
        {
            updateActionItems();
        }

        /// <summary>
        /// Rebuilds the numbered recent-file entries near the end of the file menu from
        /// BasicSettings.lastFilesList.
        /// </summary>
        public void UpdateRecentFileList()
        {
            
            //Delete old entries in file menu
            while (fileMenu.DropDownItems.Count > 12)
            {
                // Removing index 10 repeatedly keeps the first ten items and the last two. With 15
                // items, three passes remove the items at positions 10 to 12 and leave 12.
                fileMenu.DropDownItems.RemoveAt(10);
            }
            // The last item is detached here and appended again below, so it stays at the bottom
            // after the new entries.
            ToolStripItem endItem = fileMenu.DropDownItems[fileMenu.DropDownItems.Count - 1];
            fileMenu.DropDownItems.Remove(endItem);
            int s = 1;
            foreach (string file in BasicSettings.getInstance().lastFilesList)
            {
                // Captions take the form "&1 name", which gives each entry a numeric access key.
                // lastRecentFileOpen_Click strips this prefix to recover the path.
                fileMenu.DropDownItems.Add("&" + s + " " + file.Trim(), null, new EventHandler(lastRecentFileOpen_Click));
                s++;
            }
            // The separator is added only when at least one recent file is listed.
            if (BasicSettings.getInstance().lastFilesList.Count > 0)
            {
                fileMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            fileMenu.DropDownItems.Add(endItem);
        }

        
        /// <summary>
        /// Fills the Tools menu from the Tools.dat XML file next to the executable, one item per
        /// Tool element, each labelled by its name attribute.
        /// </summary>
        private void UpdateToolsMenu()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver set, external DTDs or entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(Path.GetDirectoryName(Application.ExecutablePath) + @"\" + "Tools.dat");
                XmlNodeList nodes = doc.SelectNodes("//Tools//Tool");
                if (nodes.Count > 0)
                {
                    // Designer items are cleared only when the file lists at least one tool.
                    toolsMenu.DropDownItems.Clear();
                    foreach (XmlNode node in nodes)
                    {
                        toolsMenu.DropDownItems.Add(node.SelectSingleNode("@name").Value, null, new EventHandler(ToolsItem_Click));
                    }
                }
                else
                {
                    toolsMenu.Visible = false;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or a Tool element without a name attribute,
                // hides the menu in the same way as an empty list.
                toolsMenu.Visible = false;
            }

        }

        /// <summary>
        /// Starts the external program behind a Tools menu item. It reads the tool file again and
        /// matches the clicked caption against the name attributes.
        /// </summary>
        private void ToolsItem_Click(object sender, EventArgs e)
        {
            // Any exception, including a missing path or parameter attribute or a failing process
            // start, is swallowed, and the click then does nothing.
            try
            {
                string toolname = ((ToolStripItem)sender).Text;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(Path.GetDirectoryName(Application.ExecutablePath) + "\\" + "tools.dat");
                // The caption is placed in double quotes inside the XPath predicate. For example,
                // the name Viewer gives //Tools//Tool[@name="Viewer"].
                String sXPath = "//Tools//Tool" +@"[@name=" + "\"" + toolname + "\"" + "]";
                XmlNode node = doc.SelectSingleNode(sXPath);
                if (node != null)
                {
                    string toolpath = node.SelectSingleNode("@path").Value;
                    string toolparams = node.SelectSingleNode("@parameter").Value;
                    // Every occurrence of the word AppLanguage in the parameters is replaced by
                    // the current language id. With parameter "-l AppLanguage" and id "en", the
                    // tool receives "-l en".
                    toolparams = toolparams.Replace("AppLanguage", BasicSettings.getInstance().language_id);
                    System.Diagnostics.Process.Start(toolpath, toolparams);
                }
            }
            catch (Exception)
            {

            }

        }


        /// <summary>
        /// Translates a menu item and, recursively, its drop-down children, using the item's
        /// designer Text as the string key. Items that are not ToolStripMenuItem, such as
        /// separators, are left untouched.
        /// </summary>
        private static void setChildMenuItems(ToolStripItem items)
        {
            if (items is ToolStripMenuItem)
            {
                // The help info entry has a format placeholder in both its caption and its hint,
                // and each is filled with the translated application title.
                if (items.Text == "KEY_MENU_HELP_INFO")
                {
                    items.ToolTipText = string.Format(StringLoader.getInstance().LoadString(items.Text + "_HINT"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    items.Text = string.Format(StringLoader.getInstance().LoadString(items.Text), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                }
                else
                {
                    string id = items.Text;
                    items.Text = StringLoader.getInstance().LoadString(id);
                    id += "_HINT";
                    string help = StringLoader.getInstance().LoadString(id);
                    // When the lookup returns the key itself, the hint is treated as absent and
                    // the owner item's tooltip is reused. An item without an owner keeps the key
                    // as its tooltip.
                    if (id == help)
                    {
                        if (items.OwnerItem != null)
                        {
                            help = items.OwnerItem.ToolTipText;
                        }
                    }
                    items.ToolTipText = help;
                }
                // Children are visited only after the parent's ToolTipText is set, so any tooltip
                // they inherit is already translated.
                foreach (ToolStripItem item in ((ToolStripMenuItem)items).DropDownItems)
                {
                    setChildMenuItems(item);
                }
            }
        }

        /// <summary>
        /// Opens a measurement file in a new MDIChild, or focuses the existing window when the file
        /// is already shown, and returns that window. Loading errors propagate to the caller.
        /// </summary>
        private MDIChild OpenSelectedFile(string fileName)
        {
            // The children are searched only when SerializationHelper reports the file as open. If
            // none of them has a matching filename, the file is loaded anew.
            if (SerializationHelper.IsStillOpen(fileName))
            {
                foreach (Form child in MdiChildren)
                {
                    MDIChild mdiChild = (MDIChild)child;
                    if (mdiChild.filename == fileName)
                    {
                        mdiChild.Focus();
                        return mdiChild;
                    }
                }
            }
            MeasurementList file;
            // The extension test is case-insensitive, so .sca and .SCB both go to the legacy
            // loader.
            if (System.IO.Path.GetExtension(fileName).ToUpper() == ".SCA" || System.IO.Path.GetExtension(fileName).ToUpper() == ".SCB")
            {
                file = OpenLegacyFile(fileName);
            }
            else
            {
                file = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), fileName, true, false, true);
                // A list whose original flag is false is rejected when its extension is .sceo,
                // .scpo or .scmo (compared in lower case). Any other extension accepts it.
                if (!file.original)
                {
                    if (System.IO.Path.GetExtension(fileName).ToLower() == ".sceo" || System.IO.Path.GetExtension(fileName).ToLower() == ".scpo" || System.IO.Path.GetExtension(fileName).ToLower() == ".scmo")
                    {
                        throw new Exception(StringLoader.getInstance().LoadString("KEY_ERROR_INVALID_ORIGINAL_FILE"));
                    }
                }
                bool axisnew = false;
                // A file with no y-axis properties gets one axis created per measurement in the
                // loop below.
                if (file.viewingOptions.yAxisProperties.Count <= 0)
                {
                    axisnew = true;
                }
                foreach (Measurement s in file.measurements)
                {
                    // Every measurement's channels are synchronised with its input description,
                    // whether or not axes are created.
                    s.SyncChannelsWithInputDesc();
                    if (axisnew)
                    {
                        file.viewingOptions.createYAxis(s);
                    }
                }
            }
            // When file is null, no window is opened and null is returned.
            if (file != null)
            {
                MDIChild child = new MDIChild();
                child.measurementList = file;
                // The change-detection copy is taken right after the list is assigned, before the
                // window is shown or edited.
                child.CreateChangeDetectionCopy();
                child.filename = fileName;
                child.MdiParent = this;
                child.Show();
                // Action items are refreshed once the new child is shown.
                updateActionItems();
                return child;
            }
            return null;
        }

        /// <summary>
        /// Opens the file named by a recent-file entry. An entry that fails to open is removed from
        /// the menu and from the stored list, after its error is shown.
        /// </summary>
        private void lastRecentFileOpen_Click(object sender, System.EventArgs e)
        {
            if (sender is ToolStripItem)
            {
                // Substring(3) strips the "&n " prefix added by UpdateRecentFileList; for example,
                // "&2 run.sce" gives "run.sce".
                string fileName = ((ToolStripItem)sender).Text.Substring(3);
                try
                {
                    OpenSelectedFile(fileName);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    fileMenu.DropDownItems.Remove((ToolStripItem)sender);
                    ZenraVex.Utilities.BasicSettings.getInstance().removeLastRecentFile(fileName);
                }
            }

        }

        private void insertToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

        }


        private void deviceToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Edits the x-axis properties of the active child in a dialog. On OK the zoom is reset and
        /// the returned properties are stored; the view is redrawn either way.
        /// </summary>
        private void xAxisToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DlgXAxisProperties props = new DlgXAxisProperties();
            MDIChild child = (MDIChild)ActiveMdiChild;
            props.axisProp = child.measurementList.viewingOptions.xAxisProperties;
            // In channel base mode, the dialog is given the graph's current x-axis title as the
            // unit.
            if (child.measurementList.viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eChannel)
            {
                props.XYunit = child.graph.Graph.GraphPane.XAxis.Title.Text;
            }
            props.isOnline = child.isOnlineMode;
            if (props.ShowDialog(this) == DialogResult.OK)
            {
                // zoomReset runs before the new properties are assigned.
                child.graph.zoomReset();
                child.measurementList.viewingOptions.xAxisProperties = props.axisProp;
            }
            child.updateView();
        }

        /// <summary>
        /// Follows the same flow as the x-axis dialog, for the list of y-axis properties.
        /// </summary>
        private void yAxisToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            DlgYAxisProperties props = new DlgYAxisProperties();
            MDIChild child = (MDIChild)ActiveMdiChild;
            props.axisProp = child.measurementList.viewingOptions.yAxisProperties;
            if (props.ShowDialog(this) == DialogResult.OK)
            {
                child.graph.zoomReset();
                child.measurementList.viewingOptions.yAxisProperties = props.axisProp;
            }
            child.updateView();
        }

        private void printToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            print(true);
        }

        /// <summary>
        /// Prints the active child's view with the page and printer settings stored in
        /// BasicSettings. With withDialog set, the user can change those settings first, and the
        /// changes are saved back.
        /// </summary>
        private void print(bool withDialog)
        {
            try
            {
                BasicSettings settings = BasicSettings.getInstance();
                PrintDocument doc = new PrintDocument();
                doc.PrintPage += new PrintPageEventHandler(document_PrintPage);
                doc.BeginPrint += new PrintEventHandler(document_BeginPrint);
                doc.DefaultPageSettings.Landscape = settings.PrintLandscape;
                doc.DefaultPageSettings.Color = settings.PrintColor;
                doc.DefaultPageSettings.Margins.Top = settings.PrintMarginTop;
                doc.DefaultPageSettings.Margins.Bottom = settings.PrintMarginBottom;
                doc.DefaultPageSettings.Margins.Left = settings.PrintMarginLeft;
                doc.DefaultPageSettings.Margins.Right = settings.PrintMarginRight;
                doc.PrinterSettings.Copies = settings.PrintCopies;
                doc.PrinterSettings.Collate = settings.PrintCollate;
                // PrintPrintRange is stored as an int and cast back to the PrintRange enum.
                doc.PrinterSettings.PrintRange = (PrintRange)settings.PrintPrintRange;
                // Stored page numbers outside the printer's MinimumPage to MaximumPage range are
                // not applied, which leaves the document's default.
                if (settings.PrintFromPage >= doc.PrinterSettings.MinimumPage && settings.PrintFromPage <= doc.PrinterSettings.MaximumPage)
                {
                    doc.PrinterSettings.FromPage = settings.PrintFromPage;
                }
                if (settings.PrintToPage >= doc.PrinterSettings.MinimumPage && settings.PrintToPage <= doc.PrinterSettings.MaximumPage)
                {
                    doc.PrinterSettings.ToPage = settings.PrintToPage;
                }
                // The stored printer is chosen only if it is still installed; otherwise the
                // default printer stays.
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                {
                    if (printerName == settings.PrinterName)
                    {
                        doc.PrinterSettings.PrinterName = printerName;
                        break;
                    }
                }
                // Paper sizes are searched on the chosen printer, so this step must follow the
                // printer selection.
                foreach (PaperSize size in doc.PrinterSettings.PaperSizes)
                {
                    // RawKind 0 is any custom size (under CUPS also A4, and a 0x0 size comes first): the printer's default stays
                    if (size.RawKind == settings.PrintPaperSizeRawKind && size.RawKind != 0)
                    {
                        doc.DefaultPageSettings.PaperSize = size;
                        break;
                    }
                }
                // The paper source is matched by RawKind in the same way; without a match, the
                // printer's default source stays.
                foreach (PaperSource source in doc.PrinterSettings.PaperSources)
                {
                    if (source.RawKind == settings.PrintPaperSourceRawKind)
                    {
                        doc.DefaultPageSettings.PaperSource = source;
                        break;
                    }
                }
                if (withDialog)
                {
                    // AllowSomePages and AllowCurrentPage enable the page-range choices that
                    // BeginPrint and PrintPage handle.
                    printDialog.Document = doc;
                    printDialog.AllowSomePages = true;
                    printDialog.AllowCurrentPage = true;
                    if (DialogResult.OK == printDialog.ShowDialog(this))
                    {
                        doc.Print();
                    }
                    // The comparison runs whether the dialog was confirmed or cancelled. It copies
                    // back every page and printer setting the dialog may have changed.
                    bool settingsChanged = false;
                    if (settings.PrintLandscape != doc.DefaultPageSettings.Landscape)
                    {
                        settingsChanged = true;
                        settings.PrintLandscape = doc.DefaultPageSettings.Landscape;
                    }
                    if (settings.PrintColor != doc.DefaultPageSettings.Color)
                    {
                        settingsChanged = true;
                        settings.PrintColor = doc.DefaultPageSettings.Color;
                    }
                    if (settings.PrintMarginTop != doc.DefaultPageSettings.Margins.Top)
                    {
                        settingsChanged = true;
                        settings.PrintMarginTop = doc.DefaultPageSettings.Margins.Top;
                    }
                    if (settings.PrintMarginBottom != doc.DefaultPageSettings.Margins.Bottom)
                    {
                        settingsChanged = true;
                        settings.PrintMarginBottom = doc.DefaultPageSettings.Margins.Bottom;
                    }
                    if (settings.PrintMarginLeft != doc.DefaultPageSettings.Margins.Left)
                    {
                        settingsChanged = true;
                        settings.PrintMarginLeft = doc.DefaultPageSettings.Margins.Left;
                    }
                    if (settings.PrintMarginRight != doc.DefaultPageSettings.Margins.Right)
                    {
                        settingsChanged = true;
                        settings.PrintMarginRight = doc.DefaultPageSettings.Margins.Right;
                    }
                    if (settings.PrintPaperSizeRawKind != doc.DefaultPageSettings.PaperSize.RawKind)
                    {
                        settingsChanged = true;
                        settings.PrintPaperSizeRawKind = doc.DefaultPageSettings.PaperSize.RawKind;
                    }
                    if (settings.PrintPaperSourceRawKind != doc.DefaultPageSettings.PaperSource.RawKind)
                    {
                        settingsChanged = true;
                        settings.PrintPaperSourceRawKind = doc.DefaultPageSettings.PaperSource.RawKind;
                    }
                    if (settings.PrintCopies != doc.PrinterSettings.Copies)
                    {
                        settingsChanged = true;
                        settings.PrintCopies = doc.PrinterSettings.Copies;
                    }
                    if (settings.PrintCollate != doc.PrinterSettings.Collate)
                    {
                        settingsChanged = true;
                        settings.PrintCollate = doc.PrinterSettings.Collate;
                    }
                    if (settings.PrintPrintRange != (int)doc.PrinterSettings.PrintRange)
                    {
                        settingsChanged = true;
                        settings.PrintPrintRange = (int)doc.PrinterSettings.PrintRange;
                    }
                    if (settings.PrintFromPage != doc.PrinterSettings.FromPage)
                    {
                        settingsChanged = true;
                        settings.PrintFromPage = doc.PrinterSettings.FromPage;
                    }
                    if (settings.PrintToPage != doc.PrinterSettings.ToPage)
                    {
                        settingsChanged = true;
                        settings.PrintToPage = doc.PrinterSettings.ToPage;
                    }
                    if (settings.PrinterName != doc.PrinterSettings.PrinterName)
                    {
                        settingsChanged = true;
                        settings.PrinterName = doc.PrinterSettings.PrinterName;
                    }
                    // The settings file is written only when at least one value differs.
                    if (settingsChanged)
                    {
                        BasicSettings.SerializeObject(settings);
                    }
                }
                else
                {
                    doc.Print();
                }
            }
            catch (Exception exc)
            {
                // Any failure while configuring or printing is shown in a message box titled with
                // the application title.
                MessageBox.Show(exc.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            }
        }

        /// <summary>
        /// Shows the print preview with the same stored settings as print, except that the stored
        /// printer name is not applied. Paper sizes and sources therefore come from the default
        /// printer, and nothing is saved back.
        /// </summary>
        private void printPreviewToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                BasicSettings settings = BasicSettings.getInstance();
                PrintDocument doc = new PrintDocument();
                doc.PrintPage += new PrintPageEventHandler(document_PrintPage);
                doc.BeginPrint += new PrintEventHandler(document_BeginPrint);
                doc.DefaultPageSettings.Landscape = settings.PrintLandscape;
                doc.DefaultPageSettings.Color = settings.PrintColor;
                doc.DefaultPageSettings.Margins.Top = settings.PrintMarginTop;
                doc.DefaultPageSettings.Margins.Bottom = settings.PrintMarginBottom;
                doc.DefaultPageSettings.Margins.Left = settings.PrintMarginLeft;
                doc.DefaultPageSettings.Margins.Right = settings.PrintMarginRight;
                doc.PrinterSettings.Copies = settings.PrintCopies;
                doc.PrinterSettings.Collate = settings.PrintCollate;
                doc.PrinterSettings.PrintRange = (PrintRange)settings.PrintPrintRange;
                if (settings.PrintFromPage >= doc.PrinterSettings.MinimumPage && settings.PrintFromPage <= doc.PrinterSettings.MaximumPage)
                {
                    doc.PrinterSettings.FromPage = settings.PrintFromPage;
                }
                if (settings.PrintToPage >= doc.PrinterSettings.MinimumPage && settings.PrintToPage <= doc.PrinterSettings.MaximumPage)
                {
                    doc.PrinterSettings.ToPage = settings.PrintToPage;
                }
                foreach (PaperSize size in doc.PrinterSettings.PaperSizes)
                {
                    // RawKind 0 is any custom size (under CUPS also A4, and a 0x0 size comes first): the printer's default stays
                    if (size.RawKind == settings.PrintPaperSizeRawKind && size.RawKind != 0)
                    {
                        doc.DefaultPageSettings.PaperSize = size;
                        break;
                    }
                }
                foreach (PaperSource source in doc.PrinterSettings.PaperSources)
                {
                    if (source.RawKind == settings.PrintPaperSourceRawKind)
                    {
                        doc.DefaultPageSettings.PaperSource = source;
                        break;
                    }
                }

                // The preview uses the same BeginPrint and PrintPage handlers, so its pages are
                // laid out like the printed ones.
                printPreviewDialog.Document = doc;
                printPreviewDialog.ShowDialog(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            }
        }

        /// <summary>
        /// Resets the paging state at the start of each print or preview run.
        /// </summary>
        private void document_BeginPrint(object sender, PrintEventArgs e)
        {
            try
            {
                // Clearing pageStructure makes the first PrintPage call rebuild it for the current
                // page size, header and footer.
                pageStructure = null;
                PrintDocument doc = (PrintDocument)sender;
                // Set current page
                if (PrintRange.CurrentPage == doc.PrinterSettings.PrintRange)
                {
                    // The current-page choice prints page 1, the graphics page.
                    currentPage = 1;
                }
                else if (PrintRange.SomePages == doc.PrinterSettings.PrintRange)
                {
                    // The some-pages choice starts at the chosen FromPage.
                    currentPage = doc.PrinterSettings.FromPage;
                }
                else if (PrintRange.AllPages == doc.PrinterSettings.PrintRange)
                {
                    currentPage = 1;
                }
                else
                {
                    // Any other range, such as a selection, cancels the job.
                    e.Cancel = true;
                }
            }
            catch (Exception exc)
            {
                e.Cancel = true;
                MessageBox.Show(exc.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            }
        }

        /// <summary>
        /// Prints one page per call. BuildPageStructure runs once per job, and PrintPages advances
        /// currentPage and sets HasMorePages.
        /// </summary>
        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                // Without an active child, the handler returns without drawing.
                if (ActiveMdiChild == null)
                {
                    return;
                }
                MDIChild child = (MDIChild)ActiveMdiChild;
                // create array with page structure
                if (pageStructure == null)
                {
                    BuildPageStructure(child, e);
                }
                // Print Document
                PrintDocument doc = (PrintDocument)sender;
                if (PrintRange.CurrentPage == doc.PrinterSettings.PrintRange)
                {
                    // With lastPage set to 1, a single page is printed.
                    PrintPages(child, e, 1);
                }
                else if (PrintRange.SomePages == doc.PrinterSettings.PrintRange)
                {
                    // ToPage is clamped to the real page count: with 4 pages and ToPage 9,
                    // printing stops after page 4.
                    int lastPage = GetTotalPageCount();
                    if (doc.PrinterSettings.ToPage > lastPage)
                    {
                        PrintPages(child, e, lastPage);
                    }
                    else
                    {
                        PrintPages(child, e, doc.PrinterSettings.ToPage);
                    }
                }
                else if (PrintRange.AllPages == doc.PrinterSettings.PrintRange)
                {
                    PrintPages(child, e, GetTotalPageCount());
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception exc)
            {
                e.Cancel = true;
                MessageBox.Show(exc.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            }

        }

        /// <summary>
        /// Fills pageStructure with the first page and page count of the graphics, legend and
        /// comment parts. It measures header and footer heights and counts pages by dry runs on a
        /// scratch bitmap. It also sets the header, footer and main rectangles that PrintPages
        /// reuses.
        /// </summary>
        private void BuildPageStructure(MDIChild child, PrintPageEventArgs e)
        {
            // Create array with page structure:
            // per part the first page and the page count
            pageStructure = new int[3, 2];

            // (1) GRAPHICS: one page
            pageStructure[0, 0] = 1;
            // The graphics part always takes exactly one page.
            pageStructure[0, 1] = 1;

            // Measure the heights of header and footer
            Bitmap bitmap = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
            // Measuring draws on an offscreen bitmap, so nothing reaches the printer.
            Graphics graph = Graphics.FromImage(bitmap);
            PrintPageEventArgs pageStatic;
            RichTextBoxPrint printText = new RichTextBoxPrint();
            int headerHeight = 0;
            int footerHeight = 0;
            for (int part = 0; part < 2; part++)
            {
                int height = 0;
                int printed = 0;
                if (part == 0)
                {
                    printText.Rtf = child.measurementList.header;
                }
                else
                {
                    printText.Rtf = child.measurementList.footer;
                }
                // An empty header or footer has TextLength 0, so neither loop below runs and its
                // height stays 0.
                if (printText.TextLength > 0)
                {
                    // A short line of 4-point text is appended to any non-empty header or footer
                    // before measuring.
                    printText.AppendTextAsRtf("\nx", new Font("Arial", 4f));
                }
                // enlarge until the text fits, at most a third of the page
                while (printed < printText.TextLength && height <= e.MarginBounds.Height / 3)
                {
                    // Height grows in steps of 10, so a header needing 24 units stops growing at
                    // 30. The loop also stops once height exceeds a third of the margin height,
                    // which caps a long header.
                    height += 10;
                    Rectangle rect = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, e.MarginBounds.Width, height);
                    pageStatic = new PrintPageEventArgs(graph, rect, e.PageBounds, e.PageSettings);
                    printed = printText.Print(0, printText.TextLength, pageStatic, 0);
                }
                // shrink while the text still fits
                while (printed >= printText.TextLength && height > 0)
                {
                    // Shrinking by one unit ends at the first height that no longer holds every
                    // character. If 24 is the smallest fitting height, the loop stops at 23, where
                    // the tail (the appended small line) is cut off.
                    height--;
                    Rectangle rect = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, e.MarginBounds.Width, height);
                    pageStatic = new PrintPageEventArgs(graph, rect, e.PageBounds, e.PageSettings);
                    printed = printText.Print(0, printText.TextLength, pageStatic, 0);
                }
                if (part == 0)
                {
                    headerHeight = height;
                }
                else
                {
                    footerHeight = height;
                }
            }
            // The main area is the margin area minus the header and footer heights. The header
            // sits at the top of the margins and the footer at the bottom.
            main_margin = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y + headerHeight, e.MarginBounds.Width, e.MarginBounds.Height - (headerHeight + footerHeight));
            header_margin = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, e.MarginBounds.Width, headerHeight);
            footer_margin = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y + e.MarginBounds.Height - footerHeight, e.MarginBounds.Width, footerHeight);
            // Legend and comment pages are counted in the main area, the same rectangle PrintPages
            // draws them into.
            pageStatic = new PrintPageEventArgs(graph, main_margin, e.PageBounds, e.PageSettings);

            // (2) LEGEND
            pageStructure[1, 0] = (pageStructure[0, 0] + pageStructure[0, 1]);
            // The legend starts on the page after the graphics, which is page 2.
            pageStructure[1, 1] = 0;
            DlgLegendView legView = new DlgLegendView();
            legView.measurementList = child.measurementList;
            int datapointer = 0;
            while (-1 != datapointer)
            {
                // The count is incremented before each PrintView call, so the legend always takes
                // at least one page. PrintView returns the position to continue from, or -1 when
                // done.
                pageStructure[1, 1]++;
                datapointer = legView.PrintView(pageStatic, datapointer);
            }

            // (3) INFOTEXT
            pageStructure[2, 0] = (pageStructure[1, 0] + pageStructure[1, 1]);
            pageStructure[2, 1] = 0;
            // A blank or whitespace-only comment adds no pages.
            if (!string.IsNullOrEmpty(child.measurementList.comment.Trim()))
            {
                RichTextBoxPrint printInfoTxt = new RichTextBoxPrint();
                printInfoTxt.Rtf = child.measurementList.comment;
                int textpointer = 0;
                while (textpointer < printInfoTxt.TextLength)
                {
                    pageStructure[2, 1]++;
                    // Print returns the index after the last character that fit, so each pass
                    // counts one page.
                    textpointer = printInfoTxt.Print(textpointer, printInfoTxt.TextLength, pageStatic, 0);
                }
            }
        }


        /// <summary>
        /// With graphics 1, legend 2 and comment 1 pages, this returns 4.
        /// </summary>
        private int GetTotalPageCount()
        {
            // total page count = sum of the page counts of all parts
            int i = 0;
            for (int j = 0; j < pageStructure.GetLength(0); j++)
            {
                i += pageStructure[j, 1];
            }
            return i;
        }

        /// <summary>
        /// Draws currentPage by finding its part and its page within that part, then advances
        /// currentPage toward lastPage.
        /// </summary>
        private void PrintPages(MDIChild child, PrintPageEventArgs e, int lastPage)
        {
            int focuspart = 0;
            int focusrel = 0;
            int sum = 0;
            for (int i = 0; i < pageStructure.GetLength(0); i++)
            {
                // search for the printable part of the current page
                if (currentPage <= sum + pageStructure[i, 1])
                {
                    focuspart = i;
                    focusrel = currentPage - sum - 1;
                    break;
                }
                sum += pageStructure[i, 1];
            }
            // Mono's printer surface takes text coordinates as points, not 1/100 inch: text comes out too large and
            // off its place, text laid into a rectangle is clipped away. So the page is drawn on a bitmap (300 dpi),
            // as the preview draws it, and printed as an image; a square one, as Mono's PageBounds stay portrait in landscape.
            int side = Math.Max(e.PageBounds.Width, e.PageBounds.Height);
            // Three times the page size, at 100 units per inch, gives 300 dpi. ScaleTransform lets
            // the drawing code keep working in page units.
            Bitmap pageImage = new Bitmap(side * 3, side * 3);
            Graphics pageGraphics = Graphics.FromImage(pageImage);
            pageGraphics.ScaleTransform(3, 3);
            PrintPageEventArgs pageHeader = new PrintPageEventArgs(pageGraphics, this.header_margin, e.PageBounds, e.PageSettings);
            PrintPageEventArgs pageFooter = new PrintPageEventArgs(pageGraphics, this.footer_margin, e.PageBounds, e.PageSettings);
            PrintPageEventArgs pageMain = new PrintPageEventArgs(pageGraphics, this.main_margin, e.PageBounds, e.PageSettings);
            // print header
            RichTextBoxPrint printHeader = new RichTextBoxPrint();
            printHeader.Rtf = child.measurementList.header;
            // Header and footer are drawn on every page. The final argument is 1 here and 0 in the
            // measuring passes.
            printHeader.Print(0, printHeader.TextLength, pageHeader, 1);
            // print footer
            RichTextBoxPrint printFooter = new RichTextBoxPrint();
            printFooter.Rtf = child.measurementList.footer;
            printFooter.Print(0, printFooter.TextLength, pageFooter, 1);
            // print main page
            if (focuspart == 0)
            {
                // print graphics
                child.PrintView(pageMain, 0);
            }
            else if (focuspart == 1)
            {
                // print legend
                DlgLegendView legView = new DlgLegendView();
                legView.measurementList = child.measurementList;
                int datapointer = 0;
                // Earlier legend pages are replayed on a scratch bitmap only to advance
                // datapointer to the start of this page.
                if (0 < focusrel)
                {
                    Bitmap bitmap = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
                    Graphics graph = Graphics.FromImage(bitmap);
                    PrintPageEventArgs pageMainStatic = new PrintPageEventArgs(graph, pageMain.MarginBounds, pageMain.PageBounds, pageMain.PageSettings);
                    for (int i = 0; i < focusrel; i++)
                    {
                        datapointer = legView.PrintView(pageMainStatic, datapointer);
                    }
                }
                legView.PrintView(pageMain, datapointer);
            }
            else if (focuspart == 2)
            {
                // print comment
                RichTextBoxPrint printInfoTxt = new RichTextBoxPrint();
                printInfoTxt.Rtf = child.measurementList.comment;
                int datapointer = 0;
                if (0 < focusrel)
                {
                    // Skip to the focusresl page
                    for (int i = 0; i < focusrel; i++)
                    {
                        // Skipping uses 0 as the last argument, the mode used for measuring, so
                        // only datapointer moves forward.
                        datapointer = printInfoTxt.Print(datapointer, printInfoTxt.TextLength, pageMain, 0);
                    }
                }
                printInfoTxt.Print(datapointer, printInfoTxt.TextLength, pageMain, 1);
            }
            else
            {
                // A page beyond all parts cancels the job and sets currentPage to lastPage, so
                // HasMorePages becomes false.
                e.Cancel = true;
                currentPage = lastPage;
            }
            // The 300-dpi bitmap is drawn scaled back to side by side page units on the printer
            // surface.
            e.Graphics.DrawImage(pageImage, 0, 0, side, side);
            pageGraphics.Dispose();
            pageImage.Dispose();


            // HasMorePages makes the PrintDocument call PrintPage again for the next page.
            if (currentPage < lastPage)
            {
                e.HasMorePages = true;
                currentPage++;
            }
            else
            {
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Creates a calculated channel through its dialog. After OK, the channel properties dialog
        /// opens on the same list, and on OK its list replaces the child's.
        /// </summary>
        private void calcChannelToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            MDIChild child = (MDIChild)ActiveMdiChild;
            DlgCalcChannelProperties dlgc = new DlgCalcChannelProperties(child.measurementList);
            if (dlgc.ShowDialog(this) == DialogResult.OK)
            {
                child.updateView();
                DlgChannelProperties dlg = new DlgChannelProperties();
                dlg.measurementList = child.measurementList;
                dlg.graph = child.graph;
                dlg.isOnlineMode = child.isOnlineMode;
                if (dlg.ShowDialog() == DialogResult.OK)
                    child.measurementList = dlg.measurementList;
                child.updateView();
            }
        }
    }

}
