/*
 * Commands pair the bytes to send with the handler that will interpret the reply. The base class
 * only keeps the handler. SMECommand adds a fixed send sequence and a growable list of parameter
 * bytes. The sensor-parameter command supplies its own nested handler, so once the reply's second
 * sequence is parsed, the decoded parameters are read back through the command.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
    public abstract class Command
    {
        private ResponseHandler m_responseHandler;

        public Command(ResponseHandler responseHandler)
        {
            m_responseHandler = responseHandler;
        }

        public ResponseHandler responseHandler
        {
            get
            {
                return m_responseHandler;
            }
        }
    }

    public abstract class SMECommand : Command
    {
        private byte[] m_sendSeq;
        private List<byte> m_parameterData = new List<byte>();

        public SMECommand(byte[] sendSeq, SMEResponseHandler responseHandler)
            : base(responseHandler)
        {
            m_sendSeq = sendSeq;
        }

        public byte[] sendSeq
        {
            get
            {
                return m_sendSeq;
            }
        }

        /// <summary>
        /// Returns the same list instance every time, so callers add parameter bytes to it
        /// directly.
        /// </summary>
        public List<byte> parameterData
        {
            get
            {
                return m_parameterData;
            }
        }
    }

    public class CommandGetSensorParameters : SMECommand
    {
        public CommandGetSensorParameters() : base(new byte[] { 0x41, 0x00, 0x01, 0x49 }, new InternalResponseHandler())
        {
        }

        public SensorParameters parameters
        {
            get
            {
                // The cast holds because the constructor always passes an InternalResponseHandler;
                // the value stays at its default until HandleSecondSeq succeeds.
                return ((InternalResponseHandler)responseHandler).m_parameters;
            }
        }

        private class InternalResponseHandler : GetResponseHandler
        {
            public SensorParameters m_parameters;

            public InternalResponseHandler()
                : base(10)
            {
            }

            public override uint GetSecondSeqLen()
            {
                // The requested length matches the converter's stream length, which Convert reads
                // from offset 0.
                return (uint)SensorParametersConverter.streamLength;
            }

            public override ConnectionStatus HandleSecondSeq(byte[] seq)
            {
                // Any exception from Convert becomes CONNECTION_ERROR and leaves m_parameters
                // unchanged.
                try
                {
                    m_parameters = SensorParametersConverter.Convert(seq, 0);
                    return ConnectionStatus.OK;
                }
                catch (System.Exception)
                {
                    return ConnectionStatus.CONNECTION_ERROR;
                }
            }
        }
    }
}
