/*
 * Holds one static writer, log, that the rest of the code writes diagnostics to. setLoggerOutput
 * points it at a discarding writer, at a file under ./Seldelio.Comm, or at standard output. A name
 * set with setLogFilename only matters if it is set before FILE output is chosen. logError works
 * apart from log: on each call it appends one timestamped line to ErrorLog.txt and ignores any
 * failure.
 */
using System;
using System.IO;
using System.Text;

namespace Seldelio.Comm.intern
{
    /// <summary>
    /// Connects the logging output with a simple file stream writer
    /// </summary>

    public class SimpleLogger
    {
        public static string m_logFilename = "";

        /// <summary>
        /// The static constructor sets this to StreamWriter.Null, so writes made before any
        /// setLoggerOutput call are discarded instead of failing on null.
        /// </summary>
        public static StreamWriter log = null;

        static SimpleLogger()
        {
            log =  StreamWriter.Null;
        }

        public static void setLoggerOutput(simpleLoggerOutput output)
        {
            if (output == simpleLoggerOutput.NULL)
            {
                log = StreamWriter.Null;
                return;
            }

            if (output == simpleLoggerOutput.FILE)
            {
                if (!Directory.Exists("Seldelio.Comm"))
                {
                    // Try to create the directory.
                    DirectoryInfo di = Directory.CreateDirectory("Seldelio.Comm");
                }
                FileStream fileStream;
                // With no name set, the file is called "CommLog" plus a yyyyMMdd-HHmmss timestamp
                // plus ".txt"; with the name "run1" it becomes ./Seldelio.Comm/CommLogrun1.txt.
                if (m_logFilename == "")
                {
                    fileStream = new FileStream("./Seldelio.Comm/CommLog" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".txt", FileMode.OpenOrCreate, FileAccess.Write);
                }
                else
                {
                    fileStream = new FileStream("./Seldelio.Comm/CommLog" + m_logFilename + ".txt", FileMode.OpenOrCreate, FileAccess.Write);
                }
                log = new StreamWriter(fileStream);
                // AutoFlush pushes each write to the file at once, so the log is complete up to
                // the last call even if the process stops.
                log.AutoFlush = true;
                return;
            }

            // Any output value other than NULL or FILE falls through to the console, written as
            // ASCII with a one-byte buffer and auto-flush, so each write appears at once.
            log = new StreamWriter(Console.OpenStandardOutput(),Encoding.ASCII,1);
            log.AutoFlush = true;
        }

        public static void setLogFilename(string filename)
        {
            m_logFilename = filename;
        }

        /// <summary>
        /// Static method LogError for logging errors to ErrorLog.txt file.
        /// </summary>
        /// <param name="error"></param>
        public static void logError(string error)
        {
            // Any failure, such as a directory that cannot be created or a locked file, is
            // swallowed so that logging an error never throws to the caller.
            try
            {
                if (!Directory.Exists("Seldelio.Comm"))
                {
                    // Try to create the directory.
                    DirectoryInfo di = Directory.CreateDirectory("Seldelio.Comm");
                }
                // Append mode adds each error after earlier ones, and the file is opened and
                // closed on every call, so no handle stays open between calls.
                FileStream fileStream = new FileStream("./Seldelio.Comm/ErrorLog.txt", FileMode.Append, FileAccess.Write);
                StreamWriter errorLog = null;
                errorLog = new StreamWriter(fileStream);
                errorLog.WriteLine(DateTime.Now.ToString("yyyyMMdd-HHmmss") + ": " + error);
                errorLog.Close();
                fileStream.Close();
            }
            catch
            {

            }
        }
    }
}
