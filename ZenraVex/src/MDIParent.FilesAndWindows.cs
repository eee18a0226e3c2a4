using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex
{
    public partial class MDIParent : System.Windows.Forms.Form
    {
        // command line arguments, handled once in MDIParent_Shown
        private string[] m_args;
        private OnlineMeasurementHandler m_onlineMeasurementHandler = new OnlineMeasurementHandler();
        // the running sequence, null if none
        private Sequence m_ActiveSequence;
        // AutoPrint of the running sequence: print the window when its measurement completes
        private bool m_AutoSeqPrint;
        private obdenor.toolbar.ToolBarManager m_toolBarManager;
        private uint m_currentOnlineStatusMessageCounter;

        // read out lists waiting for timerReadOutData, and the windows of the current batch
        private List<MeasurementList> readOutMeasurements = new List<MeasurementList>();
        private List<MDIChild> lastCreatedChildQueue = new List<MDIChild>();
        private int readOutCount;

        // print layout: per part (graph, legend, comment) the first page and the page count
        private int[,] pageStructure;
        private int currentPage;
        private Rectangle main_margin;
        private Rectangle header_margin;
        private Rectangle footer_margin;

        // An online update that takes longer than this with the graph counts as bad performance.
        // The graph is then refreshed only once per retry interval.
        private static readonly TimeSpan MaxOnlineUpdateTime = TimeSpan.FromMilliseconds(200);
        private static readonly TimeSpan OnlineGraphRetryInterval = TimeSpan.FromSeconds(1);
        private TimeSpan m_lastOnlineUpdateTime = TimeSpan.Zero;
        private DateTime m_lastOnlineGraphUpdate = DateTime.MinValue;

        public MDIParent(string[] args)
        {
            InitializeComponent();
            m_args = args;
            // Mono raises no MdiChildActivate when the user activates a window with the mouse or
            // the Window list, only the window's Activated: that one updates the commands too.
            foreach (Control control in Controls)
            {
                if (control is MdiClient)
                {
                    control.ControlAdded += (sender, e) => ((Form)e.Control).Activated += MDIParent_MdiChildActivate;
                }
            }
        }

        /// <summary>
        /// The status line leaves the connections' static status event with the window (Load
        /// subscribes it); a status message must not reach a closed window.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Connection.OnOnlineStatusMessage -= new Connection.OnOnlineStatusMessageHandler(Connection_OnOnlineStatusMessage);
        }

        #region file handling

        private void OpenFile(object sender, EventArgs e)
        {
            StringLoader sLoader = StringLoader.getInstance();
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
            dlg.Multiselect = true;
            dlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_ALL_MEASURE")
                + "|" + sLoader.LoadString("KEY_FILE_FILTER_SCEO")
                + "|" + sLoader.LoadString("KEY_FILE_FILTER_SCEM")
                + "|" + sLoader.LoadString("KEY_FILE_FILTER_SCPO")
                + "|" + sLoader.LoadString("KEY_FILE_FILTER_SCPM")
                + "|" + sLoader.LoadString("KEY_FILE_FILTER_SCMO")
                + "|" + sLoader.LoadString("KEY_FILE_FILTER_SCMM")
                + "|" + String.Format(sLoader.LoadString("KEY_FILE_FILTER_SCA"), sLoader.LoadString("KEY_APPLICATION_TITLE"))
                + "|" + String.Format(sLoader.LoadString("KEY_FILE_FILTER_SCB"), sLoader.LoadString("KEY_APPLICATION_TITLE"));
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                foreach (string fileName in dlg.FileNames)
                {
                    try
                    {
                        OpenSelectedFile(fileName);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.Message, sLoader.LoadString("KEY_APPLICATION_TITLE"));
                    }
                }
                // der Vorgabeordner wird auf den Ordner der letzten Datei gesetzt
                BasicSettings.getInstance().measureDir = Path.GetDirectoryName(dlg.FileName);
                BasicSettings.SerializeObject(BasicSettings.getInstance());
            }
        }

        /// <summary>
        /// .SCA/.SCB files come from the older program. No reader and no description of that format
        /// exists here, so they are refused with a message (both callers catch and show it).
        /// </summary>
        private MeasurementList OpenLegacyFile(string fileName)
        {
            throw new Exception(String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_LEGACY_FILE_FORMAT"), fileName));
        }

        private static bool IsOriginalFileName(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLower();
            return ext == ".sceo" || ext == ".scpo" || ext == ".scmo";
        }

        /// <summary>
        /// Saves the list of a window. A name is asked for with saveAs, for a window without a
        /// file, for a window not yet saved (finished online measurement, recovered temp file),
        /// for a file opened read-only and when an edited list would go into an original file.
        /// Returns false when the user cancels or the save fails.
        /// </summary>
        public bool saveChildWindow(MDIChild child, bool saveAs)
        {
            StringLoader sLoader = StringLoader.getInstance();
            try
            {
                MeasurementList list = child.measurementList;
                // HasChanges clears list.original when the list was edited
                bool changed = child.HasChanges();
                string fileName = child.filename;
                if (!saveAs && !changed && !child.originalFileNotSaved && fileName.Length > 0)
                {
                    // nothing to save
                    return true;
                }
                if (saveAs || fileName.Length == 0 || child.originalFileNotSaved
                    || (IsOriginalFileName(fileName) && !list.original)
                    || !SerializationHelper.IsWriteAble(fileName))
                {
                    // the extensions of the device family: original and edited
                    string family = "p";
                    if (list.measurements.Count > 0)
                    {
                        if (list.measurements[0].SMType == Measurement.ServiceMasterType.SME)
                            family = "e";
                        else if (list.measurements[0].SMType == Measurement.ServiceMasterType.SM)
                            family = "m";
                    }
                    string filterEdited = sLoader.LoadString("KEY_FILE_FILTER_SC" + family.ToUpper() + "M");
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
                    if (list.original)
                    {
                        dlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_SC" + family.ToUpper() + "O") + "|" + filterEdited;
                        dlg.DefaultExt = "sc" + family + "o";
                    }
                    else
                    {
                        dlg.Filter = filterEdited;
                        dlg.DefaultExt = "sc" + family + "m";
                    }
                    if (fileName.Length > 0)
                    {
                        // a read-out window has the bare name of the device file
                        dlg.FileName = Path.GetFileNameWithoutExtension(fileName);
                        if (Path.GetDirectoryName(fileName).Length > 0)
                        {
                            dlg.InitialDirectory = Path.GetDirectoryName(fileName);
                        }
                    }
                    else if (list.measurements.Count > 0)
                    {
                        dlg.FileName = list.measurements[0].name;
                    }
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return false;
                    }
                    // the old file is released, a file open read-only is opened again for writing
                    if (fileName.Length > 0 && (fileName != dlg.FileName || !SerializationHelper.IsWriteAble(fileName)))
                    {
                        SerializationHelper.CloseFile(fileName);
                    }
                    fileName = dlg.FileName;
                }
                // the stream stays open like that of a loaded file; OnChildWindowClose closes it
                SerializationHelper.SerializeObject(list, fileName, false, IsOriginalFileName(fileName));

                child.filename = fileName;
                child.originalFileNotSaved = false;
                child.CreateChangeDetectionCopy();
                child.setTitelText();
                if (!String.IsNullOrEmpty(child.temporaryFilePath))
                {
                    SerializationHelper.CloseFile(child.temporaryFilePath);
                    TemporaryFileHelper.DeleteTemporaryFile(child.temporaryFilePath);
                    child.temporaryFilePath = null;
                }
                BasicSettings.getInstance().measureDir = Path.GetDirectoryName(Path.GetFullPath(fileName));
                BasicSettings.SerializeObject(BasicSettings.getInstance());
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, sLoader.LoadString("KEY_APPLICATION_TITLE"));
                return false;
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MDIChild child = ActiveMdiChild as MDIChild;
            if (child != null)
            {
                saveChildWindow(child, false);
            }
            updateActionItems();
        }

        private void saveAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Form form in MdiChildren)
            {
                MDIChild child = form as MDIChild;
                if (child != null && !child.isOnlineMode && (child.HasChanges() || child.originalFileNotSaved))
                {
                    saveChildWindow(child, false);
                }
            }
            updateActionItems();
        }

        private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MDIChild child = ActiveMdiChild as MDIChild;
            if (child != null)
            {
                saveChildWindow(child, true);
            }
            updateActionItems();
        }

        /// <summary>
        /// Called by a window whose close goes ahead: releases its file, which stays open from
        /// loading or saving.
        /// </summary>
        public void OnChildWindowClose(MDIChild child)
        {
            if (!String.IsNullOrEmpty(child.filename))
            {
                SerializationHelper.CloseFile(child.filename);
            }
            lastCreatedChildQueue.Remove(child);
        }

        private void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region online measurement responses

        /// <summary>
        /// True while online updates with the graph take too long; MDIChild.updateViewData then
        /// skips the graph. The graph is retried once per OnlineGraphRetryInterval.
        /// </summary>
        public bool IsOnlineUpdatePerformanceBad
        {
            get
            {
                return m_lastOnlineUpdateTime > MaxOnlineUpdateTime
                    && DateTime.Now - m_lastOnlineGraphUpdate < OnlineGraphRetryInterval;
            }
        }

        /// <summary>
        /// Receives the responses of the online measurement handler (called on a pool thread) and
        /// handles them synchronously on the UI thread, so the handler's update throttle holds.
        /// </summary>
        public void HandleOnlineMeasurementResponse(OnlineMeasurementResponse response)
        {
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new OnlineMeasurementResponseHandler(HandleOnlineMeasurementResponse), new object[] { response });
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            StringLoader sLoader = StringLoader.getInstance();
            if (OnlineMeasurementResponse.OMR_UPDATE == response)
            {
                bool withGraph = !IsOnlineUpdatePerformanceBad;
                Stopwatch watch = Stopwatch.StartNew();
                m_onlineMeasurementHandler.HandleResponse(response);
                if (withGraph)
                {
                    m_lastOnlineUpdateTime = watch.Elapsed;
                    m_lastOnlineGraphUpdate = DateTime.Now;
                }
                // a lost sensor is told without stopping the updates
                string lostSensors = m_onlineMeasurementHandler.getLostSensorInfo();
                if (!String.IsNullOrEmpty(lostSensors))
                {
                    BeginInvoke(new AsyncMsgBox(MessageBox.Show),
                        String.Format(sLoader.LoadString("KEY_INFO_SENSOR_LOST"), lostSensors), sLoader.LoadString("KEY_APPLICATION_TITLE"));
                }
                return;
            }

            m_onlineMeasurementHandler.HandleResponse(response);

            if (OnlineMeasurementResponse.OMR_COMPLETE == response || OnlineMeasurementResponse.OMR_ERROR == response)
            {
                updateActionItems();
                if (OnlineMeasurementResponse.OMR_ERROR == response)
                {
                    string message = sLoader.LoadString("KEY_ERROR_DATA_TRANSFER");
                    string errorStr = m_onlineMeasurementHandler.getLastCurrentConnectionErrorStr();
                    if (errorStr.Length > 0)
                    {
                        message += ": " + errorStr;
                    }
                    BeginInvoke(new AsyncMsgBox(MessageBox.Show), message, sLoader.LoadString("KEY_APPLICATION_TITLE"));
                }
                else if (m_AutoSeqPrint)
                {
                    print(false);
                }
                // The sequence ends like on the stop command: a single run ends, an interval
                // sequence once all its intervals have started. Otherwise CheckSequence would
                // start a finished single run again.
                if (m_ActiveSequence != null
                    && (Sequence.SeqIntervallType.eSingleMeasure == m_ActiveSequence.IntervallType
                        || (Sequence.SeqIntervallType.eIntervallMeasure == m_ActiveSequence.IntervallType
                            && m_ActiveSequence.AllIntervallsStarted())))
                {
                    StopSequence();
                }
            }
        }

        #endregion

        #region menu and toolbar state

        public void updateActionItems()
        {
            updateActionItems(false);
        }

        /// <summary>
        /// Enables, disables and checks every command in all its places (menu, toolbar, context
        /// menu, tool menu). childClosing: called from a window's FormClosed, when .NET still lists
        /// that window among the MdiChildren and Mono no longer does; the update then waits until
        /// it is gone, so that only the windows that stay count.
        /// </summary>
        public void updateActionItems(bool childClosing)
        {
            if (childClosing)
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    if (!IsDisposed)
                    {
                        updateActionItems(false);
                    }
                });
                return;
            }
            BasicSettings settings = BasicSettings.getInstance();
            MDIChild child = ActiveMdiChild as MDIChild;
            int childCount = MdiChildren.Length;
            bool hasChild = child != null;
            bool childOnline = hasChild && child.isOnlineMode;
            bool childOffline = hasChild && !child.isOnlineMode;
            OnlineMeasurementHandler.OnlineState state = m_onlineMeasurementHandler.onlineState;
            bool stopped = OnlineMeasurementHandler.OnlineState.STOPPED == state;
            bool paused = OnlineMeasurementHandler.OnlineState.PAUSED == state;
            MDIChild.ViewType view = hasChild ? child.GetCurrentViewType() : MDIChild.ViewType.eGraph;
            bool graphShown = hasChild && (view == MDIChild.ViewType.eGraph || view == MDIChild.ViewType.eScope);

            // file
            SetEnabled(childOffline, saveToolStripMenuItem, saveToolStripButton, saveToolStripContextMenuItem, toolStripMenuItem29,
                saveAsToolStripMenuItem);
            SetEnabled(childCount > 0, saveAllToolStripMenuItem);
            SetEnabled(hasChild, exportToolStripMenuItem, exgraphToolStripMenuItem, toolStripMenuItem10, toolStripMenuItem31,
                closeToolStripMenuItem, printToolStripMenuItem, printToolStripButton, toolStripMenuItem1, toolStripMenuItem30,
                printPreviewToolStripMenuItem, printPreviewToolStripButton);
            SetEnabled(childOffline, extableToolStripMenuItem, toolStripMenuItem11, toolStripMenuItem54);

            // device and online measurement
            SetEnabled(stopped && m_ActiveSequence == null, readoutToolStripMenuItem, toolStripReadOut);
            SetEnabled(stopped, devicepropToolStripMenuItem, toolStripDeviceProp, changelangToolStripMenuItem);
            SetEnabled(stopped || paused,
                start_onlineToolStripMenuItem, toolStripStartOnline, startToolStripContextMenuItem, toolStripMenuItem23,
                start_onlinePointsToolStripMenuItem, toolStripStartOnlinePoint, toolStripMenuItem22, toolStripMenuItem25,
                start_onlineProjectToolStripMenuItem, toolStripStartOnlinProject, toolStripMenuItem21, toolStripMenuItem26);
            SetEnabled(!stopped,
                stop_onlineToolStripMenuItem, toolStripStopOnline, StopToolStripContextMenuItem, toolStripMenuItem27,
                pause_onlineToolStripMenuItem, toolStripPauseOnline, pauseToolStripContextMenuItem, toolStripMenuItem28);
            SetChecked(paused, pause_onlineToolStripMenuItem, toolStripPauseOnline, pauseToolStripContextMenuItem, toolStripMenuItem28);

            // sequences
            SetEnabled(m_ActiveSequence == null && stopped, SeqStartMenuItem, toolStripButtonSeq1, toolStripButtonSeq2, toolStripButtonSeq3);
            SetEnabled(m_ActiveSequence != null, SeqStopMenuItem);

            // edit
            SetEnabled(hasChild, graphviewToolStripMenuItem,
                xAxisToolStripMenuItem, toolStripXAxis, toolStripMenuItem3, toolStripMenuItem35,
                yAxisToolStripMenuItem, toolStripYAxis, toolStripMenuItem4, toolStripMenuItem36,
                mouseBlickToolStripMenuItem, toolStripMouseView,
                insertCursorToolStripMenuItem, toolStripInsertCursor, toolStripMenuItem2, toolStripMenuItem38,
                visibleTitelToolStripMenuItem,
                calcUnitToolStripMenuItem, toolStripMenuItem19, toolStripMenuItem51,
                channelToolStripMenuItem, toolStripChannel, toolStripMenuItem6, toolStripMenuItem37,
                statusColortoolStripMenuItem, toolStripMenuItem5, toolStripMenuItem52,
                loadViewtoolStripMenuItem, toolStripLoadView,
                toolStripMenuItem24);
            SetEnabled(childOffline, insertToolStripMenuItem, toolStripMenuItem9, toolStripMenuItem44,
                channelsFromFileToolStripMenuItem, toolStripMenuItem12, toolStripMenuItem45,
                channelsFromFileAppendToolStripMenuItem, toolStripMenuItem17, toolStripMenuItem46,
                insertChannelTabletoolStripMenuItem, toolStripMenuItem13, toolStripMenuItem47,
                calcChannelToolStripMenuItem, toolStripInsertCalcChannel, toolStripMenuItem14, toolStripMenuItem50,
                textToolStripMenuItem, toolStripMenuItem15, toolStripMenuItem48,
                lineToolStripMenuItem, toolStripMenuItem16, toolStripMenuItem49,
                channelAxistoolStripMenuItem, toolStripChannelsAxis,
                scaleXtoolStripMenuItem);
            SetChecked(settings.mouseViewActive, mouseBlickToolStripMenuItem, toolStripMouseView);
            SetChecked(hasChild && child.measurementList != null && child.measurementList.viewingOptions.titleVisible, visibleTitelToolStripMenuItem);
            SetChecked(settings.expertMode, toolStripExpert);

            // view
            SetEnabled(hasChild, graphToolStripMenuItem, toolStripViewGraph, graphToolStripContextMenuItem, toolStripMenuItem32,
                graphScopeToolStripMenuItem, toolStripViewScope, toolStripMenuItem20, toolStripMenuItem41,
                legendToolStripMenuItem, toolStripMenuItem18, toolStripMenuItem43);
            // number, gauge and bar views show the current values only online
            SetEnabled(childOnline, numberToolStripMenuItem, toolStripViewNumber, numberToolStripContextMenuItem, toolStripMenuItem33,
                gaugeToolStripMenuItem, toolStripViewGauge, toolStripMenuItem53, toolStripMenuItem42,
                barGraphToolStripMenuItem, toolStripViewBarGraph, barGraphToolStripContextMenuItem, toolStripMenuItem34);
            SetChecked(hasChild && view == MDIChild.ViewType.eGraph, graphToolStripMenuItem, toolStripViewGraph, graphToolStripContextMenuItem, toolStripMenuItem32);
            SetChecked(hasChild && view == MDIChild.ViewType.eScope, graphScopeToolStripMenuItem, toolStripViewScope, toolStripMenuItem20, toolStripMenuItem41);
            SetChecked(hasChild && view == MDIChild.ViewType.eValue, numberToolStripMenuItem, toolStripViewNumber, numberToolStripContextMenuItem, toolStripMenuItem33);
            SetChecked(hasChild && view == MDIChild.ViewType.eGauge, gaugeToolStripMenuItem, toolStripViewGauge, toolStripMenuItem53, toolStripMenuItem42);
            SetChecked(hasChild && view == MDIChild.ViewType.eBarGraph, barGraphToolStripMenuItem, toolStripViewBarGraph, barGraphToolStripContextMenuItem, toolStripMenuItem34);
            SetEnabled(childOffline, tableToolStripMenuItem, toolStripViewTable);
            SetEnabled(graphShown, zoomToolStripMenuItem, toolStripZoom, toolStripMenuItem8, toolStripMenuItem39,
                zoomBackToolStripMenuItem, toolStripZoomBack, toolStripMenuItem56, toolStripMenuItem55,
                normalToolStripMenuItem, toolStripNormal, toolStripMenuItem7, toolStripMenuItem40);

            // bars: before the form is shown Visible is false for all of them, so take the settings
            SetChecked(Visible ? toolStrip.Visible : settings.SymbolBarVisible, toolBarToolStripMenuItem);
            SetChecked(Visible ? statusStrip.Visible : settings.StatusBarVisible, statusBarToolStripMenuItem);
            SetChecked(Visible ? toolMenuStrip.Visible : settings.ToolBarVisible, toolMenuBarToolStripMenuItem);

            // windows
            SetEnabled(childCount > 0, cascadeToolStripMenuItem, tileVerticalToolStripMenuItem, tileHorizontalToolStripMenuItem, closeAllToolStripMenuItem);
        }

        private static void SetEnabled(bool enabled, params ToolStripItem[] items)
        {
            foreach (ToolStripItem item in items)
            {
                item.Enabled = enabled;
            }
        }

        private static void SetChecked(bool check, params ToolStripItem[] items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripMenuItem)
                {
                    ((ToolStripMenuItem)item).Checked = check;
                }
                else if (item is ToolStripButton)
                {
                    ((ToolStripButton)item).Checked = check;
                }
            }
        }

        private void ToolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStrip.Visible = toolBarToolStripMenuItem.Checked;
            BasicSettings.getInstance().SymbolBarVisible = toolBarToolStripMenuItem.Checked;
            updateActionItems();
        }

        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            statusStrip.Visible = statusBarToolStripMenuItem.Checked;
            BasicSettings.getInstance().StatusBarVisible = statusBarToolStripMenuItem.Checked;
            updateActionItems();
        }

        private void kEYBASICSETTINGSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgBasicSettings dlg = new DlgBasicSettings();
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                ValFormat.ShowDecimalPlaces = BasicSettings.getInstance().ShowDecimalPlaces;
                foreach (Form form in MdiChildren)
                {
                    (form as MDIChild).updateView();
                }
            }
        }

        #endregion

        #region window menu

        private void CascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void TileVerticleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void TileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void CloseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // each window asks to save its changes; one that refuses stays open
            foreach (Form childForm in MdiChildren)
            {
                childForm.Close();
            }
            updateActionItems();
        }

        #endregion
    }
}
