/*
 * Runs the sequence and device commands of the main window. Up to three sequence files stored in
 * BasicSettings become toolbar buttons, and a click on one loads that sequence into
 * m_ActiveSequence through StartSequence. StartSequence then enables timerAutoSequence, and each
 * tick of that timer runs CheckSequence. CheckSequence starts and stops online measurements
 * through m_onlineMeasurementHandler until StopSequence clears the sequence and the timer. The
 * online start handlers take their settings either from a dialog or, while a sequence is active,
 * from that sequence, so the same handler serves a manual start and an automatic one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ZenraVex.Utilities;
using ZenraVex.Communication;
using ZedGraph;
using ZenraVex.ViewClasses;
using ZenraVex.DataClasses;
using Khendys.Controls;
using Microsoft.Win32;

namespace ZenraVex
{
    public partial class MDIParent : System.Windows.Forms.Form  
    {
        /// <summary>
        /// Shows one toolbar button for each of the first three connected sequence paths whose file
        /// loads as a Sequence, with the sequence name as its text. A slot with no stored path, or
        /// a file that fails to load, hides its button and clears its text.
        /// </summary>
        private void UpdateSeqButtons()
        {
            List<String> seqs = BasicSettings.getInstance().connectedSequences;

            // The button for each index is chosen by hand, so this upper bound of 3 must match the
            // three toolbar buttons.
            for (int i = 0; i < 3; i++)
            {
                Sequence seq = null;
                ToolStripButton button = null;
                if (0 == i) button = toolStripButtonSeq1;
                else if (1 == i) button = toolStripButtonSeq2;
                else if (2 == i) button = toolStripButtonSeq3;


                // A load error is swallowed on purpose: seq stays null, so a missing or broken
                // file only hides its button instead of stopping the refresh.
                try { if (seqs.Count > i) seq = (Sequence)SerializationHelper.DeserializeObject(typeof(Sequence), seqs[i]); }
                catch (Exception) { }

                if (button != null)
                {
                    if (seq != null)
                    {
                        button.Visible = true;
                        button.Text = seq.Name;
                    }
                    else
                    {
                        button.Visible = false;
                        button.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Starts the sequence behind the clicked button. When the stored path does not exist, or
        /// no path is stored for that button, the user can pick a sequence file instead.
        /// </summary>
        private void toolStripButtonSeq_Click(object sender, EventArgs e)
        {
            StringLoader strLoader = StringLoader.getInstance();

            String filename = "";
            // Stays -1 for any sender other than the three buttons; no stored path is read then,
            // so only the file dialog can supply a name.
            int seqindex = -1;
            if (sender == toolStripButtonSeq1) seqindex = 0;
            else if (sender == toolStripButtonSeq2) seqindex = 1;
            else if (sender == toolStripButtonSeq3) seqindex = 2;

            List<String> seqs = BasicSettings.getInstance().connectedSequences;
            if (seqindex >= 0 && seqindex < seqs.Count)
            {
                filename = seqs[seqindex];
            }

            // File.Exists is false for the empty string, so a button without a stored path also
            // opens the dialog.
            if (!File.Exists(filename))
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();

                openFileDialog1.InitialDirectory = BasicSettings.getInstance().measureDir;
                openFileDialog1.Filter = strLoader.LoadString("KEY_FILE_FILTER_SCSQ");
                if (openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    filename = openFileDialog1.FileName;

                    // record recent directory path
                    BasicSettings.getInstance().measureDir = Path.GetDirectoryName(openFileDialog1.FileName);
                    // Saves the settings at once, so the chosen directory is kept even if the
                    // sequence then fails to start.
                    BasicSettings.SerializeObject(BasicSettings.getInstance());
                }
            }

            // Only a non-empty name reaches StartSequence. A cancelled dialog leaves the earlier
            // value, which is empty when no path was stored.
            if (filename.Length > 0)
                StartSequence(filename);
        }

        private void SeqStopMenuItem_Click(object sender, EventArgs e)
        {
            StopSequence();
        }

        /// <summary>
        /// Loads the sequence file, checks that a suitable device is selected and enables the timer
        /// that drives the sequence. Any failure leaves m_ActiveSequence null, which CheckSequence
        /// treats as "no sequence" and answers by disabling the timer.
        /// </summary>
        private void StartSequence(string filename)
        {                       
            try
            {
                // An already active sequence is kept, and in that case the given file name is not
                // read.
                if (null == m_ActiveSequence)
                {
                    
                    m_ActiveSequence =
                        (Sequence)SerializationHelper.DeserializeObject(
                        typeof(Sequence), filename);
                }

                // Maps the sequence device type to the device to select: eSME gives SME, eSM gives
                // SMM, and any other value gives SMP.
                Communication.DeviceInfo.DeviceType desiredDevice 
                    = Communication.DeviceInfo.DeviceType.SMP;
                
                if (Sequence.SeqDeviceType.eSME == m_ActiveSequence.DeviceType)
                    desiredDevice = Communication.DeviceInfo.DeviceType.SME;

                if (Sequence.SeqDeviceType.eSM == m_ActiveSequence.DeviceType)
                    desiredDevice = Communication.DeviceInfo.DeviceType.SMM;



                // A device check that fails drops the sequence and returns before
                // updateActionItems, so the menus are not refreshed on this path.
                if (!m_ActiveSequence.CheckDevice(
                    DetermineSelectedDevice(desiredDevice, ZenraVex.Communication.DeviceInfo.DeviceType.unkown)))
                {
                    m_ActiveSequence = null;
                    return;
                }
                
                // The timer does the actual work: the first measurement starts on a later tick in
                // CheckSequence, not here.
                timerAutoSequence.Enabled = true;
            }
            catch (System.Exception ex)
            {
                // Clearing the sequence after a load or check error keeps the timer from acting on
                // a half-set-up sequence.
                m_ActiveSequence = null;
                MessageBox.Show(ex.Message,StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            }

            updateActionItems();
        }

        private void timerAutoSequence_Tick(object sender, EventArgs e)
        {
            CheckSequence();
        }

        /// <summary>
        /// Moves the active sequence forward by one step on each timer tick. While a measurement
        /// runs it checks the stop time; while none runs it decides whether the next one should
        /// start.
        /// </summary>
        private void CheckSequence()
        {
            // Once the sequence is cleared, the timer turns itself off here.
            if (null == m_ActiveSequence)
            {
                timerAutoSequence.Enabled = false;
                return;
            }

            bool startOnline = false;

            // PAUSED also counts as not stopped, so the stop-time check still applies to a paused
            // measurement.
            if (m_onlineMeasurementHandler.onlineState != ZenraVex.Communication.OnlineMeasurementHandler.OnlineState.STOPPED)
            {                
                // StopTime is compared with the measured duration divided by 1000. For example,
                // with StopTime 60 a duration of 59999 gives 59 and the measurement goes on, while
                // 60000 gives 60 and it stops. A StopTime of 0 or less turns this check off.
                if (
                        m_ActiveSequence.StopTime > 0 
                        && m_onlineMeasurementHandler.GetMeasuredDuration() / 1000 >= (ulong)m_ActiveSequence.StopTime
                    )
                {
                    m_onlineMeasurementHandler.Stop();
                    // && binds tighter than ||, so the sequence ends after a single measurement,
                    // or after an interval measurement once all intervals have started. Otherwise
                    // the sequence stays active, and a later tick starts the next interval.
                    if (
                            Sequence.SeqIntervallType.eSingleMeasure == m_ActiveSequence.IntervallType 
                            || Sequence.SeqIntervallType.eIntervallMeasure == m_ActiveSequence.IntervallType && m_ActiveSequence.AllIntervallsStarted()
                        )
                    {
                        StopSequence();
                    }
                }
            }
            else
            {
                // A single measurement starts on its own only when AutoStart is set. Otherwise the
                // timer keeps ticking without starting anything.
                if (m_ActiveSequence.AutoStart && (Sequence.SeqIntervallType.eSingleMeasure == m_ActiveSequence.IntervallType))
                {
                    startOnline = true;
                }
                else if (Sequence.SeqIntervallType.eIntervallMeasure == m_ActiveSequence.IntervallType &&
                    m_ActiveSequence.IntervallReached())
                {
                    startOnline = true;
                }
            }
            if (startOnline)
            {
                // The print flag is copied before the start handler runs, so it belongs to the
                // measurement being started.
                m_AutoSeqPrint = m_ActiveSequence.AutoPrint;

                // Both start handlers are called while m_ActiveSequence is set, so the project
                // handler takes its settings from the sequence and not from a dialog.
                if (Sequence.SeqProjectType.eOnlineMeasure == m_ActiveSequence.ProjectType)
                {
                    start_onlineToolStripMenuItem_Click(this, new EventArgs());
                }
                else if (Sequence.SeqProjectType.eProjectMeasure == m_ActiveSequence.ProjectType)
                {
                    start_onlinePrjToolStripMenuItem_Click(this, new EventArgs());
                }
            }

        }

        /// <summary>
        /// Ends the sequence: it stops a running or paused measurement, turns off the timer, clears
        /// the sequence and refreshes the menus.
        /// </summary>
        private void StopSequence()
        {
            if (m_onlineMeasurementHandler.onlineState != ZenraVex.Communication.OnlineMeasurementHandler.OnlineState.STOPPED)
                m_onlineMeasurementHandler.Stop();
            
            timerAutoSequence.Enabled = false;
            m_ActiveSequence = null;
            updateActionItems();
        }

        /// <summary>
        /// Deletes a chosen sequence file after a yes/no confirmation. If the file is one of the
        /// connected sequences, it is also removed from the stored list and the toolbar buttons are
        /// rebuilt.
        /// </summary>
        private void SeqDeleteMenuItem_Click(object sender, EventArgs e)
        {
            StringLoader strLoader = StringLoader.getInstance();

            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = BasicSettings.getInstance().measureDir;
            openFileDialog1.Filter = strLoader.LoadString("KEY_FILE_FILTER_SCSQ");

            if (
                DialogResult.OK == openFileDialog1.ShowDialog(this)
                && DialogResult.Yes == MessageBox.Show(string.Format(strLoader.LoadString("KEY_CONFIRM_DELETE_FILE"), openFileDialog1.FileName),
                                                      strLoader.LoadString("KEY_APPLICATION_TITLE"),
                                                      MessageBoxButtons.YesNo)
                )
            {
                try {
                    // If the delete throws, the catch below shows the message, and neither the
                    // stored list nor the recent directory changes.
                    File.Delete(openFileDialog1.FileName);

                    if (BasicSettings.getInstance().connectedSequences.Contains(openFileDialog1.FileName))
                    {
                        BasicSettings.getInstance().connectedSequences.Remove(openFileDialog1.FileName);
                        // The settings are saved before UpdateSeqButtons, so the buttons reflect
                        // the list that has just been stored.
                        BasicSettings.SerializeObject(BasicSettings.getInstance());

                        UpdateSeqButtons();
                    }

                    // The directory is recorded and saved again even when the file was not in the
                    // connected list.
                    BasicSettings.getInstance().measureDir = System.IO.Path.GetDirectoryName(openFileDialog1.FileName);
                    BasicSettings.SerializeObject(BasicSettings.getInstance());
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));

                }
            }
        }

        /// <summary>
        /// Shows the communication settings dialog as a modal dialog over the main window.
        /// </summary>
        private void kEYMENUCOMSETTINGSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgCommunication dlg = new DlgCommunication();
            dlg.ShowDialog(this);
        }
 
        private void toolStripMenuItem9_Click(object sender, EventArgs e)
        {

        }

        private delegate DialogResult AsyncMsgBox(string text, string caption);

        /// <summary>
        /// Starts an online project measurement. With no active sequence the user picks the device,
        /// options and file in dialogs; with an active sequence every value comes from the sequence
        /// and its files. Both paths end in the sensor comparison dialog and then the handler's
        /// Start call.
        /// </summary>
        private void start_onlinePrjToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filename = "";


            if (m_onlineMeasurementHandler.onlineState == ZenraVex.Communication.OnlineMeasurementHandler.OnlineState.STOPPED)
            {
                bool autoSave;
                bool autoRepeat;
                // 300 is the default rate. Both branches below overwrite it, from the dialog or
                // from the sequence.
                int transmissionRate = 300;
                MeasurementList measurementList = null;
                DeviceInfo selectedDevice = null;               
                Sequence.SeqViewingType viewingType = Sequence.SeqViewingType.eGraphView;
                SMPProjectProperties smpProjectProperties = null;

                if (null == m_ActiveSequence)
                {
                    // A manual start asks for an SMP device. A null result ends the command
                    // without any message.
                    selectedDevice = DetermineSelectedDevice(DeviceInfo.DeviceType.SMP, DeviceInfo.DeviceType.unkown);

                    if (null == selectedDevice)
                    {

                        
                        return;
                    }

                    DlgDeviceStartOnline dlgOnline = new DlgDeviceStartOnline(selectedDevice);
                    dlgOnline.AsPrjMeasure = DlgDeviceStartOnline.DlgType.OnlineProjectMeasure;
                    if (dlgOnline.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {

                        smpProjectProperties = dlgOnline.SMPprojectProperties;

                        autoSave = dlgOnline.AutoSave;
                        autoRepeat = dlgOnline.AutoRepeat;
                        transmissionRate = dlgOnline.GetTransmissionRate();
                        measurementList = dlgOnline.GetMeasurementList();

                        // A save file name is asked for only when saving and repeating are both
                        // chosen. With saving alone, filename stays empty when Start is called.
                        if (autoSave && autoRepeat)
                        {
                            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                            saveFileDialog1.InitialDirectory = BasicSettings.getInstance().measureDir;

                            MeasurementList list;
                            list = dlgOnline.GetMeasurementList();
                            // The first measurement's name is offered as the default file name,
                            // when the list has any measurements.
                            if (null != list && list.measurements.Count > 0)
                                saveFileDialog1.FileName = dlgOnline.GetMeasurementList().measurements[0].name;

                            // An SME device saves with the sceo filter and extension, and any
                            // other device with scpo.
                            if (selectedDevice.Device == DeviceInfo.DeviceType.SME)
                            {
                                saveFileDialog1.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCEO");
                                saveFileDialog1.DefaultExt = "sceo";
                            }
                            else
                            {
                                saveFileDialog1.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCPO");
                                saveFileDialog1.DefaultExt = "scpo";
                            }

                            if (saveFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                            {
                                filename = saveFileDialog1.FileName;

                                // record recent directory path
                                BasicSettings.getInstance().measureDir = Path.GetDirectoryName(saveFileDialog1.FileName);
                                BasicSettings.SerializeObject(BasicSettings.getInstance());
                            }
                            else
                            {
                                // Cancelling the save dialog cancels the whole start.
                                return;
                            }

                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    autoSave = m_ActiveSequence.AutoSave;
                    filename = m_ActiveSequence.AutoSaveFile;

                    autoRepeat = m_ActiveSequence.AutoRepeat;

                    selectedDevice = m_ActiveSequence.SelectedDevice;

                    transmissionRate = m_ActiveSequence.TransmissionRate;

                    viewingType = m_ActiveSequence.ViewingType;

                    try
                    {
                        // A view template that fails to load is ignored, and measurementList stays
                        // null for Start.
                        measurementList = (MeasurementList)SerializationHelper.DeserializeObject(
                                                typeof(MeasurementList),
                                                m_ActiveSequence.ViewTemplateFile,
                                                false, true, true);
                    }
                    catch (System.Exception) { }


                    try
                    {

                        // The extension test ignores case, so ".SCPD" loads the project properties
                        // directly as well. Any other project file is read as a measurement list,
                        // and its first measurement supplies the properties.
                        if (Path.GetExtension(m_ActiveSequence.ProjectFile).ToLower() == ".scpd")
                        {
                            smpProjectProperties = (SMPProjectProperties)SerializationHelper.DeserializeObject(
                                                     typeof(SMPProjectProperties),
                                                        m_ActiveSequence.ProjectFile,
                                                        false, true, true);
                        }
                        else
                        {
                            MeasurementList list;
                            list = (MeasurementList)SerializationHelper.DeserializeObject(
                                                     typeof(MeasurementList),
                                                        m_ActiveSequence.ProjectFile,
                                                        false, true, true);

                            if (list.measurements.Count >= 1 && list.measurements[0].SMPProjectProperties != null)
                            {
                                smpProjectProperties = list.measurements[0].SMPProjectProperties; 
                            }
                            else
                            {
                                // A list without a first measurement that carries project
                                // properties ends the command silently here, and the sequence
                                // stays active.
                                return;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Without its project the sequence cannot run: it ends, as StartSequence
                        // ends one that fails, so the timer does not retry on every tick.
                        StopSequence();
                        MessageBox.Show(ex.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        return;
                    }
                }

                // Both null checks end the command without any message; smpProjectProperties can
                // still be null from the dialog path.
                if (null == selectedDevice)
                {
                    return;
                }

                if (null == smpProjectProperties)
                {
                    return;
                }
                DlgSensorCmp dlgSensorCmp 
                    = new DlgSensorCmp(selectedDevice,smpProjectProperties);

                // The sensor comparison dialog is shown even for a sequence-driven start, and any
                // answer other than OK cancels the start.
                if (dlgSensorCmp.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                ZenraVex.Communication.ConnectionStatus connectionStatus 
                    = m_onlineMeasurementHandler.Start(selectedDevice, transmissionRate,
                                                   measurementList,
                                                   autoSave, filename, autoRepeat,
                                                   ZenraVex.MDIChild.OnlineModeType.eOnlineProjectMeasure
                                                   , viewingType
                                                   , smpProjectProperties, this);


                // Only an OK status refreshes the menus. A missing sensor gets its own message,
                // and any other status shows the data transfer error with the handler's last error
                // text appended when there is any.
                if (connectionStatus == Communication.ConnectionStatus.OK)
                {
                    updateActionItems();
                }
                else
                {
                    if (ConnectionStatus.NO_SENSOR_ERROR == connectionStatus)
                    {
                        MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_SENSOR_CONNECTED"),
                                        StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    }
                    else
                    {

                        string errorStr = m_onlineMeasurementHandler.getLastCurrentConnectionErrorStr();

                        string logtext = StringLoader.getInstance().LoadString("KEY_ERROR_DATA_TRANSFER");
                        if (errorStr.Length > 0)
                        {
                            logtext += ": " + errorStr;
                        }

                        MessageBox.Show(logtext,
                                        StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    }
                    return;
                }



                return;
            }

            else if (m_onlineMeasurementHandler.onlineState == ZenraVex.Communication.OnlineMeasurementHandler.OnlineState.PAUSED)
            {
                m_onlineMeasurementHandler.Pause();
                updateActionItems();
            }
        }

        /// <summary>
        /// Starts an online point measurement chosen in a dialog. It uses a fixed transmission rate
        /// of 100, no autosave, no file name, no repeat, the graph view and no project properties.
        /// </summary>
        private void start_onlinePointToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (m_onlineMeasurementHandler.onlineState == ZenraVex.Communication.OnlineMeasurementHandler.OnlineState.STOPPED)
            {
                // The device is chosen with the unkown and FCU types, in that order, unlike the
                // project start, which passes SMP first.
                ZenraVex.Communication.DeviceInfo selectedDevice = DetermineSelectedDevice(DeviceInfo.DeviceType.unkown
                                    , DeviceInfo.DeviceType.FCU);
                if (null == selectedDevice)
                {
                    return;
                }

                DlgDeviceStartOnline dlgOnline = new DlgDeviceStartOnline(selectedDevice);
                dlgOnline.AsPrjMeasure = DlgDeviceStartOnline.DlgType.OnlinePointMeasure;
                // A cancelled dialog leaves the handler untouched.
                if (dlgOnline.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Communication.ConnectionStatus connectionStatus = m_onlineMeasurementHandler.Start(selectedDevice, 100,
                                                           dlgOnline.GetMeasurementList(),
                                            false, "", false,
                                            ZenraVex.MDIChild.OnlineModeType.eOnlinePointMeasure
                                            ,Sequence.SeqViewingType.eGraphView
                                            ,null, this);

                    if (connectionStatus == Communication.ConnectionStatus.OK)
                    {
                        updateActionItems();
                    }
                    else
                    {
                        // The error reporting is the same as in the project start: a missing
                        // sensor gets its own message, and any other failure shows the transfer
                        // error with the handler's last error text when there is any.
                        if (ConnectionStatus.NO_SENSOR_ERROR == connectionStatus)
                        {
                            MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_SENSOR_CONNECTED"),
                                            StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        }
                        else
                        {
                            string errorStr = m_onlineMeasurementHandler.getLastCurrentConnectionErrorStr();

                            string logtext = StringLoader.getInstance().LoadString("KEY_ERROR_DATA_TRANSFER");
                            if (errorStr.Length > 0)
                            {
                                logtext += ": " + errorStr;
                            }

                            MessageBox.Show(logtext,
                                            StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        }
                        return;
                    }


                    return;
                }

            }

            else if (m_onlineMeasurementHandler.onlineState == ZenraVex.Communication.OnlineMeasurementHandler.OnlineState.PAUSED)
            {
                m_onlineMeasurementHandler.Pause();
                updateActionItems();
            }
        }


        /// <summary>
        /// Toggles the tool strip through the toolbar manager and copies the resulting visibility
        /// into the settings. The settings are not saved to file here.
        /// </summary>
        private void toolMenuBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_toolBarManager.ShowControl(toolMenuStrip, !toolMenuStrip.Visible);
            BasicSettings.getInstance().ToolBarVisible = toolMenuStrip.Visible;
            updateActionItems();
        }

        
        /// <summary>
        /// Rescales the active child's measurement list to the X range the graph currently shows,
        /// then resets the zoom and redraws. Nothing happens when no child window is active.
        /// </summary>
        private void scaleXtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            MDIChild childForm;
            childForm = (MDIChild)ActiveMdiChild;
            if (null != childForm)
            {

                // The X axis minimum and maximum are read before zoomReset runs, so the scaling
                // uses the range the user was looking at.
                childForm.measurementList.ScaleToXView(childForm.graph.Graph.GraphPane.XAxis.Scale.Min,
                     childForm.graph.Graph.GraphPane.XAxis.Scale.Max);
                childForm.graph.zoomReset();
                childForm.updateView();
            }
        }

        /// <summary>
        /// This handler and the three after it each show one device properties dialog as a modal
        /// dialog over the main window, one for each device type.
        /// </summary>
        private void devicepropSMMToolStrip_Click(object sender, EventArgs e)
        {
            DlgDevicePropertiesSMM devicepropdlg = new DlgDevicePropertiesSMM();
            devicepropdlg.ShowDialog(this);
        }

        private void devicepropFCUToolStrip_Click(object sender, EventArgs e)
        {
            DlgDevicePropertiesFCU devicepropdlg = new DlgDevicePropertiesFCU();
            devicepropdlg.ShowDialog(this);
        }

        private void devicepropSMPToolStrip_Click(object sender, EventArgs e)
        {
            DlgDevicePropertiesSMP devicepropdlg = new DlgDevicePropertiesSMP();
            devicepropdlg.ShowDialog(this);
        }

        private void devicepropSMEToolStrip_Click(object sender, EventArgs e)
        {
            DlgDevicePropertiesSME devicepropdlg = new DlgDevicePropertiesSME();
            devicepropdlg.ShowDialog(this);
        }
    }
}
