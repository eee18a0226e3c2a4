using System;
using System.Collections.Generic;
using System.IO;
using Seldelio.Comm;
using Seldelio.Comm.Exception;
using ZenraVex.Utilities;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Connection to an SMP device through Seldelio.Comm. While open, the device is in parameter
    /// mode (files and directories); StartOnlineMeasurement switches it to online mode until the
    /// connection is closed.
    /// </summary>
    public class SMPConnection : Connection
    {
        private ISeldelioDevice m_device;
        private IParameterMode m_parameterMode;
        private IOnlineMode m_onlineMode;
        private OnlineSMPMeasurementDataHandler m_dataHandler;
        private OnlineMeasurementResponseHandler m_responseHandler;
        /// <summary>
        /// Text of the last failure, null if the last operation succeeded.
        /// </summary>
        private string m_lastReceivedError;
        /// <summary>
        /// Status bits of the last online data packet.
        /// </summary>
        private OnlineModeErrorCodeBitmask m_lastReceivedErrorBits = OnlineModeErrorCodeBitmask.NO_PROBLEM;

        public ConnectionStatus Open(DeviceInfo deviceInfo)
        {
            return Open(deviceInfo, 0);
        }

        /// <summary>
        /// Opens the device stored in the SMPDeviceInfo and enters parameter mode. The rate is not
        /// needed here; the online interval is given to StartOnlineMeasurement.
        /// </summary>
        public override ConnectionStatus Open(DeviceInfo deviceInfo, uint expectedTransmissionRate)
        {
            if (IsConnected() || deviceInfo.Device != DeviceInfo.DeviceType.SMP)
                return ConnectionStatus.CONNECTION_ERROR;

            Connection.OnlineStatusMessage(StatusText("KEY_COM_OPEN"));
            m_lastReceivedError = null;
            m_device = deviceInfo.SMPDeviceInfo.device;
            try
            {
                m_device.open();
            }
            catch (System.Exception ex)
            {
                Connection.OnlineStatusMessage("");
                return SetError(ex);
            }
            m_isConnected = true;

            try
            {
                m_parameterMode = (IParameterMode)m_device.enterMode(DeviceMode.ParameterMode);
            }
            catch (System.Exception ex)
            {
                ConnectionStatus status = SetError(ex);
                Close();
                return status;
            }

            BasicSettings.getInstance().LastUsedDeviceName = deviceInfo.GetIdentification();
            BasicSettings.SerializeObject(BasicSettings.getInstance());

            Connection.OnlineStatusMessage(StatusText("KEY_COM_CONNECTED"));
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Stops a running online measurement, leaves the device's mode and closes the device.
        /// </summary>
        public override void Close()
        {
            if (IsConnected())
            {
                Connection.OnlineStatusMessage(StatusText("KEY_COM_CLOSE"));
                if (IsReceiving())
                    Stop();
                try
                {
                    m_device.exitMode();
                }
                catch (System.Exception ex)
                {
                    SetError(ex);
                }
                m_parameterMode = null;
                m_onlineMode = null;
                m_device.close();
                m_isConnected = false;
            }
            Connection.OnlineStatusMessage("");
        }

        /// <summary>
        /// Reads a device file as text, e.g. "Projects/Current/Project.xml" or
        /// "Measurements/SD/name".
        /// </summary>
        public ConnectionStatus ReceiveFile(string path, out string content)
        {
            content = null;
            ConnectionStatus status = CheckParameterMode();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_RECEIVE"));
            try
            {
                content = m_parameterMode.readXMLFile(path);
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Gives the names of the files (not the directories) in a device folder such as
        /// "Measurements/SD".
        /// </summary>
        public ConnectionStatus ReceiveFileList(string directory, out string[] names)
        {
            names = null;
            ConnectionStatus status = CheckParameterMode();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_RECEIVE"));
            List<string> fileNames = new List<string>();
            try
            {
                foreach (ListEntry entry in m_parameterMode.readDirectory(directory).getFileList())
                {
                    if (entry.type == FileType.FILE)
                        fileNames.Add(entry.name);
                }
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            names = fileNames.ToArray();
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Writes a text file to the device, e.g. a project to "Projects/SD/name.scpd".
        /// </summary>
        public ConnectionStatus SendFile(string path, string content)
        {
            ConnectionStatus status = CheckParameterMode();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_SEND"));
            try
            {
                m_parameterMode.writeXMLFile(path, content);
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Writes the language file unchanged to the device's language file.
        /// </summary>
        public override ConnectionStatus SendLanguageFile(string filePath)
        {
            ConnectionStatus status = CheckParameterMode();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_SEND"));
            try
            {
                m_parameterMode.writeBinaryFile("Language/Language.xml", File.ReadAllBytes(filePath));
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Leaves parameter mode and starts the online mode with the interval rate (ms). Every data
        /// packet goes to dataHandler as SMPOnlineData XML. The end of the stream goes to
        /// responseHandler as OMR_COMPLETE, or as OMR_ERROR when the device was lost. The device has no
        /// maximum duration; the handler watches the time itself.
        /// </summary>
        public ConnectionStatus StartOnlineMeasurement(int rate, int maxDuration, OnlineSMPMeasurementDataHandler dataHandler, OnlineMeasurementResponseHandler responseHandler)
        {
            ConnectionStatus status = CheckParameterMode();
            if (status != ConnectionStatus.OK)
                return status;
            m_dataHandler = dataHandler;
            m_responseHandler = responseHandler;
            m_lastReceivedErrorBits = OnlineModeErrorCodeBitmask.NO_PROBLEM;
            try
            {
                m_device.exitMode();
                m_parameterMode = null;
                m_onlineMode = (IOnlineMode)m_device.enterMode(DeviceMode.OnlineMode);
                // Set before the start, because the first data can arrive before start returns.
                m_isReceiving = true;
                m_onlineMode.start(TimeSpan.FromMilliseconds(rate), new OnlineModeDelegate(OnlineModeData));
            }
            catch (System.Exception ex)
            {
                m_isReceiving = false;
                return SetError(ex);
            }
            Connection.OnlineStatusMessage(StatusText("KEY_ONLINE_RECEIVE"));
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Ends the online mode; returns when its receive thread has ended.
        /// </summary>
        public override void SendStopSequence()
        {
            if (m_hasSentStopSeq)
                return;
            if (IsReceiving() && m_onlineMode != null)
                m_onlineMode.stop();
            m_hasSentStopSeq = true;
        }

        /// <summary>
        /// SMP answers arrive through Seldelio.Comm, never through a response handler.
        /// </summary>
        protected override ConnectionStatus Receive(ResponseHandler responseHandler)
        {
            return ConnectionStatus.PROTOCOL_ERROR;
        }

        /// <summary>
        /// Text of the last failure, or null.
        /// </summary>
        public string GetLastReceivedError()
        {
            return m_lastReceivedError;
        }

        /// <summary>
        /// true if the last online status has one of the bits of mask.
        /// </summary>
        public bool GetLastReceivedError(OnlineModeErrorCodeBitmask mask)
        {
            return (m_lastReceivedErrorBits & mask) != 0;
        }

        /// <summary>
        /// Called on the online mode's receive thread. The end of the stream is reported
        /// asynchronously, because the response handler stops and closes this connection, which
        /// waits for this thread to end.
        /// </summary>
        private void OnlineModeData(string xml, OnlineModeErrorCodeBitmask error)
        {
            m_lastReceivedErrorBits = error;
            if (xml != null)
            {
                m_dataHandler(xml);
                return;
            }
            OnlineMeasurementResponse response = OnlineMeasurementResponse.OMR_COMPLETE;
            if ((error & OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED) != 0)
            {
                m_lastReceivedError = StringLoader.getInstance().LoadEnumString(OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED.ToString());
                response = OnlineMeasurementResponse.OMR_ERROR;
            }
            if (m_responseHandler != null)
                m_responseHandler.BeginInvoke(response, null, null);
        }

        /// <summary>
        /// OK if files can be exchanged now: the connection is open and not in online mode.
        /// </summary>
        private ConnectionStatus CheckParameterMode()
        {
            m_lastReceivedError = null;
            if (!IsConnected())
                return ConnectionStatus.CONNECTION_ERROR;
            if (IsReceiving() || m_parameterMode == null)
                return ConnectionStatus.BUSY_ERROR;
            return ConnectionStatus.OK;
        }

        private ConnectionStatus SetError(System.Exception ex)
        {
            m_lastReceivedError = ex.Message;
            if (ex is DeviceNotReadyException)
                return ConnectionStatus.BUSY_ERROR;
            if (ex is DeviceDisconnectedException)
                return ConnectionStatus.CONNECTION_ERROR;
            if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                return ConnectionStatus.PROTOCOL_ERROR;
            return ConnectionStatus.UNKNOWN_ERROR;
        }

        private static string StatusText(string key)
        {
            return StringLoader.getInstance().LoadString("KEY_SMP") + ": " + StringLoader.getInstance().LoadString(key);
        }
    }
}
