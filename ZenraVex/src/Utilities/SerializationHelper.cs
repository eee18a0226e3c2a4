using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using ZenraVex.DataClasses;

namespace ZenraVex.Utilities
{
    /// <summary>
    /// Provides helper methods to serializing and deserializing objects
    /// </summary>
    public class SerializationHelper
    {

        /// <summary>
        /// Open file list helper class
        /// 
        /// This class contains the file name and a reference to the opened file stream
        /// 
        /// </summary>
        private class OpenFileListHelper
        {
            public string filename;
            public FileStream fStream;
        }

        /// <summary>
        /// Holds a reference to the open file list
        /// </summary>
        private static List<OpenFileListHelper> m_openFileList = new List<OpenFileListHelper>();

        /// <summary>
        /// Serializes an object in a file
        /// </summary>
        /// <param name="obj">object to be serialized</param>
        /// <param name="filename">filename to store the object in</param>
        /// <param name="close">closes the filestream if true</param>
        /// <param name="overwriteRO">if true readonly file will be overwritten</param>
        public static void SerializeObject(object obj, string filename, bool close, bool overwriteRO)
        {
            // The list is searched first so that a stream kept open by an earlier load or save is
            // reused. Matching is by exact string, so another spelling of the same path is not
            // found.
            FileStream fStream = null;

            // look up open filestream
            foreach (OpenFileListHelper helper in m_openFileList)
            {
                if (helper.filename == filename)
                {
                    fStream = helper.fStream;
                    break;
                }
            }

            try
            {
                // open filestream if not already open
                if (fStream == null)
                {
                    // see if read-only file should be overwritten
                    if (overwriteRO)
                    {
                        // set read-only attribute to normal ==> file will be writeable
                        if (Path.GetExtension(filename).ToLower() == ".sceo"
                            || Path.GetExtension(filename).ToLower() == ".scpo"
                            || Path.GetExtension(filename).ToLower() == ".scmo")
                        {
                            // Clearing the read-only attribute is needed because FileMode.Create
                            // on a read-only file throws. Other extensions are left as they are.
                            FileInfo fi = new FileInfo(filename);

                            if(fi.Exists)
                                fi.Attributes = FileAttributes.Normal;
                        }
                    }

                    // create filestream
                    fStream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    
                    // add filestream to open file list
                    OpenFileListHelper heper = new OpenFileListHelper();
                    heper.filename = filename;
                    heper.fStream = fStream;
                    // A new stream stays in the list until a later call with close true, or
                    // CloseFile. FileShare.Read lets others read the file but not write it
                    // meanwhile.
                    m_openFileList.Add(heper);
                }


                // call BeforeSerialization event handler
                if(obj is BasicDataClass)
                    ((BasicDataClass) obj).OnBeforeSerialization();

                // set checksum
                if(obj is IChecksum)
                    ((IChecksum) obj).SetCS(calcCS(obj));

                // create serializer
                XmlSerializer serializer = new XmlSerializer(obj.GetType());

                // clear stream
                fStream.SetLength(0);
                // Truncating is needed for a reused stream, which still holds the old content and
                // may be positioned anywhere.
                fStream.Flush();

                // serialize object in file stream
                serializer.Serialize(fStream, obj);

                // call AfterSerialization event handler
                if(obj is BasicDataClass)
                    ((BasicDataClass) obj).OnAfterSerialization();

                // flush stream
                fStream.Flush();
                // Rewinding leaves a kept stream ready for the next load or save from the start.
                fStream.Seek(0,SeekOrigin.Begin);

            }
                // clean up
            finally
            {
                // This runs even when serialization throws, so close true always releases the
                // stream.
                if (close)
                {
                    // remove filestream from open filestream list
                    foreach (OpenFileListHelper helper in m_openFileList)
                    {
                        if (helper.filename == filename)
                        {
                            // Removing inside foreach is valid only because the loop breaks at
                            // once; continuing would throw.
                            m_openFileList.Remove(helper);
                            break;
                        }
                    }

                    // close stream
                    if (fStream != null)
                        fStream.Close();
                    // set debug measurementconfiguration read-only for user
                    if (Path.GetExtension(filename).ToLower() == ".sceo"  
                        || Path.GetExtension(filename).ToLower() == ".scpo" )
                    {
                        // Only .sceo and .scpo are made read-only again; .scmo files stay writable
                        // after overwriteRO cleared them.
                        FileInfo fi = new FileInfo(filename);
                        if (fi.Exists)
                            fi.Attributes = FileAttributes.ReadOnly;
                    }
                }
            }

        }

