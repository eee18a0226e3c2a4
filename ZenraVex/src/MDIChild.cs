/*
 * Hosts one measurement document in an MDI child window: the main area shows one of four views
 * (graph or scope, value, gauge, bar graph) and the lower strip shows the legend next to either
 * the cursor analysis or the record control. updateView rebuilds the channel list from every
 * measurement in the MeasurementList, adds overlay channels from a scope file in scope view, and
 * pushes channels and viewing options into all views. updateViewData is the lighter refresh used
 * while data streams in. Each pass locks every measurement's channels before reading them and
 * unlocks them afterwards. Unsaved changes are detected by comparing an XML snapshot of the list,
 * and closing prompts to save.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Utilities;
using ZenraVex.DataClasses;
using ZenraVex.ViewClasses;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Drawing.Printing;
using ZedGraph;
using Khendys.Controls;

namespace ZenraVex
{
    public partial class MDIChild : Form
    {
        public enum ViewType { eGraph, eScope, eValue, eBarGraph, eGauge };
        public enum OnlineModeType { 
            eOffline = 0, 
            eOnlineMeasure = 1, 
            eOnlinePointMeasure = 2, 
            eOnlineProjectMeasure = 3 
        };

        private ViewClasses.CtrlGraph graphView = new ZenraVex.ViewClasses.CtrlGraph();
        /// <summary>
        /// One Analyse instance, handed to both graphView and ctrlChannelAnalyse in the
        /// constructor, so the cursor analysis and the graph work on the same channels, viewing
        /// options and start time.
        /// </summary>
        private Utilities.Analyse analyseObj = new ZenraVex.Utilities.Analyse();
        private ViewClasses.CtrlValueView valueView = new ZenraVex.ViewClasses.CtrlValueView();
        private ViewClasses.CtrlGaugeView gaugeView = new ZenraVex.ViewClasses.CtrlGaugeView();
        private ViewClasses.CtrlBarGraphView barGraphView = new ZenraVex.ViewClasses.CtrlBarGraphView();

        /// <summary>
        /// Channels taken from the newest or configured scope file; rebuilt by updateView and
        /// appended again by each updateViewData while scope view is active.
        /// </summary>
        private List<Channel> scope_ch_list = new List<Channel>();

        // MEMO:
        // - changeDetectionCopy speichert den Zustand vom Laden bzw. letzten Speichern
        // - HasChanges wird benutzt beim Schließen vom MDIChild
        private string m_changeDetectionCopy;

        // holds the complete data
        private MeasurementList m_measurementList;
        // holds the complete data loaded from file
        private MeasurementList m_measurementListLoadCopy;

        // filename containing data
        private string m_filename = "";

        /// <summary>
        /// Once set, the setter keeps a clone of the list as it was before the first unsaved
        /// change, exposed through measurementListLoadCopy.
        /// </summary>
        private bool m_originalFileNotSaved; // false if measurementList stands
        public bool originalFileNotSaved 
        {
            get { return m_originalFileNotSaved; }
            // A clone is taken only on the false-to-true transition, so later sets to true keep
            // the first snapshot; m_measurementList must be non-null at that moment.
            set { 
                if (m_originalFileNotSaved == false) {
                    if (value == true) {
                        m_measurementListLoadCopy = (MeasurementList)m_measurementList.Clone();
                    }
                }
                m_originalFileNotSaved = value;
            }
        }

        private OnlineModeType m_OnlineMode = OnlineModeType.eOffline;
        private bool m_isPauseMode = false;

        /// <summary>
        /// Set only by CloseWithoutSave; makes MDIChild_FormClosing return at once, skipping the
        /// prompts and the OnChildWindowClose notification.
        /// </summary>
        private bool closeWithoutSave;

        public MDIChild()
        {
            InitializeComponent();

            graphView.Dock = DockStyle.Fill;
            valueView.Dock = DockStyle.Fill;
            gaugeView.Dock = DockStyle.Fill;
            barGraphView.Dock = DockStyle.Fill;
            // set same Analyse object
            graphView.analyseObj = analyseObj;
            graphView.mdiChild = this;
            ctrlLegend.mdiChild = this;
            ctrlChannelAnalyse.mdiChild = this;
            // set same Analyse object
            ctrlChannelAnalyse.analyseObj = analyseObj;

            // Parents graphView in the upper panel; the updateView this triggers returns early
            // because no MeasurementList is set yet.
            changeView(ViewType.eGraph);
        }

        public ViewClasses.CtrlGraph graph { get { return graphView; } }

        /// <summary>
        /// Rebuilds every view from the current list. In offline mode, if graphView is not the
        /// shown view, it switches to graph; so offline only graph or scope can stay shown, e.g. an
        /// offline value view is replaced by the graph. That switch calls updateView again, and the
        /// nested call finds graphView parented and does not switch again.
        /// </summary>
        public void updateView()
        {
            if (m_measurementList == null)
                return;

            List<Channel> channels = new List<Channel>();
            // set channellist
            foreach (Measurement m in m_measurementList.measurements) {
                // Each measurement stays locked until the unlock loop at the end of this method.
                List<Channel> l = m.LockChannels(); // fetch channels array with channel.LockObj
                foreach (Channel ch in l)
                    channels.Add(ch);
            }

            // if we get no data: show graphView only
            if (!this.isOnlineMode && this.graphView.Parent == null)
                this.changeView(ViewType.eGraph);
                        
            // if online: show cursor only when need to record
            if (m_OnlineMode == OnlineModeType.eOnlinePointMeasure
                || m_OnlineMode == OnlineModeType.eOnlineProjectMeasure) {
                // In point or project measurement the record control fills the strip while
                // running; when paused, cursor analysis is shown only if the cursor setting is on,
                // otherwise both are hidden. In all other modes analysis follows the cursor
                // setting alone.
                if (!isPauseMode) {
                    // show cursor and hide analyse
                    ctrlChannelAnalyse.Visible = false;

                    ctrlRec.Visible = true;
                    ctrlRec.Dock = DockStyle.Fill;
                    ctrlRec.Focus();
                } else {
                    // cursor on pause visible
                    if (BasicSettings.getInstance().cursorVisible) {
                        // show analyse and hide cursor
                        ctrlChannelAnalyse.Visible = true;
                        ctrlChannelAnalyse.Dock = DockStyle.Fill;

                        ctrlRec.Visible = false;
                    } else {
                        ctrlChannelAnalyse.Visible = false;
                        ctrlRec.Visible = false;
                    }
                }
            } else {
                // show analyse if cursor is selected, hide otherwise
                if (!BasicSettings.getInstance().cursorVisible) {
                    ctrlChannelAnalyse.Visible = false;
                    ctrlRec.Visible = false;
                } else {
                    ctrlChannelAnalyse.Visible = true;
                    ctrlChannelAnalyse.Dock = DockStyle.Fill;
                    ctrlRec.Visible = false;
                }
            }

            /* Scope */

            scope_ch_list.Clear();
            // Scope overlay: reads a stored MeasurementList and adds its first measurement's
            // channels on top of the live ones.
            if (this.GetCurrentViewType() == ViewType.eScope)
            {
                // find last measurement or current .sceo def. in viewingOptions
                string path = m_measurementList.viewingOptions.ScopeMeasurementFile;
                // An empty ScopeMeasurementFile means pick the most recently written *.sceo or
                // *.scpo file in the scope directory.
                if (path.Length == 0)
                {
                    // Starts at DateTime's default value, so the first readable file always wins
                    // the comparison and later files replace it only if newer; with no files path
                    // stays empty.
                    DateTime fd = new DateTime();
                    string dir = GetScopeFilePath();
                    List<string> filesArray = new List<string>();
                    // try to load scope data with new Filename; a folder that is gone gives no files
                    if (Directory.Exists(dir))
                    {
                        filesArray.AddRange(Directory.GetFiles(dir, "*.sceo"));
                        filesArray.AddRange(Directory.GetFiles(dir, "*.scpo"));
                    }
                    for (int i = 0; i < filesArray.Count; ++i)
                    {
                        try
                        {
                            DateTime curdate = File.GetLastWriteTime(filesArray[i]);
                            // A file whose write time cannot be read is skipped by the empty
                            // catch.
                            if (fd < curdate)
                            {
                                fd = curdate;
                                path = filesArray[i];
                            }
                        }
                        catch (System.Exception)
                        {
                            // ignore
                        }
                    }
                }
                else
                {
                    // A configured name is relative to the scope directory, e.g. "run.sceo"
                    // becomes directory + "\run.sceo".
                    path = GetScopeFilePath() + "\\" + path;
                }

                // deserialize file
                MeasurementList scope_ml = null;
                try
                {
                    // Any failure to read or parse the file leaves scope_ml null, so no scope
                    // channels are added.
                    scope_ml = (MeasurementList)(SerializationHelper.DeserializeObject(
                        typeof(MeasurementList), path, false, true, true));
                }
                catch (System.Exception) { }
                if (scope_ml != null && scope_ml.measurements.Count >= 1)
                {
                    // Count of live channels, added to each scope channel's priority so scope
                    // channels rank after all of them.
                    int m = channels.Count; // all
                    foreach (Channel ch in scope_ml.measurements[0].channels)
                    {
                        // A negative index means no fitting y-axis exists, and that channel is
                        // left out of the overlay.
                        int index = m_measurementList.viewingOptions.GetBestYAxisIndex(
                            ch, scope_ml.measurements[0]);
                        if (index >= 0)
                        {
                            ch.viewingOptions.yAxis = index;

                            // calc new Scope chA
                            string short_name = ch.short_name.Substring(1);
                            // Drops the first character of the short name and prefixes "S", e.g.
                            // "A1" becomes "SA1".
                            ch.short_name = "S" + short_name;
                            ch.viewingOptions.priority += m; // higher priority
                            // Same colour with alpha 100 of 255, so the overlay is drawn
                            // semi-transparent.
                            ch.viewingOptions.color = System.Drawing.Color.FromArgb(100, ch.viewingOptions.color);
                            scope_ch_list.Add(ch);
                        }
                    }
                }

                channels.AddRange(scope_ch_list);
            }

            // Every view gets the same List instance built above, including scope channels.
            graphView.channels = channels;
            analyseObj.channels = channels;
            analyseObj.viewingOptions = measurementList.viewingOptions;
            // starttime for graph totaltime calculation
            if (m_measurementList.measurements.Count > 0)
                analyseObj.StartTime = m_measurementList.measurements[0].dateTime;
            graphView.viewingOptions = measurementList.viewingOptions;
            if (m_measurementList.measurements.Count > 0)
                graphView.title = m_measurementList.measurements[0].name;
            graphView.updateView();

            valueView.channels = channels;
            valueView.viewingOptions = measurementList.viewingOptions;
            valueView.updateView();

            gaugeView.channels = channels;
            gaugeView.viewingOptions = measurementList.viewingOptions;
            gaugeView.updateView();

            barGraphView.channels = channels;
            barGraphView.viewingOptions = measurementList.viewingOptions;
            barGraphView.updateView();

            ctrlChannelAnalyse.channels = channels;
            ctrlChannelAnalyse.viewingOptions = measurementList.viewingOptions;
            ctrlChannelAnalyse.updateView();

            ctrlLegend.channels = channels;
            ctrlLegend.viewingOptions = measurementList.viewingOptions;
            ctrlLegend.measurement = (measurementList.measurements.Count > 0) ? measurementList.measurements[0] : null;
            ctrlLegend.isOnlineMode = this.isOnlineMode;

            ExRichTextBox rtf = new ExRichTextBox();
            rtf.Rtf = measurementList.comment;
            // The short comment is the plain text up to the first line break, e.g. "Test\nmore"
            // gives "Test"; if the text starts with a break or has none, the whole text is used.
            int comment_pos = rtf.Text.IndexOfAny(new char[] { '\n', '\r' });
            if (comment_pos > 0)
                ctrlLegend.shortComment = rtf.Text.Substring(0, comment_pos);
            else
                ctrlLegend.shortComment = rtf.Text;
            
            ctrlLegend.updateView();

            ctrlRec.measurement = (measurementList.measurements.Count > 0) ? measurementList.measurements[0] : null;
            ctrlRec.updateView();

            // With both right-hand controls hidden the splitter is pushed to the right edge so the
            // legend takes the full width.
            if (ctrlRec.Visible == false && ctrlChannelAnalyse.Visible == false
                && this.splitContainerLegend.SplitterDistance < this.splitContainerLegend.Width - this.splitContainerLegend.SplitterWidth) {
                this.splitContainerLegend.SplitterDistance = this.splitContainerLegend.Width - this.splitContainerLegend.SplitterWidth;
            } else {
                // By operator precedence this reads: record control visible, or analysis visible
                // with the splitter within 50 pixels of the right edge; a splitter the user moved
                // further left is then kept.
                if (ctrlRec.Visible == true || ctrlChannelAnalyse.Visible == true
                    && this.splitContainerLegend.SplitterDistance >= this.splitContainerLegend.Width - 50) {
                    // Gives the legend three quarters of the width, e.g. width 800 gives distance
                    // 600.
                    this.splitContainerLegend.SplitterDistance = this.splitContainerLegend.Width / 4 * 3;
                }
            }

            // Releases the locks taken by LockChannels above; each measurement is locked exactly
            // once per pass.
            foreach (Measurement m in m_measurementList.measurements) {
                m.UnlockChannels(); // we use the array only here: so unlock it
            }
        }
        public void graphCursorMoved()
        {
            ctrlChannelAnalyse.updateViewData();
        }
        /// <summary>
        /// Live refresh without re-reading settings or scope files; reuses scope_ch_list from the
        /// last updateView.
        /// </summary>
        public void updateViewData()
        {
            List<Channel> channels = new List<Channel>(); 
            List<Channel> l = null;
            foreach (Measurement m in m_measurementList.measurements) {
                // If any lock fails, the locks already taken are released and the whole refresh is
                // skipped.
                l = m.TryLockChannels(); // instead of LockChannels() to prevent deadlock
                if (l != null) {
                    foreach (Channel ch in l)
                        channels.Add(ch);
                }
                else {
                    // Unlocks only the measurements before the failed one, e.g. with three
                    // measurements where the second fails, only the first is unlocked.
                    foreach (Measurement u in m_measurementList.measurements) {
                        if (object.ReferenceEquals(u, m))
                            break;
                        u.UnlockChannels();
                    }
                    return; // try again on next update
                }
            }

            // updated scope?
            if (this.GetCurrentViewType() == ViewType.eScope
                && this.scope_ch_list.Count > 0)
            {
                channels.AddRange(this.scope_ch_list);
            }

            // Update GUI elements
            // Only update graph if performance is OK
            if (this.MdiParent is ZenraVex.MDIParent && ((ZenraVex.MDIParent)this.MdiParent).IsOnlineUpdatePerformanceBad == false)
            {
                // The graph is refreshed only when the parent window is an MDIParent reporting
                // acceptable update performance; the other views always refresh.
                graphView.channels = channels;
                graphView.updateViewData();
            }

            valueView.channels = channels;
            valueView.updateViewData();

            gaugeView.channels = channels;
            gaugeView.updateViewData();

            barGraphView.channels = channels;
            barGraphView.updateViewData();

            ctrlLegend.updateViewData();
            ctrlRec.updateViewData();

            foreach (Measurement m in m_measurementList.measurements) {
                m.UnlockChannels(); // we use the array only here: so unlock it 
            }
        }

        /// <summary>
        /// Stores the XML form of the whole list as the baseline for HasChanges; it must run after
        /// each load or save, because HasChanges compares against the last stored string.
        /// </summary>
        public void CreateChangeDetectionCopy()
        {
            // creates a copy (string) of the actual measurementList
            // is used to find out if there are changes to the actual loaded file
            XmlSerializer s = new XmlSerializer(m_measurementList.GetType());
            StringWriter writer = new StringWriter();
            s.Serialize(writer, m_measurementList);
            this.m_changeDetectionCopy = writer.GetStringBuilder().ToString();
        }

        public void CopyGraphToClipboard()
        {
            // ZedGraph's Copy sets the clipboard from a second thread, which Mono ignores
            Clipboard.SetImage(graphView.Graph.GetImage());
        }


        /// <summary>
        /// Prints one page and returns the larger of the next-row values from legend and analysis,
        /// which the caller passes back as nextRow for the following page.
        /// </summary>
        public int PrintView(PrintPageEventArgs e, int nextRow)
        {
            int next1 = 0, next2 = 0;

            // Legend area is 70% of the margin width and 30% of its height, e.g. margins of 1000
            // by 800 give 700 by 240 and leave 1000 by 560 for the chart.
            int legend_width = e.MarginBounds.Width * 7 / 10;
            int legend_height = e.MarginBounds.Height * 3 / 10;

            // Only the first page (nextRow 0) carries the chart; later pages give the legend the
            // full height.
            if (nextRow == 0)
            {
                /* Print Chart in the upper part of the page */
                MasterPane mp = graphView.Graph.MasterPane;

                // Remove dummy scrollbar size gap from right side of master pane
                RectangleF newRect = mp.Rect;
                newRect.X = e.MarginBounds.X;
                newRect.Y = e.MarginBounds.Y;
                newRect.Width = e.MarginBounds.Width;
                newRect.Height = e.MarginBounds.Height - legend_height;
                RectangleF oldRect = mp.Rect;
                // The chart's pane rectangle is swapped to the print area for layout and drawing,
                // then restored and laid out again for the screen.
                mp.Rect = newRect;
                mp.DoLayout(e.Graphics);
                mp.Draw(e.Graphics);
                mp.Rect = oldRect;

                // Refresh
                mp.DoLayout(e.Graphics);
                this.Invalidate();

                /* Print Legend at the bottom of the page */

                Rectangle pos1 = e.MarginBounds;
                pos1.X = e.MarginBounds.X;
                // Legend sits at the bottom of the margin box, one pixel inside it.
                pos1.Y = e.MarginBounds.Bottom - legend_height - 1;
                pos1.Width = legend_width;
                pos1.Height = legend_height - 1;

                next1 = ctrlLegend.PrintView(e, pos1, nextRow, m_measurementList);

                // Analysis takes the remaining 30% of the width to the right of the legend.
                pos1.X = e.MarginBounds.X + legend_width;
                pos1.Width = e.MarginBounds.Width - legend_width - 1;
                // Only print if visible. Otherwise this would overwrite the Legend
                if (ctrlChannelAnalyse.Visible)
                    next2 = ctrlChannelAnalyse.PrintView(e, pos1, nextRow, m_measurementList);
            }
            else
            {
                /* Print Legend in the upper part of the page */

                Rectangle pos1 = e.MarginBounds;
                // Continuation pages: legend and analysis start at the top and use the whole
                // margin height.
                pos1.X = e.MarginBounds.X;
                pos1.Y = e.MarginBounds.Y;
                pos1.Width = legend_width;
                pos1.Height = e.MarginBounds.Height;

                next1 = ctrlLegend.PrintView(e, pos1, nextRow, m_measurementList);

                pos1.X = e.MarginBounds.X + legend_width;
                pos1.Width = e.MarginBounds.Width - legend_width - 1;
                // Only print if visible. Otherwise this would overwrite the Legend
                if (ctrlChannelAnalyse.Visible)
                    next2 = ctrlChannelAnalyse.PrintView(e, pos1, nextRow, m_measurementList);
            }

            // Whichever control still has more rows to print decides the returned row.
            if(next1>next2) return next1;
            return next2;
        }

        // Accesor-Definitions
        public MeasurementList measurementList { 
            // Setting the list refreshes all views right away.
            set { 
                m_measurementList = value;
                updateView();
            } 
            get { return m_measurementList; } 
        }
        public MeasurementList measurementListLoadCopy { get { return m_measurementListLoadCopy; } }
        public string filename { 
            set { m_filename = value; } 
            get { return m_filename; } 
        }
        public bool isOnlineMode { get { return (m_OnlineMode != OnlineModeType.eOffline); } }
        public MDIChild.OnlineModeType OnlineMode {
            // Switching from online to offline writes the backing field directly, so no load copy
            // is cloned on this path.
            set {
                // set for file name changes
                if (isOnlineMode == true && value == OnlineModeType.eOffline)
                    m_originalFileNotSaved = true;

                m_OnlineMode = value;
            }
            get {
                return m_OnlineMode;
            }
        }
        public bool isPauseMode {
            set {
                m_isPauseMode = value;
            }
            get {
                return m_isPauseMode;
            }
        }
        // Event-Handler
        private void MDIChild_Load(object sender, System.EventArgs e)
        {
            // language-title
            setTitelText();
            updateView();
        }

        /// <summary>
        /// Uses the file name, with a read-only marker from the string table if the file is not
        /// writable; without a file name the first measurement's name is used.
        /// </summary>
        public void setTitelText()
        {
            // overwrite the title with the filename
            if (filename.Length > 0) {
                this.Text = filename;
                if(!SerializationHelper.IsWriteAble(filename)) 
                {
                    this.Text += " [ " + StringLoader.getInstance().LoadString("KEY_READONLY") + "]";
                }
            } else if (measurementList.measurements.Count > 0) {
                this.Text = measurementList.measurements[0].name;
            }
        }

        /// <summary>
        /// Compares a fresh XML serialization of the list with the snapshot from
        /// CreateChangeDetectionCopy; returns true when both are null.
        /// </summary>
        public bool HasChanges()
        {
            // neither measurementList nor copy: treat as changed
            if (m_measurementList == null && m_changeDetectionCopy == null)
                return true;

            // serialize the complete measurementList
            XmlSerializer s = new XmlSerializer(m_measurementList.GetType());
            StringWriter writer = new StringWriter();
            s.Serialize(writer, m_measurementList);
            string serializedList = writer.GetStringBuilder().ToString();
            // compare with changeDetectionCopy
            if (!m_changeDetectionCopy.Equals(serializedList)) {
                // A detected difference also marks the list as no longer original.
                m_measurementList.original = false;
                return true;
            }
            // no changes
            return false;
        }

        /// <summary>
        /// Sets the flag before Close so the closing handler lets the window go without prompting.
        /// </summary>
        public void CloseWithoutSave() {
            closeWithoutSave = true;
            Close();
        }

        /// <summary>
        /// Online windows can't be closed; offline ones with changes or an unsaved original get a
        /// Yes/No/Cancel prompt.
        /// </summary>
        private void MDIChild_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (closeWithoutSave == true)
                return;

            StringLoader slLoader = StringLoader.getInstance();

            // forbid close the window if there is an onlineMeasurement running
            if (isOnlineMode) {
                // e.Cancel keeps the window open; nothing is saved.
                MessageBox.Show(slLoader.LoadString("KEY_ERROR_STILL_ONLINE"), slLoader.LoadString("KEY_APPLICATION_TITLE"));
                e.Cancel = true; // stay open, do NOT save
            } else if(this.HasChanges() || originalFileNotSaved) {// offline-mode
                DialogResult dr = MessageBox.Show(
                    String.Format(slLoader.LoadString("KEY_DATA_NOT_SAVED"), this.Text), 
                    slLoader.LoadString("KEY_APPLICATION_TITLE"), 
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.None,
                    MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Cancel) {
                    e.Cancel = true;
                    // stay open, do NOT save
                } else if (dr == DialogResult.Yes) {
                    // Yes saves through the parent; a failed save cancels the close.
                    if (this.MdiParent is MDIParent)
                        e.Cancel = !((MDIParent)this.MdiParent).saveChildWindow(this, false); // then check for age dialog: saveSuccess == false
                    // let window die
                } else if (dr == DialogResult.No) {
                    // No discards the changes: any temporary file is closed, deleted and its path
                    // cleared.
                    if (!String.IsNullOrEmpty(this.temporaryFilePath)) {
                        // close temporary file
                        SerializationHelper.CloseFile(this.temporaryFilePath);

                        TemporaryFileHelper.DeleteTemporaryFile(temporaryFilePath);
                        this.temporaryFilePath = null;
                    }
                    // let window die
                }
            }
            
            // Whenever the close goes ahead, the parent is notified; the parent window is cast to
            // MDIParent without a type check here.
            if (!e.Cancel)
                ((MDIParent)this.MdiParent).OnChildWindowClose(this);
        }

        /// <summary>
        /// After closing, a named file is added to the recent-file list and the parent's menus and
        /// toolbars are refreshed.
        /// </summary>
        private void MDIChild_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (filename.Length > 0) {
                BasicSettings.getInstance().addLastRecentFile(filename);
                
                if (this.MdiParent is MDIParent)
                    ((MDIParent)this.MdiParent).UpdateRecentFileList();
            }

            /* set Menus and toolbars*/
            if (this.MdiParent is MDIParent)
                ((MDIParent)this.MdiParent).updateActionItems(true);
        }

        /// <summary>
        /// Exactly one view is parented in the upper panel at a time; graph and scope share
        /// graphView and differ only in AsScope.
        /// </summary>
        public void changeView(MDIChild.ViewType type)
        {
            graphView.Parent = ((type == ViewType.eGraph || type == ViewType.eScope) ? this.splitContainerBase.Panel1 : null);
            valueView.Parent = ((type == ViewType.eValue) ? this.splitContainerBase.Panel1 : null);
            gaugeView.Parent = ((type == ViewType.eGauge) ? this.splitContainerBase.Panel1 : null);
            barGraphView.Parent = ((type == ViewType.eBarGraph) ? this.splitContainerBase.Panel1 : null);
            // GetCurrentViewType reads this flag to tell scope from graph.
            graphView.AsScope = (type == ViewType.eScope) ? true : false;

            updateView();
        }

        /// <summary>
        /// Derives the view from which control is parented, so it agrees with the last changeView;
        /// with none parented it reports eGraph.
        /// </summary>
        public ViewType GetCurrentViewType()
        {
            ViewType current = ViewType.eGraph;
            if (graphView.Parent != null)
            {
                if (graphView.AsScope) current = ViewType.eScope;
                else current = ViewType.eGraph;
            }
            else if (valueView.Parent != null) current = ViewType.eValue;
            else if (gaugeView.Parent != null) current = ViewType.eGauge;
            else if (barGraphView.Parent != null) current = ViewType.eBarGraph;
            return current;
        }

        private string m_temporaryFilePath;
        // expect: path exist if file is use
        public string temporaryFilePath { 
            set { m_temporaryFilePath = value; }
            get { return m_temporaryFilePath; }
        }

        private void MDIChild_MdiChildActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Scope files sit beside the loaded file, or in the configured measurement directory when
        /// there is no file name.
        /// </summary>
        public string GetScopeFilePath()
        {
            if (m_filename.Length > 0)
                return Path.GetDirectoryName(m_filename);
            else
                return BasicSettings.getInstance().measureDir;
        }
    }
}
