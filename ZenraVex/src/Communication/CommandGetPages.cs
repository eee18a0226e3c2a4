/*
 * Requests a range of pages from the SME device and keeps the returned bytes. The constructor
 * appends the first and last page numbers to the fixed command bytes as parameter data.
 * SMEConnection.Send writes both and passes the handler to Receive. The handler checks the first
 * reply sequence, parses from it the length of the second sequence, and copies that second
 * sequence into m_pageData, which pageData exposes after the reply is read.
 */
using System;
using System.Text;
using ZenraVex.Utilities;
using ZenraVex.DataClasses;

namespace ZenraVex.Communication
{
    public class CommandGetPages: SMECommand
    {
        public CommandGetPages(int firstPage, int lastPage): 
            base(new byte[] { 0x41, 0x00, 0x05, 0x48 },
                 new InternalResponseHandler())
        {
            // Each page number is sent as 16 bits, high byte first; e.g. 300 (0x012C) becomes
            // 0x01, 0x2C, and bits above 16 are dropped.
            parameterData.Add((byte)((firstPage >> 8)&0xff));
            parameterData.Add((byte)(firstPage & 0xff));
            parameterData.Add((byte)((lastPage >> 8) & 0xff));
            parameterData.Add((byte)(lastPage & 0xff));
        }

        public byte[] pageData
        {
            get
            {
                return ((InternalResponseHandler)responseHandler).m_pageData;
            }
        }

        private class InternalResponseHandler: GetResponseHandler
        {
            public InternalResponseHandler()
                : base(14)
            { }

            public override ConnectionStatus HandleFirstSeq(byte[] seq)
            {
                ConnectionStatus result = base.HandleFirstSeq(seq);
                if (result != ConnectionStatus.OK)
                    return result;

                // Bytes 4 and 5 must hold two fixed ASCII characters. Bytes 6 to 13 carry the
                // second sequence length as eight hex digits, e.g. "00000400" gives 1024.
                if (seq[4] != '9' || seq[5] != 'X')
                    return ConnectionStatus.CONNECTION_ERROR;

                //Use TryParse instead since it catches exceptions itself
                string secondSeqLenString = System.Text.Encoding.ASCII.GetString(seq, 6, 8);
                if (!UInt32.TryParse(secondSeqLenString, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.CurrentInfo, out m_secondSeqLen))
                    return ConnectionStatus.CONNECTION_ERROR;
                return ConnectionStatus.OK;
            }

            public override uint GetSecondSeqLen()
            {
                return m_secondSeqLen;
            }

            public override ConnectionStatus HandleSecondSeq(byte[] seq)
            {
                // The bytes are copied because Receive may pass its shared receive buffer, which
                // the next read overwrites.
                m_pageData = new byte[GetSecondSeqLen()];
                Array.Copy(seq, 0, m_pageData, 0, GetSecondSeqLen());
                return ConnectionStatus.OK;
            }

            public byte[] m_pageData;
            private uint m_secondSeqLen;

        }
    }
}