        /// <summary>
        /// Deserializes an object from a string
        /// </summary>
        /// <param name="type">type of the serialized object</param>
        /// <param name="data">string containing the serialized object</param>
        /// <param name="checkCS">if true checksum is checked</param>
        /// <returns></returns>
        public static object DeserializeObject(Type type, string data, bool checkCS)
        {
            object obj = null;
            
            // open stringreader for string
            StringReader reader = new StringReader(data);

            // create serializer
            XmlSerializer serializer = new XmlSerializer(type);

            // deserialize object from stream
            obj = serializer.Deserialize(reader);

            // call after deserialization event handler
            if(obj is BasicDataClass)
                ((BasicDataClass) obj).OnAfterDeserialization();

            // check checksum
            if (checkCS && obj is IChecksum)
            {
                // transfer string to memory stream
                MemoryStream memStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(data));

                // calc checksum
                ulong crc = calcCS(memStream);

                // The check uses the UTF-8 bytes of the string, so the text must carry the same
                // bytes the checksum was computed from.
                if (((IChecksum) obj).GetCS() != crc)
                {
                    MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_INVALID_CS"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                }
                
            }

            return(obj);     
        }

        /// <summary>
        /// Deserializes an object from a file, read-only, without keeping it open and without a checksum test
        /// </summary>
        public static object DeserializeObject(Type type, string filename)
        {
            return DeserializeObject(type, filename, false, true, false);
        }

        /// <summary>
        /// Deserializes an object from a file
        /// </summary>
        /// <param name="type">type of the object to be deserialized</param>
        /// <param name="filename">filename</param>
        /// <param name="leaveOpen">leaves the file stream open if true</param>
        /// <param name="asReadOnly">opens the file readonly</param>
        /// <returns>deserializes object</returns>
        public static object DeserializeObject(Type type, string filename, bool leaveOpen, bool asReadOnly, bool checkCS)
        {
            object obj = null;
            FileStream fStream = null;

            // lookup open filestream
            foreach (OpenFileListHelper helper in m_openFileList)
            {
                if (helper.filename == filename)
                {
                    fStream = helper.fStream;
                    break;
                }
            }

