using System;
using System.IO;
using System.Net.Sockets;
using Seldelio.Comm;
using seldelio.sm3;
using ZenraVex.Utilities;

namespace ZenraVex.Communication
{
    /// <summary>
    /// Connection to an SMM device through the library seldelio.sm3. The device's files are
    /// "CurrentProject" (SMProjectProperties XML) and the measurement files that ReceiveFileList
    /// names (MeasurementList XML); its online data is SMOnlineData XML.
    /// </summary>
    public class SMConnection : Connection
    {
        private ISM3Device m_device;
        private OnlineSMMeasurementDataHandler m_dataHandler;
        private OnlineMeasurementResponseHandler m_responseHandler;
        /// <summary>
        /// Text of the last failure, null if the last operation succeeded.
        /// </summary>
        private string m_lastReceivedError;
        /// <summary>
        /// How the last online measurement ended (NO_PROBLEM while it runs).
        /// </summary>
        private OnlineModeErrorCodeBitmask m_lastReceivedErrorBits = OnlineModeErrorCodeBitmask.NO_PROBLEM;

        public ConnectionStatus Open(DeviceInfo deviceInfo)
        {
            return Open(deviceInfo, 0);
        }

        /// <summary>
        /// Opens the device stored in the SMMDeviceInfo. The rate is given to
        /// StartOnlineMeasurement.
        /// </summary>
        public override ConnectionStatus Open(DeviceInfo deviceInfo, uint expectedTransmissionRate)
        {
            if (IsConnected() || deviceInfo.Device != DeviceInfo.DeviceType.SMM)
                return ConnectionStatus.CONNECTION_ERROR;

            Connection.OnlineStatusMessage(StatusText("KEY_COM_OPEN"));
            m_lastReceivedError = null;
            m_device = deviceInfo.SMMDeviceInfo.sm3Device;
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

            BasicSettings.getInstance().LastUsedDeviceName = deviceInfo.GetIdentification();
            BasicSettings.SerializeObject(BasicSettings.getInstance());

            Connection.OnlineStatusMessage(StatusText("KEY_COM_CONNECTED"));
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Stops a running online measurement and closes the device.
        /// </summary>
        public override void Close()
        {
            if (IsConnected())
            {
                Connection.OnlineStatusMessage(StatusText("KEY_COM_CLOSE"));
                if (IsReceiving())
                    Stop();
                m_device.close();
                m_isConnected = false;
            }
            Connection.OnlineStatusMessage("");
        }

        /// <summary>
        /// Gives the device paths of the measurement files and a description of each.
        /// </summary>
        public ConnectionStatus ReceiveFileList(out string[] rawNames, out string[] descriptions)
        {
            rawNames = null;
            descriptions = null;
            ConnectionStatus status = CheckIdle();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_RECEIVE"));
            try
            {
                m_device.getFileList(out rawNames, out descriptions);
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Reads a device file as text: "CurrentProject" or a path from ReceiveFileList.
        /// </summary>
        public ConnectionStatus ReceiveFile(string name, out string content)
        {
            content = null;
            ConnectionStatus status = CheckIdle();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_RECEIVE"));
            try
            {
                content = m_device.readFile(name);
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Writes a text file to the device, e.g. the project to "CurrentProject". A project that
        /// the device refuses as written for another SM type gives WRONG_SM_TYPE_ERROR.
        /// </summary>
        public ConnectionStatus SendFile(string name, string content)
        {
            ConnectionStatus status = CheckIdle();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_SEND"));
            try
            {
                m_device.writeFile(name, content);
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Writes the language file unchanged to the device.
        /// </summary>
        public override ConnectionStatus SendLanguageFile(string filePath)
        {
            ConnectionStatus status = CheckIdle();
            if (status != ConnectionStatus.OK)
                return status;
            Connection.OnlineStatusMessage(StatusText("KEY_SEND"));
            try
            {
                m_device.writeLanguageFile(File.ReadAllBytes(filePath));
            }
            catch (System.Exception ex)
            {
                return SetError(ex);
            }
            return ConnectionStatus.OK;
        }

        /// <summary>
        /// Starts the online mode with the interval rate (ms). Every data packet goes to
        /// dataHandler as SMOnlineData XML. The end goes to responseHandler as OMR_COMPLETE, or as
        /// OMR_ERROR when the device was lost. The device has no maximum duration; the handler
        /// watches the time itself.
        /// </summary>
        public ConnectionStatus StartOnlineMeasurement(int rate, int maxDuration, OnlineSMMeasurementDataHandler dataHandler, OnlineMeasurementResponseHandler responseHandler)
        {
            ConnectionStatus status = CheckIdle();
            if (status != ConnectionStatus.OK)
                return status;
            m_dataHandler = dataHandler;
            m_responseHandler = responseHandler;
            m_lastReceivedErrorBits = OnlineModeErrorCodeBitmask.NO_PROBLEM;
            try
            {
                // Set before the start, because the first data can arrive before it returns.
                m_isReceiving = true;
                m_device.startOnline(rate, new SM3OnlineDataHandler(OnlineData));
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
            if (IsReceiving())
                m_device.stopOnline();
            m_hasSentStopSeq = true;
        }

        /// <summary>
        /// SMM answers arrive through seldelio.sm3, never through a response handler.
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
        /// true if the end of the last online measurement has one of the bits of mask.
        /// </summary>
        public bool GetLastReceivedError(OnlineModeErrorCodeBitmask mask)
        {
            return (m_lastReceivedErrorBits & mask) != 0;
        }

        /// <summary>
        /// Called on the library's receive thread. The end is reported asynchronously, because the
        /// response handler stops and closes this connection, which waits for this thread to end.
        /// </summary>
        private void OnlineData(string xml, string error)
        {
            if (xml != null)
            {
                m_dataHandler(xml);
                return;
            }
            OnlineMeasurementResponse response = OnlineMeasurementResponse.OMR_COMPLETE;
            m_lastReceivedErrorBits = OnlineModeErrorCodeBitmask.ONLINE_MODE_EXITED;
            if (error != null)
            {
                m_lastReceivedErrorBits = OnlineModeErrorCodeBitmask.DEVICE_DISCONNECTED;
                m_lastReceivedError = error;
                response = OnlineMeasurementResponse.OMR_ERROR;
            }
            if (m_responseHandler != null)
                m_responseHandler.BeginInvoke(response, null, null);
        }

        /// <summary>
        /// OK if files can be exchanged now: the connection is open and not in online mode.
        /// </summary>
        private ConnectionStatus CheckIdle()
        {
            m_lastReceivedError = null;
            if (!IsConnected())
                return ConnectionStatus.CONNECTION_ERROR;
            if (IsReceiving())
                return ConnectionStatus.BUSY_ERROR;
            return ConnectionStatus.OK;
        }

        private ConnectionStatus SetError(System.Exception ex)
        {
            m_lastReceivedError = ex.Message;
            if (ex is SM3WrongTypeException)
                return ConnectionStatus.WRONG_SM_TYPE_ERROR;
            if (ex is SM3Exception)
                return ConnectionStatus.PROTOCOL_ERROR;
            if (ex is IOException || ex is SocketException)
                return ConnectionStatus.CONNECTION_ERROR;
            return ConnectionStatus.UNKNOWN_ERROR;
        }

        private static string StatusText(string key)
        {
            return StringLoader.getInstance().LoadString("KEY_SMM") + ": " + StringLoader.getInstance().LoadString(key);
        }
    }
}
