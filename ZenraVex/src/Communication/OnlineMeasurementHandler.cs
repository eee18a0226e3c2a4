namespace ZenraVex.Communication
{
  using Seldelio.Comm;
  using ZenraVex.DataClasses;
  using ZenraVex.Utilities;
  using ZenraVex.ViewClasses;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Windows.Forms;
  using System.Xml.Serialization;
  using DevAge.Windows.Forms;

  /// <summary>
  /// The class OnlineMeasurementHandler controls the progress
  /// during measuring mode. It opens the connection to the selected device,
  /// starts the online measurement and passes received data to the measurement.
  /// Responses are handed to the class MDIParent.
  /// </summary>
  public class OnlineMeasurementHandler
  {
    // public members

    /// <summary>
    /// Current OnlineState type determines the behaviour of the
    /// OnlineMeasurementHandler and the dialog update.
    /// </summary>
    public OnlineState onlineState
    {
      get { return this.m_onlineState; }
      private set { this.m_onlineState = value; }
    }

    public MDIChild.OnlineModeType onlineModeType
    {
      get { return this.m_onlineModeType; }
      private set { this.m_onlineModeType = value; }
    }

    /// <summary>
    /// Initiate device with given settings and read measurment, channel properties.
    /// then generate a measurement with selected device.
    /// Will be called at initialisation of the online measurement.
    /// </summary>
    public ConnectionStatus ReadMeasurmentHeaderInfos(DeviceInfo selectedDevice, int transmissionRate, out Measurement measurement)
    {
      //initalise return value definitions
      ConnectionStatus statusReturn;                //status return value of connect / start online measurement function

      //initalise changeable variables with default values
      measurement = null;                           //return failure (null) if requestion fails

      //as readMeasurementHeader is always triggered after an instance of OnlineMeasurmentHandler is
      //newly created, and the method should not be called only if already an instance exists and is
      //online measuring, this check should be sufficient
      if (onlineState != OnlineState.STOPPED)
        return ConnectionStatus.UNKNOWN_ERROR;

      // Each device type has its own connection class. Any other type fails before a connection is
      // opened.
      if (selectedDevice.Device == DeviceInfo.DeviceType.SME)
      {
        m_connection = new SMEConnection();
      }
      else if (selectedDevice.Device == DeviceInfo.DeviceType.SMP)
      {
        m_connection = new SMPConnection();
      }
      else if (selectedDevice.Device == DeviceInfo.DeviceType.SMM)
      {
        m_connection = new SMConnection();
      }
      else
      {
        return ConnectionStatus.UNKNOWN_ERROR;
      }

      statusReturn = m_connection.Open(selectedDevice, (uint)transmissionRate);

      // Open failed, so there is nothing to close.
      if (statusReturn != ConnectionStatus.OK)
      {
        return statusReturn;
      }

      //exchange data with SM-Ethernet
      if (m_connection.GetType() == typeof(SMEConnection))
      {
        CommandGetProjectProperties cmdGetReceiveProject = new CommandGetProjectProperties(ProjectPropertyType.eReceiveProject);

        statusReturn = ((SMEConnection)m_connection).Send(cmdGetReceiveProject);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        CommandGetSensorParameters cmdGetSensorParameters = new CommandGetSensorParameters();

        statusReturn = ((SMEConnection)m_connection).Send(cmdGetSensorParameters);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        // abbruch der online-messung, da kein sensor verbunden ist
        if ((cmdGetSensorParameters.parameters.pChannelMask == 0) && (cmdGetSensorParameters.parameters.tChannelMask == 0))
        {
          m_connection.Close();
          return ConnectionStatus.NO_SENSOR_ERROR;
        }

        m_onlineMeasurementConverter = new OnlineMeasurementSMEConverter(cmdGetReceiveProject.properties, cmdGetSensorParameters.parameters, transmissionRate);
        // The converter's project properties do not carry the firmware version, so it is copied
        // from the connection.
        m_onlineMeasurementConverter.measurement.projectProperties.majorVersion = ((SMEConnection)m_connection).majorVersion;
        m_onlineMeasurementConverter.measurement.projectProperties.minorVersion = ((SMEConnection)m_connection).minorVersion;

        measurement = m_onlineMeasurementConverter.measurement;
      }
      else if (m_connection.GetType() == typeof(SMPConnection))  // exchange data with SMPCom
      {
        string cmdReceiveProject;

        statusReturn = ((SMPConnection)m_connection).ReceiveFile("Projects/Current/Project.xml", out cmdReceiveProject);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        StringReader stringread = new StringReader(cmdReceiveProject);
        XmlSerializer serializer = new XmlSerializer(typeof(SMPProjectProperties));
        SMPProjectProperties MeasProjectProperties;

        try
        {
          MeasProjectProperties = (SMPProjectProperties)serializer.Deserialize(stringread);
        }
        catch (System.Exception)
        {
          m_connection.Close();
          return ConnectionStatus.PROTOCOL_ERROR;
        }

        // abbruch der online-messung, da kein sensor verbunden ist
        if (MeasProjectProperties.InputDescriptions.Count == 0)
        {
          m_connection.Close();
          return ConnectionStatus.NO_SENSOR_ERROR;
        }

        m_onlineMeasurementConverter = new OnlineMeasurementSMPConverter(MeasProjectProperties, transmissionRate);

        measurement = m_onlineMeasurementConverter.measurement;
      }
      else if (m_connection.GetType() == typeof(SMConnection))  // exchange data with SM-USB
      {
        string cmdReceiveProject;

        statusReturn = ((SMConnection)m_connection).ReceiveFile("CurrentProject", out cmdReceiveProject);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        StringReader stringread = new StringReader(cmdReceiveProject);
        XmlSerializer serializer = new XmlSerializer(typeof(SMProjectProperties));
        SMProjectProperties MeasProjectProperties;

        try
        {
          MeasProjectProperties = (SMProjectProperties)serializer.Deserialize(stringread);
        }
        catch (System.Exception)
        {
          m_connection.Close();
          return ConnectionStatus.PROTOCOL_ERROR;
        }

        // abbruch der online-messung, da kein sensor verbunden ist
        if (MeasProjectProperties.SMInputDescriptions.Count == 0)
        {
          m_connection.Close();
          return ConnectionStatus.NO_SENSOR_ERROR;
        }

        m_onlineMeasurementConverter = new OnlineMeasurementSMConverter(MeasProjectProperties, transmissionRate);

        measurement = m_onlineMeasurementConverter.measurement;
      }

      // This method only reads header information, so the connection is always closed. The status
      // from the last step is returned, which is OK on success.
      m_connection.Close();

      return statusReturn;
    }

    /// <summary>
    /// Will start an online measurement
    /// </summary>
    /// <param name="selectedDevice">the selected device to start measuring with</param>
    /// <param name="transmissionRate">the transmission rate for the measurement</param>
    /// <param name="measurementList">the measurement list currently viewing</param>
    /// <param name="autoSave">saves the measurement according to the autoSaveMode to the autoSaveFile if auto save is demanded (autoSave = true)</param>
    /// <param name="autoSaveFile">the target file for the measurement saving</param>
    /// <param name="autoRepeat">if autoSave is selected would create new files and saves there measurements (if there was a measurement)</param>
    /// <param name="onlineModeType">the type of online measurement, where online project measurement specifies whether it shall continue measuring after max save time is reached or not</param>
    /// <param name="view_type">the viewtype to use to show the analog graph view</param>
    /// <param name="SMPOnlineProjectMeasureProperties">current project properties (only used in project measure mode)</param>
    /// <param name="parentWindow">the mdi parent window for new created mdi child window</param>
    public ConnectionStatus Start(DeviceInfo selectedDevice, int transmissionRate, MeasurementList measurementList, bool autoSave, string autoSaveFile, bool autoRepeat, MDIChild.OnlineModeType onlineModeType, Sequence.SeqViewingType view_type, SMPProjectProperties SMPOnlineProjectMeasureProperties, MDIParent parentWindow)
    {
      //initalise return value definitions
      ConnectionStatus statusReturn;                //status return value of connect / start online measurement function

      // A handler instance can only start from STOPPED. A second Start while running returns
      // UNKNOWN_ERROR without touching the connection.
      if (this.onlineState != OnlineState.STOPPED)
        return ConnectionStatus.UNKNOWN_ERROR;

      if (selectedDevice.Device == DeviceInfo.DeviceType.SME)
      {
        m_connection = new SMEConnection();
      }
      else if (selectedDevice.Device == DeviceInfo.DeviceType.SMP)
      {
        m_connection = new SMPConnection();
      }
        else if (selectedDevice.Device == DeviceInfo.DeviceType.SMM)
        {
            m_connection = new SMConnection();
        }
        else
      {
        return ConnectionStatus.UNKNOWN_ERROR;
      }

      // a failed start must not report on the converter of an earlier measurement
      m_onlineMeasurementConverter = null;
      statusReturn = m_connection.Open(selectedDevice, (uint)transmissionRate);

      if (statusReturn != ConnectionStatus.OK)
      {
        return statusReturn;
      }

      // The mode is stored before the device exchange, because the data handlers read it to decide
      // on project stop triggers.
      this.m_onlineModeType = onlineModeType;

      if (m_connection is SMEConnection)
      {
        CommandSetTransmissionRate cmdTransmissionRate = new CommandSetTransmissionRate(transmissionRate);

        statusReturn = ((SMEConnection)m_connection).Send(cmdTransmissionRate);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        CommandGetProjectProperties cmdGetReceiveProject = new CommandGetProjectProperties(ProjectPropertyType.eReceiveProject);

        statusReturn = ((SMEConnection)m_connection).Send(cmdGetReceiveProject);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        CommandGetSensorParameters cmdGetSensorParameters = new CommandGetSensorParameters();

        statusReturn = ((SMEConnection)m_connection).Send(cmdGetSensorParameters);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        // abbruch der online-messung, da kein sensor verbunden ist
        if ((cmdGetSensorParameters.parameters.pChannelMask == 0) && (cmdGetSensorParameters.parameters.tChannelMask == 0))
        {
          m_connection.Close();
          return ConnectionStatus.NO_SENSOR_ERROR;
        }

        m_onlineMeasurementConverter = new OnlineMeasurementSMEConverter(cmdGetReceiveProject.properties, cmdGetSensorParameters.parameters, transmissionRate);
        m_onlineMeasurementConverter.measurement.projectProperties.majorVersion = ((SMEConnection)m_connection).majorVersion;
        m_onlineMeasurementConverter.measurement.projectProperties.minorVersion = ((SMEConnection)m_connection).minorVersion;

        if (onlineModeType == MDIChild.OnlineModeType.eOnlinePointMeasure)
          m_onlineMeasurementConverter.measurement.OnlineProjectPointMeasureActive = true;
      }
      else if (m_connection is SMPConnection)  // exchange data with SMPCom
      {
        // In project mode with given properties, the project file is not read from the device. The
        // caller's properties are used and changed in place.
        if ((onlineModeType == MDIChild.OnlineModeType.eOnlineProjectMeasure)
          && (SMPOnlineProjectMeasureProperties != null))
        {
          m_onlineMeasurementConverter = new OnlineMeasurementSMPConverter(SMPOnlineProjectMeasureProperties, transmissionRate);

          // A point-recording project is run as start/stop recording during the online session.
          // The point data is finalised on Stop.
          if (SMPOnlineProjectMeasureProperties.RecProject == SMPProjectProperties.RecProjectType.ePoint)
          {
            m_onlineMeasurementConverter.measurement.OnlineProjectPointMeasureActive = true;
            // falls im projekt "point-recording" aktiviert war, dann im weiteren verlauf startstop-recording verwenden...
            SMPOnlineProjectMeasureProperties.RecProject = SMPProjectProperties.RecProjectType.eStartStop;
          }
        }
        else
        {
          string cmdReceiveProject;

          statusReturn = ((SMPConnection)m_connection).ReceiveFile("Projects/Current/Project.xml", out cmdReceiveProject);
          if (statusReturn != ConnectionStatus.OK)
          {
            m_connection.Close();
            return statusReturn;
          }

          SMPProjectProperties MeasProjectProperties;

          try
          {
            MeasProjectProperties = (SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), cmdReceiveProject, true);
          }
          catch (System.Exception e)
          {
            System.Windows.Forms.MessageBox.Show(e.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
            m_connection.Close();
            return ConnectionStatus.PROTOCOL_ERROR;
          }

          // abbruch der online-messung, da kein sensor verbunden ist
          if (MeasProjectProperties.InputDescriptions.Count == 0)
          {
            m_connection.Close();
            return ConnectionStatus.NO_SENSOR_ERROR;
          }

          // When the project comes from the device, start/stop recording is always forced and the
          // trigger state is reset, so no old trigger fires at once.
          MeasProjectProperties.RecProject = SMPProjectProperties.RecProjectType.eStartStop;
          MeasProjectProperties.triggerReset();

          m_onlineMeasurementConverter = new OnlineMeasurementSMPConverter(MeasProjectProperties, transmissionRate);

          if (onlineModeType == MDIChild.OnlineModeType.eOnlinePointMeasure)
            m_onlineMeasurementConverter.measurement.OnlineProjectPointMeasureActive = true;
        }
      }
      else if (m_connection is SMConnection)  // exchange data with SM-USB
      {
        string cmdReceiveProject;

        statusReturn = ((SMConnection)m_connection).ReceiveFile("CurrentProject", out cmdReceiveProject);
        if (statusReturn != ConnectionStatus.OK)
        {
          m_connection.Close();
          return statusReturn;
        }

        SMProjectProperties MeasProjectProperties;

        try
        {
          MeasProjectProperties = (SMProjectProperties)SerializationHelper.DeserializeObject(typeof(SMProjectProperties), cmdReceiveProject, true);
        }
        catch (System.Exception e)
        {
          System.Windows.Forms.MessageBox.Show(e.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
          m_connection.Close();
          return ConnectionStatus.PROTOCOL_ERROR;
        }

        // abbruch der online-messung, da kein sensor verbunden ist
        if (MeasProjectProperties.SMInputDescriptions.Count == 0)
        {
          m_connection.Close();
          return ConnectionStatus.NO_SENSOR_ERROR;
        }

        m_onlineMeasurementConverter = new OnlineMeasurementSMConverter(MeasProjectProperties, transmissionRate);

        if (onlineModeType == MDIChild.OnlineModeType.eOnlinePointMeasure)
          m_onlineMeasurementConverter.measurement.OnlineProjectPointMeasureActive = true;
      }

      m_updateWindow = new MDIChild();

      this.m_autoSave = autoSave; this.m_autoRepeat = autoRepeat;
      if (m_autoSave)
      {
        // The temporary file extension follows the device type: .sceo for SME, .scmo for SMM, and
        // .scpo otherwise. The intermediate file sits next to it with an "_imd" suffix.
        String defExt = ".scpo";
        if (selectedDevice.Device == DeviceInfo.DeviceType.SME)
          defExt = ".sceo";
        else if (selectedDevice.Device == DeviceInfo.DeviceType.SMM)
          defExt = ".scmo";
        m_updateWindow.temporaryFilePath = TemporaryFileHelper.CreateTemporaryFileName(defExt);
        m_intermediatePath = Path.GetDirectoryName(m_updateWindow.temporaryFilePath) +
          "\\" + Path.GetFileNameWithoutExtension(m_updateWindow.temporaryFilePath) + "_imd" + defExt;
      }
      else
      {
        // Empty paths turn temp-file saving off. The final save on completion checks for this
        // empty path.
        m_updateWindow.temporaryFilePath = "";
        m_intermediatePath = "";
      }
      m_updateWindow.measurementList = new MeasurementList();
      m_updateWindow.CreateChangeDetectionCopy();
      m_updateWindow.measurementList.measurements.Add(m_onlineMeasurementConverter.measurement);
      m_updateWindow.measurementList.viewingOptions.createYAxis(m_onlineMeasurementConverter.measurement);
      if (measurementList != null)
        m_updateWindow.measurementList.CopyViewingOptions(measurementList);
      // Without autosave, the x axis shows an auto-scaled moving window. With autosave, the copied
      // viewing options are left as they are.
      if (!m_autoSave)
      {
        m_updateWindow.measurementList.viewingOptions.xAxisProperties.autoSkal = true;
        m_updateWindow.measurementList.viewingOptions.xAxisProperties.mode = XAxisProperties.Mode.eWindow;
      }
      m_updateWindow.measurementList.viewingOptions.AutoRepeat = autoRepeat;
      m_updateWindow.measurementList.viewingOptions.AutoSave = autoSave;
      m_updateWindow.filename = autoSaveFile;
      m_updateWindow.MdiParent = parentWindow;
      m_updateWindow.OnlineMode = onlineModeType;
      m_updateWindow.changeView((MDIChild.ViewType)view_type);
      m_updateWindow.isPauseMode = false;
      m_updateWindow.Show();
      // A clone of the shown list is the starting snapshot that the periodic saves append to.
      m_currentMeasurementList = ((MeasurementList)m_updateWindow.measurementList.Clone());

      m_responseHandler = new OnlineMeasurementResponseHandler(parentWindow.HandleOnlineMeasurementResponse);

      // Maximum recording length per file in whole seconds, scaled by the sample interval and
      // divided by the channel count, so more channels give shorter files. For example, an
      // interval of 10 with 4 channels gives 1 + 1080 * 10 / 4 = 2701. The extra 1 keeps the
      // result at least 1 after truncation. An empty channel list divides by zero.
      double maximumDurationMS = 1.0 + (1080.0 * m_onlineMeasurementConverter.measurement.interval / m_onlineMeasurementConverter.measurement.channels.Count);
      // The seconds value is truncated to a whole second. The same truncated number is also passed
      // to the device as the maximum duration further below.
      this.m_maxSaveTime = new TimeSpan(0, 0, 0, (Int32)maximumDurationMS);
      // When the maximum measure time is ignored, the split or stop check never fires by time. A
      // project stop trigger can still fire it.
      if (BasicSettings.getInstance().IgnoreMaxMeasureTime)
        m_maxSaveTimeStamp = DateTime.MaxValue;
      else
        m_maxSaveTimeStamp = DateTime.Now + this.m_maxSaveTime;
      m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);

      if (m_connection.GetType() == typeof(SMEConnection))
      {
        CommandOnlineMeasurement cmdOnlineMeasurement = new CommandOnlineMeasurement(new OnlineMeasurementDataHandler(this.ProcessData), m_responseHandler, transmissionRate, (int)maximumDurationMS);
        statusReturn = ((SMEConnection)m_connection).Send(cmdOnlineMeasurement);
      }
      else if (m_connection.GetType() == typeof(SMPConnection))
      {
        statusReturn = ((SMPConnection)m_connection).StartOnlineMeasurement(transmissionRate, (int)maximumDurationMS, new OnlineSMPMeasurementDataHandler(this.onlineSMPMeasurementDataHandler), m_responseHandler);
      }
      else if (m_connection.GetType() == typeof(SMConnection))
      {
        statusReturn = ((SMConnection)m_connection).StartOnlineMeasurement(transmissionRate, (int)maximumDurationMS, new OnlineSMMeasurementDataHandler(this.onlineSMMeasurementDataHandler), m_responseHandler);
      }

      if (statusReturn != ConnectionStatus.OK)
      {
        m_connection.Close();
        return statusReturn;
      }

      // RUNNING is set only after the device accepted the start. Any earlier failure leaves the
      // state STOPPED.
      onlineState = OnlineState.RUNNING;

      return ConnectionStatus.OK;
    }

    /// <summary>
    /// Toggles between running and paused measurement. The method has no
    /// influence if the measurement is stopped or stopping.
    /// </summary>
    public void Pause()
    {
      // Pause only toggles the local state. The device keeps sending, and the handlers keep
      // collecting data while paused.
      if (this.onlineState == OnlineState.STOPPED)
        return;

      if (m_isStopping)
        return;

      if (OnlineState.RUNNING == this.onlineState)
      {
        this.onlineState = OnlineState.PAUSED;
      }
      else if (OnlineState.PAUSED == this.onlineState)
      {
        this.onlineState = OnlineState.RUNNING;
      }

      m_updateWindow.isPauseMode = (OnlineState.PAUSED == this.onlineState);
      m_updateWindow.updateView();
    }

    public Boolean IsWorking                                  // returns the current working state.
    {
      get { return this.m_isStopping || (OnlineState.STOPPED == this.onlineState) ? false : true; }
    }

    /// <summary>
    /// Stop measurement, can be triggered from outside.
    /// Stops the connection, finalises a point measurement and
    /// switches the view to offline mode.
    /// </summary>
    public void Stop()
    {
      if (this.onlineState == OnlineState.STOPPED)
        return;

      // m_isStopping makes Pause and IsWorking ignore the handler during the window between the
      // request to stop and OMR_COMPLETE.
      m_isStopping = true;

      // Stop only asks the device to stop. The connection is closed later, when OMR_COMPLETE or
      // OMR_ERROR is handled.
      m_connection.Stop();

      // Point measurements are finalised before the view switches to offline, and the x axis is
      // set to a from-to range covering the recorded points.
      if (m_updateWindow.OnlineMode == MDIChild.OnlineModeType.eOnlinePointMeasure || m_onlineMeasurementConverter.measurement.OnlineProjectPointMeasureActive)
      {
        m_onlineMeasurementConverter.measurement.FinaliseOnlinePointMeasure();
        m_updateWindow.measurementList.viewingOptions.xAxisProperties.mode = XAxisProperties.Mode.eFromTo;
        m_updateWindow.measurementList.viewingOptions.xAxisProperties.autoSkal = true;
      }
      m_updateWindow.OnlineMode = MDIChild.OnlineModeType.eOffline;
      m_updateWindow.isPauseMode = false;
      m_updateWindow.updateView();
    }

    /// <summary>
    /// Handler is called by the MDIParent to update the measurement view,
    /// to save the measured data or to stop the online measurement.
    /// </summary>
    /// <param name="response">
    /// Response (OMR_UPDATE, OMR_COMPLETE, OMR_ERROR, OMR_MAX_SAVE_TIME, OMR_WRITE_TEMP_FILE)
    /// </param> 
    public void HandleResponse(OnlineMeasurementResponse response)
    {
      if (OnlineMeasurementResponse.OMR_MAX_SAVE_TIME == response)
      {
        Boolean closeView = false;
        if (m_autoSave)
        {
          if (m_autoRepeat && (m_updateWindow.filename.Length > 0))
          {
            // The channels stay locked while the file is saved and the duration is reset. This way
            // the saved split and the reset see the same data as the data thread.
            this.m_onlineMeasurementConverter.measurement.LockChannels();

            // The split file name is the autosave name plus the measurement start time. For
            // example, data.scpo becomes data_2001_02_03_04_05_06.scpo.
            String newFilename = Path.GetDirectoryName(m_updateWindow.filename) + "\\" +
               Path.GetFileNameWithoutExtension(m_updateWindow.filename) +
               this.m_onlineMeasurementConverter.measurement.dateTime.ToString("_yyyy_MM_dd_HH_mm_ss") +
               Path.GetExtension(m_updateWindow.filename);
            TemporaryFileHelper.SaveTemporaryFile(newFilename, m_updateWindow.measurementList);

            // Setting the duration to zero starts the next split recording window while the
            // connection keeps running.
            this.m_onlineMeasurementConverter.measurement.duration = 0;
            this.m_onlineMeasurementConverter.measurement.UnlockChannels();

            DlgNewMeasureMsg.AddMeasureFile(newFilename);
          }
          else
            closeView = true;
        }
        else
          closeView = true;
        // Without autosave, or without a repeat target file, reaching the limit stops the
        // measurement. The state stays non-STOPPED until OMR_COMPLETE or OMR_ERROR arrives.
        if (closeView)
        {
          m_isStopping = true;
          m_connection.Stop();
          m_updateWindow.OnlineMode = MDIChild.OnlineModeType.eOffline;
          m_updateWindow.isPauseMode = false;
          System.Windows.Forms.MessageBox.Show(StringLoader.getInstance().LoadString("KEY_INFO_MEASURING_STOPPED_MAX_TIME"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
        }
        m_updateWindow.updateView();
      }
      else if (OnlineMeasurementResponse.OMR_UPDATE == response)
      {
        // While paused, data keeps arriving but the view is not refreshed.
        if (OnlineState.RUNNING == this.onlineState)
          m_updateWindow.updateViewData();
        return;
      }
      else if ((OnlineMeasurementResponse.OMR_COMPLETE == response) ||
               (OnlineMeasurementResponse.OMR_ERROR == response))
      {
        // Completion and error are the only paths that close the connection and set STOPPED. After
        // this, Start can be called again.
        m_connection.Stop();
        m_connection.Close();

        m_isStopping = false;
        m_updateWindow.OnlineMode = MDIChild.OnlineModeType.eOffline;
        m_updateWindow.isPauseMode = false;
        onlineState = OnlineState.STOPPED;
        // laengere online messungen koennen daran scheitern, 
        // dass die temporaere datei nicht gelesen werden kann, da autoSave von windows wieder geoeffnet wird 
        // daher die datei anlegen ohne diese zugleich zu oeffnen
        if (m_updateWindow.temporaryFilePath.Length > 0)
        {
          TemporaryFileHelper.SaveTemporaryFile(m_updateWindow.temporaryFilePath, m_updateWindow.measurementList);
        }
        // The change-detection copy is taken after saving, so the finished measurement counts as
        // unchanged.
        m_updateWindow.CreateChangeDetectionCopy();
        m_updateWindow.updateView();
      }
      else if (OnlineMeasurementResponse.OMR_WRITE_TEMP_FILE == response && m_autoSave)
      {
        int appendValuesCount = 0;
        List<Channel> measurementChannels = m_updateWindow.measurementList.measurements[0].LockChannels();
        // When the channel count has changed, the snapshot is rebuilt from a full clone. Without
        // this, indexing channels by position would pair the wrong channels or run out of range.
        if (measurementChannels.Count != (m_currentMeasurementList.measurements[0].channels.Count))
        {
          m_currentMeasurementList = (MeasurementList)m_updateWindow.measurementList.Clone();
        }
        for (Int32 i = 0; i < measurementChannels.Count; i++)
        {

          // Only values added since the last snapshot are copied, so each save grows the snapshot
          // instead of cloning every channel. This assumes channel i in both lists is the same
          // channel, and that values are only ever appended.
          appendValuesCount = measurementChannels[i].actValues.Count - m_currentMeasurementList.measurements[0].channels[i].actValues.Count;
          if (appendValuesCount > 0)
          {
            // wert hinzufuegen
            int baseVal = (measurementChannels[i].actValues.Count - appendValuesCount);

            m_currentMeasurementList.measurements[0].channels[i].actValues.AddRange(measurementChannels[i].actValues.GetRange(baseVal, appendValuesCount));

            // note correct indexes
            if (measurementChannels[i].minValues.Count >= (baseVal + appendValuesCount)) // only if both values have been read !
              m_currentMeasurementList.measurements[0].channels[i].minValues.AddRange(measurementChannels[i].minValues.GetRange(baseVal, appendValuesCount));
            if (measurementChannels[i].maxValues.Count >= (baseVal + appendValuesCount))  // only if both values have been read !
              m_currentMeasurementList.measurements[0].channels[i].maxValues.AddRange(measurementChannels[i].maxValues.GetRange(baseVal, appendValuesCount));
          }
        }
        m_updateWindow.measurementList.measurements[0].UnlockChannels();

        // The snapshot is written to the intermediate file first and then swapped in with
        // File.Replace or File.Move. A reader therefore never sees a half-written temporary file.
        TemporaryFileHelper.SaveTemporaryFile(m_intermediatePath, m_currentMeasurementList);
        FileInfo fiSrcFile = new FileInfo(m_intermediatePath);
        if (fiSrcFile.Exists)
          fiSrcFile.Attributes = FileAttributes.Normal;
        // The destination is read-only between saves and must be made Normal before File.Replace
        // can overwrite it.
        if (File.Exists(m_updateWindow.temporaryFilePath))
        {
          FileInfo fiDstFile = new FileInfo(m_updateWindow.temporaryFilePath);
          fiDstFile.Attributes = FileAttributes.Normal;
          File.Replace(m_intermediatePath, m_updateWindow.temporaryFilePath, null);
        }
        else
          File.Move(m_intermediatePath, m_updateWindow.temporaryFilePath);
        // The temporary file is marked read-only again so it cannot be changed between periodic
        // saves.
        FileInfo fileInfo = new FileInfo(m_updateWindow.temporaryFilePath);
        if (fileInfo.Exists)
          fileInfo.Attributes = FileAttributes.ReadOnly;
      }
    }

    // private members

    private DataInterprationResult onlineSMMeasurementDataHandler(String file)
    {
      DataInterprationResult result = DataInterprationResult.OK;
      ConnectionStatus statusReturn = ConnectionStatus.OK;   //status return value of interpreting online data function

      if (this.onlineState != OnlineState.STOPPED)
      {
        if (m_onlineMeasurementConverter is OnlineMeasurementSMConverter)
        {
          string lostSensorConnectionInfo;

          result = ((OnlineMeasurementSMConverter)m_onlineMeasurementConverter).onlineSMMeasurementDataHandler(file, out lostSensorConnectionInfo);

          // info hinzufügen, falls ein sensor abgezogen wurde
          lock (this)
          {
            // Lost sensor names from each callback are merged into one de-duplicated list.
            // getLostSensorInfo reads and clears it under the same lock. IndexOf matches
            // substrings, so a name contained in another name is not added.
            if (!String.IsNullOrEmpty(lostSensorConnectionInfo))
            {
              string[] values = lostSensorConnectionInfo.Split(',');
              foreach (string value in values)
              {
                if (m_SensorLostInfo.IndexOf(value) < 0)
                {
                  if (!String.IsNullOrEmpty(m_SensorLostInfo))
                    m_SensorLostInfo += ", ";
                  m_SensorLostInfo += value;
                }
              }
            }
          }
        }

        // statusReturn is never changed in this handler, so this block always runs.
        if (statusReturn == ConnectionStatus.OK)
        {
          // TryLockChannels can fail when the channels are busy. In that case the duration cap and
          // the stop trigger check wait for a later callback.
          if (m_onlineMeasurementConverter.measurement.TryLockChannels() != null)
          {
            // Kanaele im Autosave-Modus nicht auf 30 wg. statischer Grenzen zuruecksetzen
            if (!m_autoSave && (m_onlineMeasurementConverter.measurement.duration > 30000))
              m_onlineMeasurementConverter.measurement.duration = 30000;

            if ((onlineModeType == MDIChild.OnlineModeType.eOnlineProjectMeasure) &&
              (m_onlineMeasurementConverter.measurement.SMPProjectProperties != null) &&
              (m_onlineMeasurementConverter.measurement.SMPProjectProperties.mustTriggerStop(m_onlineMeasurementConverter.measurement)))
            {
              result = DataInterprationResult.StopDemanded;
              m_onlineMeasurementConverter.measurement.SMPProjectProperties.triggerReset();
            }

            m_onlineMeasurementConverter.measurement.UnlockChannels();
          }
        }

        if (m_responseHandler != null)
        {
          /* check if update calls can be made */
          if (m_LastUpdateCall == null || m_LastUpdateCall.IsCompleted)
          {
            m_LastUpdateCall = m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_UPDATE, null, null);
          }
        
          lock (this)
          {
            // This check runs on the data thread. It either splits or stops via OMR_MAX_SAVE_TIME,
            // and it fires on the time limit or on a project stop trigger. Both timestamps are
            // pushed forward here, so the split does not repeat on every data callback and the
            // temp file is not saved in the same cycle.
            if ((DateTime.Now >= m_maxSaveTimeStamp) || (result == DataInterprationResult.StopDemanded))
            {
              m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_MAX_SAVE_TIME, null, null);
              m_maxSaveTimeStamp = DateTime.Now + m_maxSaveTime;
              m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);
            }

            // --- Hole die gespeicherte Messung, prüfe ob neue Messwerte erfasst wurden und speichere diese in die temporäre Datei
            if (DateTime.Now >= m_tempFileUpdateTimeStamp)
            {
              m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);

              if (m_autoSave)
              {
                int appendValuesCount = 0;
                List<Channel> measurementChannels = m_updateWindow.measurementList.measurements[0].LockChannels();
                if (measurementChannels.Count != (m_currentMeasurementList.measurements[0].channels.Count))
                {
                  m_currentMeasurementList = (MeasurementList)m_updateWindow.measurementList.Clone();
                }
                for (Int32 i = 0; i < measurementChannels.Count; i++)
                {
                  appendValuesCount = measurementChannels[i].actValues.Count - m_currentMeasurementList.measurements[0].channels[i].actValues.Count;
                  if (appendValuesCount > 0)
                  {
                    // wert hinzufuegen
                    int baseVal = (measurementChannels[i].actValues.Count - appendValuesCount);

                    m_currentMeasurementList.measurements[0].channels[i].actValues.AddRange(measurementChannels[i].actValues.GetRange(baseVal, appendValuesCount));

                    // note correct indexes
                    if (measurementChannels[i].minValues.Count >= (baseVal + appendValuesCount)) // only if both values have been read !
                      m_currentMeasurementList.measurements[0].channels[i].minValues.AddRange(measurementChannels[i].minValues.GetRange(baseVal, appendValuesCount));
                    if (measurementChannels[i].maxValues.Count >= (baseVal + appendValuesCount))  // only if both values have been read !
                      m_currentMeasurementList.measurements[0].channels[i].maxValues.AddRange(measurementChannels[i].maxValues.GetRange(baseVal, appendValuesCount));
                  }
                }
                m_updateWindow.measurementList.measurements[0].UnlockChannels();

                TemporaryFileHelper.SaveTemporaryFile(m_intermediatePath, m_currentMeasurementList);
                FileInfo fiSrcFile = new FileInfo(m_intermediatePath);
                if (fiSrcFile.Exists)
                  fiSrcFile.Attributes = FileAttributes.Normal;
                if (File.Exists(m_updateWindow.temporaryFilePath))
                {
                  FileInfo fiDstFile = new FileInfo(m_updateWindow.temporaryFilePath);
                  fiDstFile.Attributes = FileAttributes.Normal;
                  File.Replace(m_intermediatePath, m_updateWindow.temporaryFilePath, null);
                }
                else
                  File.Move(m_intermediatePath, m_updateWindow.temporaryFilePath);
                FileInfo fileInfo = new FileInfo(m_updateWindow.temporaryFilePath);
                if (fileInfo.Exists)
                  fileInfo.Attributes = FileAttributes.ReadOnly;
              }
            }
          }
        }
      }

      return result;
    }

    private DataInterprationResult onlineSMPMeasurementDataHandler(String file)
    {
      DataInterprationResult result = DataInterprationResult.OK;
      ConnectionStatus statusReturn = ConnectionStatus.OK;   //status return value of interpreting online data function

      if (this.onlineState != OnlineState.STOPPED)
      {
        if (m_onlineMeasurementConverter is OnlineMeasurementSMPConverter)
        {
          string lostSensorConnectionInfo;

          result = ((OnlineMeasurementSMPConverter)m_onlineMeasurementConverter).onlineSMPMeasurementDataHandler(file, out lostSensorConnectionInfo);

          // info hinzufügen, falls ein sensor abgezogen wurde
          lock (this)
          {
            if (!String.IsNullOrEmpty(lostSensorConnectionInfo))
            {
              string[] values = lostSensorConnectionInfo.Split(',');
              foreach (string value in values)
              {
                if (m_SensorLostInfo.IndexOf(value) < 0)
                {
                  if (!String.IsNullOrEmpty(m_SensorLostInfo))
                    m_SensorLostInfo += ", ";
                  m_SensorLostInfo += value;
                }
              }
            }
          }
        }

        if (statusReturn == ConnectionStatus.OK)
        {
          if (m_onlineMeasurementConverter.measurement.TryLockChannels() != null)
          {
            // Kanaele im Autosave-Modus nicht auf 30 wg. statischer Grenzen zuruecksetzen
            if (!m_autoSave && (m_onlineMeasurementConverter.measurement.duration > 30000))
              m_onlineMeasurementConverter.measurement.duration = 30000;

            if ((onlineModeType == MDIChild.OnlineModeType.eOnlineProjectMeasure) &&
              (m_onlineMeasurementConverter.measurement.SMPProjectProperties != null) &&
              (m_onlineMeasurementConverter.measurement.SMPProjectProperties.mustTriggerStop(m_onlineMeasurementConverter.measurement)))
            {
              result = DataInterprationResult.StopDemanded;
              m_onlineMeasurementConverter.measurement.SMPProjectProperties.triggerReset();
            }

            m_onlineMeasurementConverter.measurement.UnlockChannels();
          }
        }

        if (m_responseHandler != null)
        {
          /* check if update calls can be made */
          if (m_LastUpdateCall == null || m_LastUpdateCall.IsCompleted)
          {
            m_LastUpdateCall = m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_UPDATE, null, null);
          }
        
          lock (this)
          {
            if ((DateTime.Now >= m_maxSaveTimeStamp) || (result == DataInterprationResult.StopDemanded))
            {
              m_responseHandler.BeginInvoke(OnlineMeasurementResponse.OMR_MAX_SAVE_TIME, null, null);
              m_maxSaveTimeStamp = DateTime.Now + m_maxSaveTime;
              m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);
            }

            // --- Hole die gespeicherte Messung, prüfe ob neue Messwerte erfasst wurden und speichere diese in die temporäre Datei
            if (DateTime.Now >= m_tempFileUpdateTimeStamp)
            {
              m_tempFileUpdateTimeStamp = DateTime.Now + new TimeSpan(0, 0, m_tempFileUpdateFreq_s);

              if (m_autoSave)
              {
                int appendValuesCount = 0;
                List<Channel> measurementChannels = m_updateWindow.measurementList.measurements[0].LockChannels();
                if (measurementChannels.Count != (m_currentMeasurementList.measurements[0].channels.Count))
                {
                  m_currentMeasurementList = (MeasurementList)m_updateWindow.measurementList.Clone();
                }
                for (Int32 i = 0; i < measurementChannels.Count; i++)
                {
                  appendValuesCount = measurementChannels[i].actValues.Count - m_currentMeasurementList.measurements[0].channels[i].actValues.Count;
                  if (appendValuesCount > 0)
                  {
                    // wert hinzufuegen
                    int baseVal = (measurementChannels[i].actValues.Count - appendValuesCount);

                    m_currentMeasurementList.measurements[0].channels[i].actValues.AddRange(measurementChannels[i].actValues.GetRange(baseVal, appendValuesCount));

                    // note correct indexes
                    if (measurementChannels[i].minValues.Count >= (baseVal + appendValuesCount)) // only if both values have been read !
                      m_currentMeasurementList.measurements[0].channels[i].minValues.AddRange(measurementChannels[i].minValues.GetRange(baseVal, appendValuesCount));
                    if (measurementChannels[i].maxValues.Count >= (baseVal + appendValuesCount))  // only if both values have been read !
                      m_currentMeasurementList.measurements[0].channels[i].maxValues.AddRange(measurementChannels[i].maxValues.GetRange(baseVal, appendValuesCount));
                  }
                }
                m_updateWindow.measurementList.measurements[0].UnlockChannels();

                TemporaryFileHelper.SaveTemporaryFile(m_intermediatePath, m_currentMeasurementList);
                FileInfo fiSrcFile = new FileInfo(m_intermediatePath);
                if (fiSrcFile.Exists)
                  fiSrcFile.Attributes = FileAttributes.Normal;
                if (File.Exists(m_updateWindow.temporaryFilePath))
                {
                  FileInfo fiDstFile = new FileInfo(m_updateWindow.temporaryFilePath);
                  fiDstFile.Attributes = FileAttributes.Normal;
                  File.Replace(m_intermediatePath, m_updateWindow.temporaryFilePath, null);
                }
                else
                  File.Move(m_intermediatePath, m_updateWindow.temporaryFilePath);
                FileInfo fileInfo = new FileInfo(m_updateWindow.temporaryFilePath);
                if (fileInfo.Exists)
                  fileInfo.Attributes = FileAttributes.ReadOnly;
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Calls the specific online measurement converter a processes data conversion.
    /// </summary>
    /// <param name="stream">new measurement values of SensoControl after a measurement cycle</param>
    /// <param name="index">not needed for this converter</param>
    private ConnectionStatus ProcessData(byte[] stream, int index)
    {
      ConnectionStatus statusReturn = ConnectionStatus.OK;   //status return value of interpreting online data function

      if (this.onlineState != OnlineState.STOPPED)
      {
        // This is a blocking lock, unlike TryLockChannels in the file handlers. SME data
        // conversion therefore waits for the channels to be free.
        m_onlineMeasurementConverter.measurement.LockChannels();

        if (m_onlineMeasurementConverter is OnlineMeasurementSMEConverter)
        {
          statusReturn = ((OnlineMeasurementSMEConverter)m_onlineMeasurementConverter).Convert(stream, index);
        }

        if (statusReturn == ConnectionStatus.OK)
        {
          // Kanaele im Autosave-Modus nicht auf 30 wg. statischer Grenzen zuruecksetzen
          if (!m_autoSave && (m_onlineMeasurementConverter.measurement.duration > 30000))
            m_onlineMeasurementConverter.measurement.duration = 30000;
        }

        m_onlineMeasurementConverter.measurement.UnlockChannels();
      }

      return statusReturn;
    }

    public UInt64 GetMeasuredDuration()
    {
      if (m_onlineMeasurementConverter != null)
        return m_onlineMeasurementConverter.measurement.duration;

      return 0;
    }

    public bool getLastCurrentConnectionError(Seldelio.Comm.OnlineModeErrorCodeBitmask mask)
    {
      bool commBreak = false;

      if (this.m_connection.GetType() == typeof(Communication.SMPConnection))
      {
        commBreak = ((SMPConnection)m_connection).GetLastReceivedError(mask);
      }
      else if (this.m_connection.GetType() == typeof(Communication.SMConnection))
      {
        commBreak = ((SMConnection)m_connection).GetLastReceivedError(mask);
      }

      return commBreak;
    }

    public string getLastCurrentConnectionErrorStr()
    {
      string errStr = "";
      if (this.m_connection.GetType() == typeof(Communication.SMPConnection))
      {
        errStr = ((SMPConnection)m_connection).GetLastReceivedError();
        if (errStr == null)
          errStr = "";
      }
      else if (this.m_connection.GetType() == typeof(Communication.SMConnection))
      {
        errStr = ((SMConnection)m_connection).GetLastReceivedError();
        if (errStr == null)
          errStr = "";
      }

      // With no error from the device, "no sensor" is reported only when every channel has
      // detected a lost sensor. An empty channel list also counts as no data.
      if (errStr.Length == 0 && m_onlineMeasurementConverter != null)
      {
        bool bDataAvailable = false;
        for (int i=0; i<m_onlineMeasurementConverter.measurement.channels.Count; i++)
        {
          if (!m_onlineMeasurementConverter.measurement.channels[i].SensorLostDetected)
          {
            bDataAvailable = true;
            break;
          }
        }
        if (!bDataAvailable)
          errStr = StringLoader.getInstance().LoadString("KEY_ERROR_NO_SENSOR_CONNECTED");
      }

      return errStr;
    }

    public string getLostSensorInfo()
    {
      string ret_val = "";

      lock (this)
      {
        ret_val = m_SensorLostInfo;
        m_SensorLostInfo = "";
      }

      return ret_val;
    }


    // private members
    private String m_SensorLostInfo = "";                           // collected info about disconnected sensors
    /// <summary>
    /// The interval in seconds between periodic temporary file saves.
    /// </summary>
    private const Int32 m_tempFileUpdateFreq_s = 30;
    private IAsyncResult m_LastUpdateCall;                          // Opaque way of sending asynchronous invoke calls to dialogs.
    private OnlineMeasurementConverter m_onlineMeasurementConverter;// converts data received into measurement

    private OnlineMeasurementResponseHandler m_responseHandler;     // the msg response handler
    private OnlineState m_onlineState;                              // the online state
    private MDIChild.OnlineModeType m_onlineModeType;               // the online mode type
    private MDIChild m_updateWindow;                                // used to update the currently measured view only
    private Connection m_connection;                                // the current connection
    private bool m_autoSave;                                        // determines whether data should be saved during measurement
    private bool m_autoRepeat;                                      // used, when auto save is selected to demand an increasing number of machine created measurements
    private bool m_isStopping;                                      // provides stopping information of current connection
    private String m_intermediatePath;                              // an intermediate path to save the current temporary file to
    private MeasurementList m_currentMeasurementList;               // holds the current measured data snapshot in it
    private TimeSpan m_maxSaveTime;                                 // maximum save time before split operation is done
    private DateTime m_maxSaveTimeStamp;                            // maximum save time stamp until max save time has been reached!
    private DateTime m_tempFileUpdateTimeStamp;                     // next temp.file upd8 timestamp.
    // public members

    /// <summary>
    /// Definition of current OnlineMeasurementHandler states.
    /// </summary>
    public enum OnlineState
    {
      /// <summary>
      /// STOPPED is both the initial state and the state after completion or error. Start and
      /// ReadMeasurmentHeaderInfos only run from this state.
      /// </summary>
      STOPPED,    // stopping the current online measurement
      RUNNING,    // running the current online measurement
      PAUSED      // pausing the current online measurement
    }
  }
}
