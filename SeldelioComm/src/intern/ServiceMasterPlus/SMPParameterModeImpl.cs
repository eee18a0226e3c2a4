/*
 * Runs parameter-mode file operations over one CommandChannel given to the constructor. Each
 * public method first refuses to work once Dispose has run. It then converts the caller's path
 * with seldelioCommToSMPPath in ParameterMode and passes it to an SMPCmdChannelUtils helper. The
 * XML methods wrap the binary read and write with UTF-8 text conversion. readDirectory turns the
 * tab-separated listing text into ListEntry items.
 */
using System;
using System.Text;
using Seldelio.Comm.intern.ServiceMan3;
using System.Globalization;

using System.IO;
using System.Text.RegularExpressions;
using Seldelio.Comm.intern;
using System.Collections.Generic;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
    /// <summary>
    /// Service Master Plus implementation of the <code>IParameterMode</code> interface.
    /// </summary>
    public class SMPParameterModeImpl : MarshalByRefObject, IParameterMode
    {
        /// <summary>
        /// instance of the CommandChannel used for the communication
        /// </summary>
        private CommandChannel m_CommandChannel;

        /// <summary>
        /// Set by Dispose; once true, every public operation throws InvalidOperationException
        /// before it touches the command channel.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Creates a new instance of the SMPParameterModeImpl class with the specified channel.
        /// </summary>
        /// <param name="channel"> channel used for the command communication</param> 
        public SMPParameterModeImpl(CommandChannel channel)
        {
            m_CommandChannel = channel; 
        }

        /// <summary>
        /// see IDisposable
        /// </summary>
        public void Dispose()
        {
            // Only raises the flag; the command channel itself is not closed or released here.
            m_disposed = true;
        }

        /// <summary>
        /// see IParameterMode
        /// </summary>
        public byte[] readBinaryFile(string path)
        {
            if (m_disposed)
            {
                throw new InvalidOperationException("parameter mode not active");
            }

            return SMPCmdChannelUtils.readFile(m_CommandChannel, SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode));
        }

        /// <summary>
        /// see IParameterMode
        /// </summary>
        public FileListProvider readDirectory(string path)
        {
            if (m_disposed)
            {
                throw new InvalidOperationException("parameter mode not active");
            }

            // A default UTF8Encoding replaces invalid byte sequences with a replacement character
            // instead of throwing, so a malformed listing still decodes.
            UTF8Encoding encoding = new UTF8Encoding();
            string directoryString;
            try
            {
                directoryString = encoding.GetString(SMPCmdChannelUtils.readDirectory(m_CommandChannel, SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode)));
            }
            catch (FileNotFoundException)
            {
                // Rethrown as a directory error so callers see the missing path as a directory;
                // the helper's original message is not carried over.
                throw new DirectoryNotFoundException();
            }

            // Each listing line is one entry; an empty trailing line splits into a single field
            // and is dropped by the four-field check below.
            string[] list = Regex.Split(directoryString, "\n");

            // Dates are parsed with German culture rules, so the listing's date text is read in
            // day.month.year order.
            CultureInfo culture = new CultureInfo("de-DE");
            List<ListEntry> returnList = new List<ListEntry>();
            foreach (string l in list)
            {
                try
                {
                    string[] entry = Regex.Split(l, "\t");
                    // Only lines with exactly four fields (name, size, date, type) become entries;
                    // for example "a.xml\t120\t<date>\tFILE" gives a FILE entry of size 120, and
                    // lines with other field counts are skipped without logging.
                    if (entry.Length == 4)
                    { // format with file type

                        ListEntry e = new ListEntry();
                        e.name = entry[0];
                        e.size = Convert.ToUInt32(entry[1]);
                        e.dateTime = DateTime.Parse(entry[2], culture);
                        // Any type text other than exactly "FILE" is treated as a directory.
                        e.type = entry[3] == "FILE" ? FileType.FILE : FileType.DIRECTORY;
                        returnList.Add(e);
                    }
                }
                catch (System.Exception e)
                {
                    // A line whose size or date fails to parse is logged with its exception and
                    // raw text, then skipped, so one bad line does not abort the whole listing.
                    SimpleLogger.log.WriteLine(e.ToString());
                    SimpleLogger.log.WriteLine(l);
                }
            }

            return new FileListProvider(returnList);
        }

        /// <summary>
        /// see IParameterMode
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public string readXMLFile(string path)
        {
            if (m_disposed)
            {
                throw new InvalidOperationException("parameter mode not active");
            }

            UTF8Encoding encoding = new UTF8Encoding();

            if(SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode)=="smp://currentproject")
            {
                m_CommandChannel.writeString(9, SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode));
                return SMPCmdChannelUtils.readParameter(m_CommandChannel);
            }
            
            // Every other path is read as raw bytes and decoded as UTF-8.
            return encoding.GetString(SMPCmdChannelUtils.readFile(m_CommandChannel, SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode)));
        }

        /// <summary>
        /// see IParameterMode
        /// </summary>
        public void restart()
        {
            if (m_disposed)
            {
                throw new InvalidOperationException("parameter mode not active");
            }

            // A restart is command 20 with a zero argument; the method returns only after readAck
            // on the channel returns.
            m_CommandChannel.writeInt(20, 0u);
            m_CommandChannel.readAck();
        }

        /// <summary>
        /// see IParameterMode
        /// </summary>
        public void writeBinaryFile(string path, byte[] data)
        {
            if (m_disposed)
            {
                throw new InvalidOperationException("parameter mode not active");
            }

            SMPCmdChannelUtils.writeFile(m_CommandChannel, SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode), data);
        }

        /// <summary>
        /// see IParameterMode
        /// </summary>
        public void writeXMLFile(string path, string XMLFile)
        {
            if (m_disposed)
            {
                throw new InvalidOperationException("parameter mode not active");
            }

            UTF8Encoding encoding = new UTF8Encoding();

            byte[] data;
            // GetBytes adds no byte-order mark, so the written bytes match what readXMLFile
            // decodes back.
            data = encoding.GetBytes(XMLFile);

            SMPCmdChannelUtils.writeFile(m_CommandChannel, SMPCmdChannelUtils.seldelioCommToSMPPath(path, DeviceMode.ParameterMode), data);
        }
    }// End of SMPParameterModeImpl
}