            try
            {

                XmlSerializer serializer = new XmlSerializer(type);

                // open file stream if not already open
                try
                {
                    if (fStream == null)
                    {
                        if (asReadOnly)
                        {
                            fStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                        }
                        else
                        {
                            // While this stream stays open it holds write access, so other openers
                            // that need write access fail until it is closed.
                            fStream = new FileStream(filename, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                        }
                    }
                }
                catch (Exception e)
                {
                    // file stream cannot be opened because it is in use ==> open as Read only
                    if (leaveOpen == true)
                    {
                        // For .sceo and .scpo files the read-only fallback happens without a
                        // warning.
                        if (Path.GetExtension(filename).ToLower() != ".sceo"
                                && Path.GetExtension(filename).ToLower() != ".scpo")
                        {
                            MessageBox.Show(StringLoader.getInstance().LoadString("KEY_WARNING_READONLY"),
                                StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        }
                        // FileShare.ReadWrite is required here because the other holder already
                        // has write access. The resulting stream cannot write, which IsWriteAble
                        // then reports as false.
                        fStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    }
                    // file stream is not open ==> throw exception
                    else
                    {
                        // Without leaveOpen, a file that cannot be opened is not read at all.
                        throw e;
                    }

                }

                // deserialize object from stream
                obj = serializer.Deserialize(fStream);

                // call after deserialization event handler
                if (obj is BasicDataClass)
                    ((BasicDataClass)obj).OnAfterDeserialization();

                // check checksum
                if (checkCS && obj is IChecksum)
                {
                    // clear stringreader of deserializer (we have to use our own stringreader because deserialization doesn't
                    // respect whitespaces after serialzied data)

                    fStream.Seek(0, SeekOrigin.Begin);

                    // transfer file stream to memory stream
                    MemoryStream memStream = new MemoryStream((int)fStream.Length);
                    // A capacity equal to the file length makes GetBuffer in calcCS_SME return
                    // exactly the file bytes.
                    memStream.SetLength((long)fStream.Length);
                    fStream.Read(memStream.GetBuffer(), 0, (int)fStream.Length);

                    // calc checksum from stream
                    ulong crc = ((IChecksum)obj).GetCS();
                    ulong crc1 = calcCS(memStream);

                    // A file passes if either scheme matches. On a mismatch only a warning is
                    // shown, and the object is still returned.
                    if (crc != crc1)
                    {
                        crc1 = calcCS_SME(memStream);

                        if (crc != crc1)
                        {
                            MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_INVALID_CS"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                        }
                    }
                }
                                
                // flush stream
                fStream.Flush();
                // Rewinding lets a kept stream be read or overwritten from the start by a later
                // call.
                fStream.Seek(0, SeekOrigin.Begin);

            }
            catch (Exception e)
            {
                // cleanup
                if(fStream != null)
                    fStream.Close();

                throw e;
            }

            // store filestream opened if requested
            if (leaveOpen == true)
            {
                // The stored stream is what IsWriteAble, IsStillOpen, SerializeObject and
                // CloseFile find by file name.
                if (!IsStillOpen(filename))
                {
                    OpenFileListHelper helper = new OpenFileListHelper();
                    helper.filename = filename;
                    helper.fStream = fStream;
                    m_openFileList.Add(helper);
                }
            }
            // close filestream
            else if (!IsStillOpen(filename))
            {
                fStream.Close();
            }

            return (obj);
        }

        /// <summary>
        /// serializes an object 
        /// </summary>
        /// <param name="obj">objet to be serialized</param>
        /// <returns>string with serialized object</returns>
        public static string SerializeObject(object obj)
        {
           

            // create memorystream
            MemoryStream memStream = new MemoryStream();

            // create serializer
            XmlSerializer serializer = new XmlSerializer(obj.GetType());

            // call BeforeSerialization event handler
            if(obj is BasicDataClass)
                ((BasicDataClass) obj).OnBeforeSerialization();

            // set checksum
            if(obj is IChecksum)
                ((IChecksum) obj).SetCS(calcCS(obj));

            // serialize object to memory stream
            serializer.Serialize(memStream, obj);

            // call AfterSerialization event handler
            if (obj is BasicDataClass)
                ((BasicDataClass) obj).OnAfterSerialization();

            // seek beginning of stream
            memStream.Seek(0,SeekOrigin.Begin);

            // read memory stream into string and return string
            StreamReader sr = new StreamReader(memStream);
            return (sr.ReadToEnd());

        }

        /// <summary>
        /// Is actually used for measurement configuration files, see below.
        /// 
        /// This methodis used to determine if a configuration file is write-able
        /// This is essential to determine whether for example events can be added
        /// to a measurement configuration file from within the measurement configuration
        /// editor.
        /// 
        /// Each already open file stream is checked wheter it is write-able or not.
        /// This gets the sharing problem solved.
        /// 
        /// </summary>
        /// <param name="filename">File to be checked</param>
        /// <returns></returns>
        public static bool IsWriteAble(string filename)
        {
            // An existing file counts as writable only while this class holds a writable stream
            // for it. A file never opened here returns false.
            bool writeable = false;

            // A null name throws here; an empty name counts as writable.
            if (0 >= filename.Length)
            {
                // no file ==> allow write access
                writeable = true;
            }
            else if(!File.Exists(filename))
            {
                // file doesnt exist ==> allow write access
                writeable = true;
            }
            else
            {
                // look up open filestream
                foreach (OpenFileListHelper helper in m_openFileList)
                {
                    if (helper.filename == filename)
                    {
                        writeable = helper.fStream.CanWrite;
                        break;
                    }
                }
            }

            return writeable;
        }

        /// <summary>
        /// is actually used to decide wether measColConfiguration is in use
        /// 
        /// see: SerializationHelper.DeserializeObject(Type type, string filename, bool leaveOpen, bool asReadOnly, bool checkCS)
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool IsStillOpen(string filename)
        {
            bool open = false;
            // look up open filestream
            foreach (OpenFileListHelper helper in m_openFileList)
            {
                if (helper.filename == filename)
                {
                    open = true;
                    break;
                }
            }

            return open;
        }

        /// <summary>
        /// Closes an opened file stream and removes it from the list of opened file streams
        /// </summary>
        /// <param name="filename">file to be closed</param>
        public static void CloseFile(string filename)
        {
            // look up open filestream
            foreach (OpenFileListHelper helper in m_openFileList)
            {
                if (helper.filename == filename)
                {
                    helper.fStream.Close();
                    // Removing inside foreach is valid only because of the break below.
                    m_openFileList.Remove(helper);

                    // set file attribute to readonly prohibits that string is deserialized into file using windows editor
                    if (Path.GetExtension(filename).ToLower() == ".sceo")
                    {
                        // Only .sceo gets the read-only attribute back here; .scpo does not.
                        FileInfo fi = new FileInfo(filename);
                        if (fi.Exists)
                            fi.Attributes = FileAttributes.ReadOnly;
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// calculates the checksum of the serialized object
        /// </summary>
        /// <param name="obj">object to be serialized</param>
        /// <returns>calculated checksum</returns>
        public static ulong calcCS(object obj)
        {
            // A value already in the object's checksum field does not matter, because only bytes
            // before the last "<cs>" tag count. That is why SetCS can run before the final
            // serialization.
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            MemoryStream memStream = new MemoryStream();
            serializer.Serialize(memStream, obj);

            return calcCS(memStream);
        }

        /// <summary>
        /// calculates the checksum using the buffer of the memorystream
        /// </summary>
        /// <param name="memStream">memory stream containing the serialized object</param>
        /// <returns>calculated checksum</returns>
        private static ulong calcCS(MemoryStream memStream)
        {
            byte[] bytes = memStream.ToArray();
            // Starting four bytes before the end keeps the four-byte tag test in range. With fewer
            // than four bytes, or no "<cs>" tag, Size ends below 1 and the checksum is 0.
            int Size = bytes.Length - 4;

            // search for "<cs>" backwards
            while (Size >= 0 && (bytes[Size] != '<' ||
                                    bytes[Size + 1] != 'c' || bytes[Size + 2] != 's' || bytes[Size + 3] != '>'))
                Size--;

            // regenerate byte array
            memStream.Position = 0;
            bytes = new byte[4];

            int length = 0;
            ulong crc = 0;
            ulong dwordbytes;

            // Only the Size bytes before the last "<cs>" tag are folded in, so the stored checksum
            // value never affects its own result. Example: "ABCDEF<cs>" gives Size 6, chunks
            // 0x44434241 and 0x4645, and checksum 0x44430404.
            do
            {
                length = memStream.Read(bytes, 0, 4);

                // extract LWORD
                dwordbytes = 0;
                for (int i = 0; i < length; i++)
                {
                    if(Size > 0)
                    {
                        // Bytes are little-endian within each four-byte chunk, so the checksum
                        // never exceeds 32 bits. The uint cast keeps the top byte's bits when the
                        // int shift turns negative.
                        dwordbytes |= (uint)(bytes[i] << (i*8));
                        Size--;
                    }
                }
                // calc checksum
                crc ^= dwordbytes;
            } while (Size > 0 && length > 0);

            return crc;

        }

        /// <summary>
        /// This fallback is checked only when calcCS disagrees. The tail from the last "&lt;cs&gt;"
        /// tag is replaced by a zero checksum and a fixed closing element, then every byte of the
        /// stream is folded in. The stream passed in is modified.
        /// </summary>
        public static ulong calcCS_SME(MemoryStream memStream)
        {
            // The caller sets the stream's capacity to the file length, so this buffer holds
            // exactly the file bytes.
            byte[] bytes = memStream.GetBuffer();
            int Size = bytes.Length - 4;

            // search for "<cs>" backwards
            while (Size >= 0 && (bytes[Size] != '<' || bytes[Size + 1] != 'c' || bytes[Size + 2] != 's' || bytes[Size + 3] != '>'))
                Size--;

            // Each character is written as one byte, which holds because this text is plain ASCII.
            string end = "<cs>0</cs>\r\n</MeasurementList>";            

            // With no tag, or a tag at offset 0, the stream is summed unchanged.
            if (Size > 0)
            {
                memStream.SetLength(Size - 1 + end.Length);
                memStream.Seek(Size, SeekOrigin.Begin);

                foreach (char c in end)
                    memStream.WriteByte((byte)c);
            }


            // regenerate byte array
            memStream.Position = 0;
            bytes = new byte[4];

            int length = 0;
            ulong crc = 0;
            ulong dwordbytes;

            do
            {
                length = memStream.Read(bytes, 0, 4);

                // extract LWORD
                dwordbytes = 0;
                for (int i = 0; i < length; i++)
                {                    
                    // Unlike calcCS, there is no byte limit here, so the loop runs to the end of
                    // the stream.
                    dwordbytes |= (uint)(bytes[i] << (i * 8));
                }
                // calc checksum
                crc ^= dwordbytes;
            } while (length > 0);

            return crc;

        }             
    }

}
