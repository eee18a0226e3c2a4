/*
 * Adds the parent window's handlers for editing channels of the active child window, reading
 * measurements out of connected devices, and exporting a child's measurements as CSV. Device
 * readout picks one device and dispatches by device type to a routine that opens a connection,
 * lists the stored datasets and lets the user pick some in a dialog. That routine then downloads
 * and converts each pick into a MeasurementList and queues it in readOutMeasurements. Each readout
 * ends by resetting readOutCount and lastCreatedChildQueue and enabling timerReadOutData;
 * CreateMDIChildFromReadOut then turns one queued list per run into a child window and re-enables
 * the timer while entries remain. CSV export writes a header line, seven property lines per
 * measurement and one row per time step, separated by the culture's list separator.
 */
namespace ZenraVex
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using ZedGraph;
    using SourceGrid;
    using Khendys.Controls;

    using IWshRuntimeLibrary;
    using System.Globalization;
    using System.IO;

    using ZenraVex.Utilities;
    using ZenraVex.ViewClasses;
 
    public partial class MDIParent : Form
    {
        #region new MDIchild

        /// <summary>
        /// Opens the channel properties dialog on the active child's measurement list and graph.
        /// The list is taken back only on OK, but the view is refreshed either way. Requires an
        /// active MDIChild.
        /// </summary>
        private void channelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgChannelProperties ChannelSettings = new DlgChannelProperties();
            MDIChild childForm = (MDIChild)this.ActiveMdiChild;
            ChannelSettings.measurementList = childForm.measurementList;
            ChannelSettings.graph = childForm.graph;
            ChannelSettings.isOnlineMode = childForm.isOnlineMode;
            if (ChannelSettings.ShowDialog(this) == DialogResult.OK)
            {
                childForm.measurementList = ChannelSettings.measurementList;
            }
            childForm.updateView();
        }

        /// <summary>
        /// Lets the user add a channel through an editable table. If the table is confirmed, the
        /// channel properties dialog opens right away so the new channel can be configured.
        /// </summary>
        private void insertChannelTabletoolStripMenuItem_Click(object sender, EventArgs e)
        {
            MDIChild childForm = (MDIChild)this.ActiveMdiChild;

            // A child without measurements gets no table; the handler just returns.
            if (childForm.measurementList.measurements.Count < 1)
            {
                return;
            }

            DlgTableView TableView = new DlgTableView();
            TableView.measurementList = childForm.measurementList;
            // readOnly false and editingNewChannel true put the table into the mode for entering a
            // new channel; the plain table handler below leaves both unset.
            TableView.readOnly = false;
            TableView.editingNewChannel = true;

            if (TableView.ShowDialog(this) == DialogResult.OK)
            {
                // The list is adopted and the view refreshed before the properties dialog opens,
                // so that dialog receives the list returned by the table.
                childForm.measurementList = TableView.measurementList;
                childForm.updateView();

                DlgChannelProperties channelSettings = new DlgChannelProperties();
                channelSettings.measurementList = childForm.measurementList;
                channelSettings.graph = childForm.graph;
                channelSettings.isOnlineMode = childForm.isOnlineMode;
                if (channelSettings.ShowDialog() == DialogResult.OK)
                {
                    childForm.measurementList = channelSettings.measurementList;
                }
                childForm.updateView();
            }
        }

        /// <summary>
        /// Shows the active child's measurements in the table dialog without setting its edit
        /// flags. The dialog result is ignored and nothing is copied back.
        /// </summary>
        private void tableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DlgTableView TableView = new DlgTableView();
            MDIChild childForm = (MDIChild)this.ActiveMdiChild;
            TableView.measurementList = childForm.measurementList;

            TableView.ShowDialog(this);
        }

        #endregion

        #region Read out functions

        /// <summary>
        /// Event handler called by File/Readout Menu
        /// Retrieves the list of connected devices and dispatches to the correct readout function.
        /// </summary>
        private void readoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Communication.DeviceInfo selectedDevice;

            // FCU devices are excluded from the search. Any device type other than SME, SMP or SMM
            // falls through the dispatch below without doing anything.
            selectedDevice = DetermineSelectedDevice(Communication.DeviceInfo.DeviceType.unkown, Communication.DeviceInfo.DeviceType.FCU);

            if (selectedDevice == null)
            {
                return;
            }

            if (selectedDevice.Device == Communication.DeviceInfo.DeviceType.SME)
            {
                readoutSME(selectedDevice);
            }
            else if (selectedDevice.Device == Communication.DeviceInfo.DeviceType.SMP)
            {
                readoutSMP(selectedDevice);
            }
            else if (selectedDevice.Device == Communication.DeviceInfo.DeviceType.SMM)
            {
                readoutSMM(selectedDevice);
            }
        }


        /// <summary>
        /// Reads datasets from an SMM device: the device returns file names with matching
        /// descriptions, and the user picks some. Each pick is received as serialized text and
        /// deserialized into a MeasurementList. Each early return after the connection is open
        /// closes it first.
        /// </summary>
        private void readoutSMM(Communication.DeviceInfo selectedDevice)
        {
            Communication.SMConnection connection = new Communication.SMConnection();
            bool bStatus;

            if (connection.Open(selectedDevice) != Communication.ConnectionStatus.OK)
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            string[] rawNames;
            string[] descriptions;

            if (connection.ReceiveFileList(out rawNames, out descriptions) != Communication.ConnectionStatus.OK)
            {
                connection.Close();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            if (rawNames == null || rawNames.Length == 0)
            {
                connection.Close();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_DATASETS"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            // Both lists keep the device order, so an index returned by the dialog addresses a
            // name and its description alike.
            List<string> souceNamesCollection = new List<string>(rawNames);
            List<string> descriptionCollection = new List<string>(descriptions);

            DlgDeviceReadOut deviceReadOut = new DlgDeviceReadOut(souceNamesCollection, descriptionCollection, false);

            if (DialogResult.OK != deviceReadOut.ShowDialog(this))
            {
                connection.Close();
                return;
            }

            int[] selectedMeasurements = deviceReadOut.GetSelectedMeasurements();

            if (selectedMeasurements == null || selectedMeasurements.Length == 0)
            {
                connection.Close();
                return;
            }

            // Each value is a position in souceNamesCollection; lists read before a break stay
            // queued in readOutMeasurements.
            foreach (int selectedIndex in selectedMeasurements)
            {
                bStatus = false;
                DataClasses.MeasurementList measurementList = null;

                // The device path is split on '/' and only its last part is kept as
                // originalFilename, e.g. 'Data/run1' becomes 'run1'. CreateMDIChildFromReadOut
                // uses it as a fallback window title.
                if (connection.ReceiveFile(souceNamesCollection[selectedIndex], out string serializedFile) == Communication.ConnectionStatus.OK)
                {
                    try
                    {
                        measurementList = (DataClasses.MeasurementList)SerializationHelper.DeserializeObject(typeof(DataClasses.MeasurementList), serializedFile, true);

                        string[] shortNameParts = souceNamesCollection[selectedIndex].Split('/');
                        measurementList.originalFilename = shortNameParts[shortNameParts.Length - 1];

                        bStatus = true;
                    }
                    catch (Exception ex)
                    {
                        // A deserialization error is shown with its own message and then also
                        // counts as a failed entry below, so the user sees a second message for
                        // the same entry.
                        MessageBox.Show(ex.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    }
                }

                // The last selected entry only gets an error message, since there is nothing left
                // to continue with. Earlier entries ask whether to go on: OK skips the entry,
                // Cancel stops. The number shown is 1-based, so index 2 appears as 3.
                if (!bStatus)
                {
                    if (selectedIndex == selectedMeasurements[selectedMeasurements.Length - 1])
                    {
                        MessageBox.Show(String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_LOAD_MEASUREMENT"), (selectedIndex + 1)), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        break;
                    }
                    else
                    {
                        if (DialogResult.Cancel == MessageBox.Show(
                                String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_LOAD_MEASUREMENT_CONTINUE"), (selectedIndex + 1)),
                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), MessageBoxButtons.OKCancel))
                        {
                            break;
                        }

                        continue;
                    }
                }

                // Before queuing, each measurement's channels are synced with its input
                // description and given a Y axis in the list's viewing options.
                foreach (DataClasses.Measurement measurement in measurementList.measurements)
                {
                    measurement.SyncChannelsWithInputDesc();
                    measurementList.viewingOptions.createYAxis(measurement);
                }

                readOutMeasurements.Add(measurementList);
            }

            // Resetting readOutCount and the child queue and enabling the timer hands the queued
            // lists to CreateMDIChildFromReadOut, which opens them one per timer run.
            connection.Close();

            readOutCount = 0;
            lastCreatedChildQueue.Clear();
            timerReadOutData.Enabled = true;
        }

        /// <summary>
        /// Reads datasets from an SMP device, which stores files in three fixed directories. Names
        /// from all of them are combined into one list of full paths before the selection dialog
        /// opens. Download and per-entry error handling match readoutSMM, with an extra step that
        /// fills an empty list comment from the measurement's project properties.
        /// </summary>
        private void readoutSMP(Communication.DeviceInfo selectedDevice)
        {
            Communication.SMPConnection connection = new Communication.SMPConnection();

            if (connection.Open(selectedDevice, 0) != Communication.ConnectionStatus.OK)
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"),
                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            string[] directorysToScan = new string[] { "Measurements/FLASH", "Measurements/SD", "Measurements/USB" };
            string[] rawNames;
            List<string> filenameList = new List<string>();
            
            foreach (string directory in directorysToScan)
            {
                rawNames = null;

                // A directory that cannot be listed aborts the whole readout, even after earlier
                // directories were read. The device's last error text, when present, is appended
                // after a colon.
                if (connection.ReceiveFileList(directory, out rawNames) != Communication.ConnectionStatus.OK)
                {
                    string lastError;
                    string error;

                    lastError = connection.GetLastReceivedError();
                    connection.Close();

                    error = StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY");
                    
                    if (!string.IsNullOrEmpty(lastError))
                    {
                        error += ": ";
                        error += lastError;
                    }

                    MessageBox.Show(error, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));

                    return;
                }
                foreach (string name in rawNames)
                {
                    // Entries are stored as 'directory/name', e.g. 'Measurements/SD/run1'. The
                    // same string is passed back to ReceiveFile, and its last part gives the short
                    // file name.
                    filenameList.Add(directory + "/" + name);
                }
            }

            if (filenameList.Count == 0)
            {
                connection.Close();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_DATASETS"),
                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            // SMP files have no descriptions, so null is passed for them.
            DlgDeviceReadOut deviceReadOut = new DlgDeviceReadOut(filenameList, null, false);

            if (DialogResult.OK != deviceReadOut.ShowDialog(this))
            {
                connection.Close();
                return;
            }

            int[] selectedMeasurements = deviceReadOut.GetSelectedMeasurements();

            if (selectedMeasurements == null || selectedMeasurements.Length == 0)
            {
                connection.Close();
                return;
            }

            foreach (int selectedIndex in selectedMeasurements)
            {
                bool readSuccess = false;
                DataClasses.MeasurementList measurementList = null;

                if (connection.ReceiveFile(filenameList[selectedIndex], out string serializedFile) == Communication.ConnectionStatus.OK)
                {
                    try
                    {
                        measurementList = (DataClasses.MeasurementList)SerializationHelper.DeserializeObject(typeof(DataClasses.MeasurementList), serializedFile, true);

                        string[] shortNameParts = filenameList[selectedIndex].Split('/');
                        measurementList.originalFilename = shortNameParts[shortNameParts.Length - 1];

                        readSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        // The connection stays open for the next entries; it is closed after the loop.
                        MessageBox.Show(ex.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    }
                }

                // Same policy as in readoutSMM: the last selected entry only reports the failure,
                // while earlier ones let the user continue or cancel.
                if (!readSuccess)
                {
                    if (selectedIndex == selectedMeasurements[selectedMeasurements.Length - 1])
                    {
                        MessageBox.Show(String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_LOAD_MEASUREMENT"), (selectedIndex + 1)), 
                                        StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        break;
                    }
                    else
                    {
                        if (DialogResult.Cancel == MessageBox.Show(
                                String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_LOAD_MEASUREMENT_CONTINUE"), (selectedIndex + 1)),
                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), MessageBoxButtons.OKCancel))
                        {
                            break;
                        }

                        continue;
                    }
                }

                foreach (DataClasses.Measurement measurement in measurementList.measurements)
                {
                    measurement.SyncChannelsWithInputDesc();
                    measurementList.viewingOptions.createYAxis(measurement);

                    // The comment text is converted to RTF through a rich text box before being
                    // stored. The RTF text is not empty, so only the first measurement with
                    // project properties supplies the comment and the condition fails for later
                    // ones.
                    if (string.IsNullOrEmpty(measurementList.comment) && measurement.SMPProjectProperties != null)
                    {
                        // Load comment from first Measurement if none is stored already
                        ExRichTextBox rtb = new ExRichTextBox();
                        rtb.AppendTextAsRtf(measurement.SMPProjectProperties.Comment);
                        measurementList.comment = rtb.Rtf;
                    }
                }

                readOutMeasurements.Add(measurementList);
            }

            connection.Close();

            readOutCount = 0;
            lastCreatedChildQueue.Clear();
            timerReadOutData.Enabled = true;
        }

        /// <summary>
        /// Reads measurements from an SME device's memory by page commands rather than files. One
        /// page holds a directory of measurement ranges, the first page of each range holds its
        /// project properties and memory parameters, and the full page span holds the measurement
        /// data. Unlike the other readouts it clears readOutMeasurements first, and any send or
        /// conversion failure during the directory scan aborts the whole readout.
        /// </summary>
        private void readoutSME(Communication.DeviceInfo selectedDevice)
        {
            Communication.SMEConnection connection = new Communication.SMEConnection();

            if (connection.Open(selectedDevice) != Communication.ConnectionStatus.OK)
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"),
                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));

                return;
            }

            // Both indices equal request a single page, as for each range's first page below;
            // after Send the reply is read from getPages.pageData.
            Communication.CommandGetPages getPages = new Communication.CommandGetPages(7, 7);

            if (connection.Send(getPages) != Communication.ConnectionStatus.OK)
            {
                connection.Close();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY"),
                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            List<Communication.MemoryMeasurementRange> rangeList = null;

            try
            {
                // A directory page the converter cannot handle throws, and this is reported like a
                // failed directory read.
                rangeList = Communication.MemoryDirectoryConverter.Convert(getPages.pageData);
            }
            catch (Exception)
            {
                connection.Close();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY"),
                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            // titleCollection and isTriggered are filled in step with rangeList, so one index from
            // the dialog addresses all three.
            List<string> titleCollection = new List<string>(rangeList.Count);
            List<bool> isTriggered = new List<bool>(rangeList.Count);
            readOutMeasurements.Clear();
            Communication.MemoryParameters memParameter;

            foreach (Communication.MemoryMeasurementRange range in rangeList)
            {
                getPages = new Communication.CommandGetPages(range.firstPageIndex, range.firstPageIndex);

                if (connection.Send(getPages) == Communication.ConnectionStatus.OK)
                {
                    DataClasses.ProjectProperties ppParameters;

                    try
                    {
                        ppParameters = Communication.ProjectPropertiesConverter.ConvertToProperties(getPages.pageData);
                    }
                    catch (Exception)
                    {
                        connection.Close();
                        MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        return;
                    }

                    titleCollection.Add(ppParameters.name);

                    try
                    {
                        // The memory parameters follow the project properties in the same page, so
                        // they are read starting at ProjectPropertiesConverter.streamLength.
                        memParameter = Communication.MemoryParametersConverter.Convert(getPages.pageData, Communication.ProjectPropertiesConverter.streamLength);
                    }
                    catch (Exception)
                    {
                        connection.Close();
                        MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        return;
                    }

                    // Only AUTO and MANUAL recordings take the trigger flag from memory. Every
                    // other recording mode counts as triggered, so its data can be read out.
                    if (ppParameters.recMode == DataClasses.ProjectProperties.RecMode.AUTO  ||
                        ppParameters.recMode == DataClasses.ProjectProperties.RecMode.MANUAL)
                    {
                        isTriggered.Add(memParameter.mssRAMTrig);
                    }
                    else
                    {
                        isTriggered.Add(true);
                    }
                }
                else
                {
                    connection.Close();
                    MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_READ_DIRECTORY"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    return;
                }
            }

            // With no ranges the loop above did nothing; this reports that the device holds no
            // datasets.
            if (rangeList.Count == 0)
            {
                connection.Close();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_DATASETS"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return;
            }

            DlgDeviceReadOut deviceReadOut = new DlgDeviceReadOut(titleCollection, null, false);

            if (DialogResult.OK != deviceReadOut.ShowDialog(this))
            {
                connection.Close();
                return;
            }

            int[] selectedMeasurements = deviceReadOut.GetSelectedMeasurements();

            if (selectedMeasurements == null || selectedMeasurements.Length == 0)
            {
                connection.Close();
                return;
            }

            // Untriggered measurements are skipped with a message showing their 1-based number;
            // the rest are downloaded.
            foreach (int activatedMeasurementIndex in selectedMeasurements)
            {
                if (!isTriggered[activatedMeasurementIndex])
                {
                    MessageBox.Show(String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_NOT_TRIGGERED"), (activatedMeasurementIndex + 1)),
                                                  StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                    continue;
                }

                int retries;
                bool dataValid = false;

                // Sending the full page span is tried up to three times. The loop stops at the
                // first successful send, and getPages then holds that reply.
                for (retries = 0; retries < 3 && !dataValid; retries++)
                {
                    getPages = new Communication.CommandGetPages(rangeList[activatedMeasurementIndex].firstPageIndex, rangeList[activatedMeasurementIndex].lastPageIndex);

                    if (connection.Send(getPages) == Communication.ConnectionStatus.OK)
                    {
                        dataValid = true;
                    }
                }

                DataClasses.Measurement measurement = null;

                // A conversion error is treated like three failed sends. Unlike the file-based
                // readouts, a failed measurement closes the connection and ends the readout.
                try
                {
                    if (dataValid)
                    {
                        measurement = Communication.MemoryMeasurementConverter.Convert(getPages.pageData);
                    }
                }
                catch (Exception)
                {
                    dataValid = false;
                }

                if (!dataValid)
                {
                    connection.Close();

                    MessageBox.Show(String.Format(StringLoader.getInstance().LoadString("KEY_ERROR_LOAD_MEASUREMENT"), (activatedMeasurementIndex + 1)),
                                    StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));

                    return;
                }

                // The version numbers reported by the connection are copied into the measurement's
                // project properties.
                measurement.projectProperties.majorVersion = connection.majorVersion;
                measurement.projectProperties.minorVersion = connection.minorVersion;

                // Each SME measurement gets its own MeasurementList, so each one opens in its own
                // child window.
                DataClasses.MeasurementList measurementList = new DataClasses.MeasurementList();
                measurementList.measurements.Add(measurement);
                measurementList.viewingOptions.createYAxis(measurement);
                readOutMeasurements.Add(measurementList);
            }

            connection.Close();

            readOutCount = 0;
            lastCreatedChildQueue.Clear();
            timerReadOutData.Enabled = true;
        }

        /// <summary>
        /// Turns the first queued MeasurementList into a new child window on each call and
        /// re-enables timerReadOutData while more remain, so a batch of three lists opens over
        /// three timer runs. The timer is switched off first so that no further tick runs while a
        /// window is being built.
        /// </summary>
        private void CreateMDIChildFromReadOut(object sender, EventArgs e)
        {
            timerReadOutData.Enabled = false;

            try
            {
                if (readOutMeasurements.Count > 0)
                {
                    MDIChild childform = new MDIChild();

                    childform.measurementList = readOutMeasurements[0];
                    childform.MdiParent = this;
                    // The bare name of the device file is no path: it names the window only.
                    string title = "";

                    // The window title prefers the first measurement's name and falls back to the
                    // device file name. With neither, it holds only the counter.
                    if (!String.IsNullOrEmpty(childform.measurementList.originalFilename))
                    {
                        title = childform.measurementList.originalFilename;
                    }

                    if (!String.IsNullOrEmpty(childform.measurementList.measurements[0].name))
                    {
                        title = childform.measurementList.measurements[0].name;
                    }

                    // The child is marked as not yet saved, and a change-detection copy is taken
                    // from the freshly loaded list.
                    childform.originalFileNotSaved = true;
                    childform.CreateChangeDetectionCopy();

                    // Every window after the first one of a batch is set to not TopMost.
                    if (readOutCount > 0)
                    {
                        childform.TopMost = false;
                    }

                    childform.Show();
                    // Title is prefixed with a 1-based running count, e.g. "1 name", "2 name"; set
                    // after Show, whose Load would put the file name in its place.
                    childform.Text = (readOutCount + 1).ToString() + " " + title;

                    readOutMeasurements.RemoveAt(0);
                    updateActionItems();

                    // readOutCount counts the windows created since the readout started; each
                    // readout routine resets it to zero.
                    readOutCount++;

                    // Trimming to fewer than two entries before the Add below keeps at most two
                    // recent windows. Those are the windows closed if creating a later window
                    // fails.
                    while (lastCreatedChildQueue.Count >= 2)
                    {
                        // There is only one child that can be used as template for the next child creation
                        lastCreatedChildQueue.RemoveAt(0);
                    }

                    lastCreatedChildQueue.Add(childform);
                }
            }
            catch (Exception)
            {
                // On any failure, the recently created children in the queue are closed without
                // saving and all pending lists are dropped. A garbage collection is then forced
                // before the message is shown.
                foreach (MDIChild childform in lastCreatedChildQueue)
                {
                    childform.CloseWithoutSave();
                    childform.Parent = null;
                }

                lastCreatedChildQueue.Clear();
                readOutMeasurements.Clear();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_TOO_MUCH_WND"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            }

            // After a failure the pending list is empty, so the timer stays off and the queue is
            // cleared, which ends the batch.
            if (readOutMeasurements.Count > 0)
            {
                timerReadOutData.Enabled = true;
            }
            else
            {
                lastCreatedChildQueue.Clear();
            }
        }

        /// <summary>
        /// Searches for connected devices of expected_type, excluding not_expected_type, and
        /// returns the one to use. It returns null when the search fails, finds nothing, or the
        /// user cancels the selection dialog; every null case except the cancel shows a message
        /// first.
        /// </summary>
        public static Communication.DeviceInfo DetermineSelectedDevice(Communication.DeviceInfo.DeviceType expected_type, Communication.DeviceInfo.DeviceType not_expected_type)
        {
            // The wait cursor covers only the enumeration and is reset before any message box
            // appears.
            Cursor.Current = Cursors.WaitCursor;
            List<Communication.DeviceInfo> deviceList;

            bool searched = Communication.Devices.Enumerate(out deviceList, expected_type, not_expected_type);

            Cursor.Current = Cursors.Default;

            if (!searched)
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_DEVICE_SEARCH"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return null;
            }

            if (deviceList.Count == 0)
            {
                MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_DEVICES_FOUND"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                return null;
            }

            Communication.DeviceInfo selectedDevice;

            if (1 == deviceList.Count)
            {
                // If only one device is connected then autoselect it and do not show dialog
                selectedDevice = deviceList[0];
            }
            else
            {
                DlgDeviceSelection dlgDeviceSelection = new DlgDeviceSelection(deviceList);

                if (DialogResult.OK != dlgDeviceSelection.ShowDialog())
                {
                    return null;
                }

                selectedDevice = dlgDeviceSelection.GetSelectedDevice();
            }

            return selectedDevice;
        }

        #endregion

        #region File menu functions

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ActiveMdiChild.Close();
            updateActionItems();
        }

        /// <summary>
        /// Exports the active child to a CSV file chosen by the user. The dialog starts in the
        /// remembered measurement directory; after a successful write, that directory is set to the
        /// file's folder and the settings are saved.
        /// </summary>
        private void extableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringLoader strLoader = StringLoader.getInstance();
            SaveFileDialog fileDlg = new SaveFileDialog();
            
            fileDlg.InitialDirectory = ZenraVex.Utilities.BasicSettings.getInstance().measureDir;

            MDIChild childForm = (MDIChild)this.ActiveMdiChild;
            string filename = childForm.filename;

            // A child without a file name uses its first measurement's name, with every character
            // invalid in file names replaced by '_'. For example, 'Run 1/2' becomes 'Run 1_2' and
            // then 'Run 1_2.csv'.
            if (filename == "" && childForm.measurementList.measurements.Count > 0)
            {
                filename = childForm.measurementList.measurements[0].name;

                char[] invalidFileNameCharList = System.IO.Path.GetInvalidFileNameChars();
                foreach (char invalidFileNameChar in invalidFileNameCharList)
                {
                    filename = filename.Replace(invalidFileNameChar, '_');
                }
            }

            fileDlg.Filter = strLoader.LoadString("KEY_FILE_FILTER_CSV");
            fileDlg.FileName = System.IO.Path.ChangeExtension(filename, "csv");

            if (fileDlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Any exception while writing or saving the settings shows one write-error
                    // message. The directory setting is updated only when the file was written
                    // without an exception.
                    using (StreamWriter writer = new StreamWriter(fileDlg.FileName))
                    {
                        WriteCSVData(writer, childForm);
                    }

                    ZenraVex.Utilities.BasicSettings.getInstance().measureDir = System.IO.Path.GetDirectoryName(fileDlg.FileName);
                    ZenraVex.Utilities.BasicSettings.SerializeObject(ZenraVex.Utilities.BasicSettings.getInstance());
                }
                catch (Exception)
                {
                    MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_FILE_WRITE"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                }
            }
        }

        /// <summary>
        /// Writes the CSV body: a line with the child's file name, then, for each measurement,
        /// seven property lines and one data row per time step. After a first column holding the
        /// row label, every channel takes three columns: minimum, maximum and actual.
        /// </summary>
        private void WriteCSVData(StreamWriter writer, MDIChild childForm)
        {
            StringLoader strLoader = StringLoader.getInstance();
            // The separator follows the current culture, e.g. ',' under en-US.
            String csvSeperator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            // Create header line
            writer.Write(strLoader.LoadString("KEY_CSV_MEASUREMENT_FILE_NAME"));
            writer.Write(csvSeperator);
            writer.WriteLine(Path.GetFileName(childForm.filename));

            DataClasses.MeasurementViewingOptions viewingOptions = childForm.measurementList.viewingOptions;

            foreach (DataClasses.Measurement measurement in childForm.measurementList.measurements)
            {
                // Write measurement and channel properties
                for (int propertyLine = 0; propertyLine < 7; propertyLine++)
                {
                    // The indices 0 to 6 match the cases of WriteCSVChannelProperty.
                    WriteCSVChannelProperty (writer, propertyLine, measurement, viewingOptions);
                }

                // Write all data
                List<int> nPointsPerChannel = new List<int>(measurement.channels.Count);
                // stepsPerIteration[i] is the number of rows between two values of channel i.
                List<int> stepsPerIteration = new List<int>(measurement.channels.Count);

                // A channel's length is the longest of its min, max and actual lists.
                // maxIterations, the longest of those over all channels, sets the number of data
                // rows.
                int maxIterations = 0;
                foreach (DataClasses.Channel channel in measurement.channels)
                {
                    int iterations = channel.actValues.Count;
                    if (iterations < channel.minValues.Count)
                    {
                        iterations = channel.minValues.Count;
                    }
                    if (iterations < channel.maxValues.Count)
                    {
                        iterations = channel.maxValues.Count;
                    }
                    nPointsPerChannel.Add(iterations);

                    if (maxIterations < iterations)
                    {
                        maxIterations = iterations;
                    }

                    // A channel sampled every channel.interval while the measurement steps by
                    // measurement.interval gets a value every truncated ratio of rows. For
                    // example, 500 over 100 gives 5, so its values appear on rows 0, 5 and 10. A
                    // channel without values or without a positive interval gets int.MaxValue,
                    // which leaves all its cells empty.
                    if (iterations > 0 && channel.interval > 0)
                    {
                        stepsPerIteration.Add((int)(channel.interval / measurement.interval));
                    }
                    else
                    {
                        stepsPerIteration.Add(int.MaxValue);
                    }
                }

                for (int iteration = 0; iteration < maxIterations; iteration++)
                {
                    DateTime dateTime;
                    // Point measurements are labelled with a 1-based row number instead of a time.
                    if (measurement.IsPointMeasure())
                    {
                        writer.Write("{0}", iteration + 1);
                    }
                    else
                    {
                        // time is the offset in milliseconds from the measurement start.
                        double time = iteration * measurement.interval;
                        string day = "";

                        // Extract date
                        if (viewingOptions.xAxisProperties.TimeScalAbsolute)
                        {
                            // With an absolute time scale, a date is prefixed only when the
                            // measurement's start and end fall on different days of the year; each
                            // row then shows the date of its own timestamp.
                            if (measurement.dateTime.DayOfYear != measurement.dateTime.AddMilliseconds(measurement.duration).DayOfYear)
                            {
                                dateTime = measurement.dateTime;
                                dateTime = dateTime.AddMilliseconds(time);
                                day = dateTime.ToShortDateString() + " ";
                            }

                            // Remove date
                            time += measurement.dateTime.TimeOfDay.TotalSeconds * 1000;
                            // Adding the start time of day and wrapping at one day (86400000 ms)
                            // turns the offset into a clock time. For example, a start at 23:59:00
                            // with a 30000 ms interval puts row 4 at 86460000, which wraps to
                            // 60000, i.e. 00:01:00, shown with the next day's date.
                            time %= (1000 * 3600 * 24);
                        }

                        writer.Write(day + ValFormat.StdTimeFormat(time));
                    }

                    for (int i = 0; i < measurement.channels.Count; i++)
                    {
                        writer.Write(csvSeperator);

                        // channelIteration is the index into the channel's value lists for this
                        // row; it is used only when the row falls on one of the channel's steps.
                        int channelIteration = iteration / stepsPerIteration[i];
                        if (stepsPerIteration[i] < int.MaxValue && (iteration % stepsPerIteration[i]) == 0)
                        {
                            // Values are converted from the channel's stored unit into the viewing
                            // unit, which is the same unit written in the property lines, and
                            // printed with three decimals.
                            string destUnit = viewingOptions.getViewingUnit(measurement.channels[i]);
                            // A list too short for this row leaves its cell empty, but the
                            // separators are still written so later columns stay aligned.
                            if (measurement.channels[i].minValues.Count > channelIteration)
                            {
                                writer.Write(
                                    "{0:f3}",
                                    UnitConverter.convertValue(
                                        measurement.channels[i].minValues[channelIteration],
                                        measurement.channels[i].unit,
                                        destUnit));
                            }

                            writer.Write(csvSeperator);

                            if (measurement.channels[i].maxValues.Count > channelIteration)
                            {
                                writer.Write(
                                    "{0:f3}",
                                    UnitConverter.convertValue(
                                        measurement.channels[i].maxValues[channelIteration],
                                        measurement.channels[i].unit,
                                        destUnit));
                            }

                            writer.Write(csvSeperator);

                            if (measurement.channels[i].actValues.Count > channelIteration)
                            {
                                writer.Write(
                                    "{0:f3}",
                                    UnitConverter.convertValue(
                                        measurement.channels[i].actValues[channelIteration],
                                        measurement.channels[i].unit, 
                                        destUnit));
                            }
                        }
                        else
                        {
                            // Rows without a value for this channel write two more separators, the
                            // same count as the value branch, so the channel still spans three
                            // columns.
                            writer.Write(csvSeperator);
                            writer.Write(csvSeperator);
                        }
                    }
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes one property line for a measurement: a label from the string table in the first
        /// column, then three columns per channel, matching the layout of the data rows.
        /// </summary>
        private void WriteCSVChannelProperty (StreamWriter writer, int propertyLine, DataClasses.Measurement measurement, DataClasses.MeasurementViewingOptions viewingOptions)
        {
            StringLoader strLoader = StringLoader.getInstance();
            String csvSeperator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            string propertyName;
            string channelNr = "";

            string minString = "";
            string maxString = "";
            string actString = "";

            switch (propertyLine)
            {
                // Cases 5 and 6 also load texts that are written for each channel below.
                case 0:
                    propertyName = "KEY_CSV_MEASUREMENT_NAME";
                    break;
                case 1:
                    propertyName = "KEY_CSV_DATE";
                    break;
                case 2:
                    propertyName = "KEY_CSV_TIME";
                    break;
                case 3:
                    propertyName = "KEY_CSV_CHANNEL_NAME";
                    break;
                case 4:
                    propertyName = "KEY_CSV_UNIT";
                    break;
                case 5:
                    propertyName = "KEY_CSV_CHANNEL_INDEX";
                    channelNr = strLoader.LoadString("KEY_CSV_CHANNEL");
                    break;
                case 6:
                    propertyName = "KEY_CSV_TIME_POINTS";
                    minString = strLoader.LoadString("KEY_CSV_MIN_VALUE");
                    maxString = strLoader.LoadString("KEY_CSV_MAX_VALUE");
                    actString = strLoader.LoadString("KEY_CSV_ACT_VALUE");
                    break;
                default:
                    propertyName = "";
                    break;
            }

            writer.Write(strLoader.LoadString(propertyName));

            // Cases 0 to 2 repeat measurement-wide values (name, short date, long time) under
            // every channel.
            foreach (DataClasses.Channel channel in measurement.channels)
            {
                writer.Write(csvSeperator);
                
                switch (propertyLine)
                {
                    case 0:
                        writer.Write(measurement.name);
                        break;
                    case 1:
                        writer.Write("{0:d}", measurement.dateTime);
                        break;
                    case 2:
                        writer.Write("{0:T}", measurement.dateTime);
                        break;
                    case 3:
                        writer.Write(channel.name);
                        break;
                    case 4:
                        writer.Write(viewingOptions.getViewingUnit (channel));
                        break;
                    case 5:
                        // The channel text loaded for case 5 is used as a format string, with the
                        // channel's short name as its argument.
                        writer.Write(channelNr, channel.short_name);
                        break;
                    // The last property line labels the three columns as min, max and actual, in
                    // the same order as the data rows. continue skips the two padding separators,
                    // since these three texts already fill the channel's columns.
                    case 6:
                        writer.Write(minString);
                        writer.Write(csvSeperator);
                        writer.Write(maxString);
                        writer.Write(csvSeperator);
                        writer.Write(actString);
                        continue;
                }

                // Every other case writes one value and then two separators to pad the channel to
                // three columns.
                writer.Write(csvSeperator);
                writer.Write(csvSeperator);
            }

            writer.WriteLine();
        }

        #endregion
    }
}
