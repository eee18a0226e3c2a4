/*
 * Runs file, directory, parameter and live-data transfers over a CommandChannel, and maps logical
 * paths to device paths. Each read takes a first packet whose leading four bytes, decoded with
 * BitConverter as a UInt32, announce the total length. It then appends continuation packets until
 * that total is reached and throws InvalidDataException when data would pass it. writeFile sends a
 * header, waits for an acknowledgement, streams chunks and waits for a final acknowledgement.
 * Progress and failures are written to SimpleLogger.log.
 */
using System;
using System.Text;
using System.Net.Sockets;
using WinUsbNet;
using System.IO;

namespace Seldelio.Comm.intern.ServiceMasterPlus
{
	static class SMPCmdChannelUtils
	{
        /// <summary>
        /// Largest value a UInt32 length field can hold.
        /// </summary>
        public const uint MAX_FILE_LENGTH = 4294967295;

        /// <summary>
        /// Prints length bytes starting at offset as a hex grid of 16 columns, with each row
        /// prefixed by its row index. For example, 20 bytes give a full row 00 and a partial row
        /// 01.
        /// </summary>
        private static void hexdump(byte[] byteArray, int offset, int length)
        {
            Console.WriteLine("Hexdump length: " + length);

            Console.Write("    ");
            for (int i = 0; i <= 15; i++)
            {
                Console.Write("{0:d02} ", i);
            }

            Console.WriteLine("\r\n___________________________________________________");
            Console.Write("\r\n");

            for (int i = 0; i < length; i++)
            {
                if (i % 16 == 0)
                {
                    Console.Write("{0:d02}| ", (i + 1) / 16);
                }

                Console.Write("{0:x02} ", byteArray[offset + i]);

                if ((i + 1) % 16 == 0)
                {
                    Console.Write("\r\n");
                }
            }
            Console.Write("\r\n");
        }

        // packaged all the subroutines

        public static byte[] readFile(CommandChannel CmdChannel, String Path)
        {
            // Sends the path with code 9. The reply starts with a code 16 packet whose first four
            // bytes are the file size, followed by code 17 packets until that many data bytes have
            // arrived.
            CmdChannel.writeString(9, Path);

            uint FileLength = 0;
            int PackageLength = 0;

            byte[] testBytes = CmdChannel.readByteArray(16);

            FileLength = BitConverter.ToUInt32(testBytes, 0);
            MemoryStream FileData = new MemoryStream();

           
            SimpleLogger.log.WriteLine("Filesize: {0}, dataLength: {1}", FileLength, testBytes.Length - 4);
            // A first packet carrying more data than the announced size is rejected before
            // anything is stored.
            if (testBytes.Length - 4 > FileLength)
            {
                throw new InvalidDataException();
            }
            FileData.Write(testBytes, 4, testBytes.Length - 4);
            PackageLength = testBytes.Length - 4;

            // A size of zero, or a first packet that already holds the whole file, skips the loop.
            // For example, with size 100000 and 60000 bytes in the first packet, further packets
            // must total exactly 40000, and one that pushes the total past 100000 throws.
            while (PackageLength < FileLength)
            {
                testBytes = null;

                try
                {
                    testBytes = CmdChannel.readByteArray(17);
                }

                catch (System.Exception ex)
                {
                    SimpleLogger.log.WriteLine(ex);
                    throw ex;
                }

                // Widening to long keeps the sum from overflowing int before it is compared with
                // the UInt32 size.
                if (PackageLength + (long)testBytes.Length > FileLength)
                {
                    throw new InvalidDataException();
                }
                FileData.Write(testBytes, 0, testBytes.Length);
                PackageLength += testBytes.Length;

                SimpleLogger.log.WriteLine("Filesize: {0}/{1}, dataLength: {2}", PackageLength, FileLength, testBytes.Length);
            }

            return FileData.ToArray();
        }

        public static byte[] readDirectory(CommandChannel CmdChannel, String Path)
		{
			// Same length-prefixed exchange as readFile, with request code 6, first packet code 7
			// and continuation code 8.
			CmdChannel.writeString(6, Path);

			uint ListLength = 0;
			int PackageLength = 0;

			byte[] testBytes = CmdChannel.readByteArray(7);
		
			ListLength = BitConverter.ToUInt32(testBytes, 0);
			MemoryStream ListData = new MemoryStream();

			SimpleLogger.log.WriteLine("Listsize: {0}, dataLength: {1}", ListLength, testBytes.Length-4);
			if (testBytes.Length - 4 > ListLength)
			{
				throw new InvalidDataException();
			}
			ListData.Write(testBytes, 4, testBytes.Length-4);
			PackageLength = testBytes.Length - 4;

			while (PackageLength < ListLength)
			{
				testBytes = CmdChannel.readByteArray(8);

				if (PackageLength + (long)testBytes.Length > ListLength)
				{
					throw new InvalidDataException();
				}
				ListData.Write(testBytes, 0, testBytes.Length);
				PackageLength += testBytes.Length;

				SimpleLogger.log.WriteLine("Listsize: {0}/{1}, dataLength: {2}", PackageLength, ListLength,testBytes.Length);
			}

            return ListData.ToArray();
        }

        /// <summary>
        /// Sends no request and only reads a code 25 packet followed by code 32 continuations. A
        /// failed read is logged with a timestamp and reported as null, while a length overrun
        /// still throws InvalidDataException.
        /// </summary>
        public static byte[] readOnlineData(CommandChannel CmdChannel)
        {
            uint onlineDataLength = 0;
            int PackageLength = 0;
            byte[] testBytes;
            MemoryStream onlineData;

            try
            {
                testBytes = CmdChannel.readByteArray(25);
            }
            catch (System.Exception e)
            {
                SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " CmdChannel packet Start Exception: " + e.ToString());
                return null;
            }

            onlineDataLength = BitConverter.ToUInt32(testBytes, 0);
            onlineData = new MemoryStream();

            // The first packet's bytes after the length field are all stored, but four fewer are
            // counted in PackageLength, so the limit here allows four extra bytes. The finished
            // result can therefore be four bytes longer than the announced length.
            if (testBytes.Length - 4 > (long)onlineDataLength + 4)
            {
                throw new InvalidDataException();
            }
            onlineData.Write(testBytes, 4, testBytes.Length - 4);
            PackageLength = testBytes.Length - 4 - 4;

            while (PackageLength < onlineDataLength)
            {
                try
                {
                    testBytes = CmdChannel.readByteArray(32);
                }
                catch (System.Exception e)
                {
                    SimpleLogger.log.WriteLine(DateTime.Now.ToString("dd.MM.yyyy-HH:mm:ss.ffff") + " CmdChannel packet append Exception: " + e.ToString());
                    return null;
                }

                if (PackageLength + (long)testBytes.Length > onlineDataLength)
                {
                    throw new InvalidDataException();
                }
                onlineData.Write(testBytes, 0, testBytes.Length); 
                PackageLength += testBytes.Length;
            }

            return onlineData.ToArray();
        }

        /// <summary>
        /// Reads a code 23 packet and code 24 continuations under the same length rule, then
        /// decodes the bytes as UTF-8. The default UTF8Encoding substitutes invalid sequences
        /// instead of throwing.
        /// </summary>
        public static String readParameter(CommandChannel CmdChannel)
        {
            uint ParameterLength = 0;
            int PackageLength = 0;

            byte[] testBytes = CmdChannel.readByteArray(23);

            ParameterLength = BitConverter.ToUInt32(testBytes, 0);
            MemoryStream ParameterData = new MemoryStream();

            if (testBytes.Length - 4 > ParameterLength)
            {
                throw new InvalidDataException();
            }
            ParameterData.Write(testBytes, 4, testBytes.Length-4);
            PackageLength = testBytes.Length - 4;

            while (PackageLength < ParameterLength)
            {
                testBytes = CmdChannel.readByteArray(24);

                if (PackageLength + (long)testBytes.Length > ParameterLength)
                {
                    throw new InvalidDataException();
                }
                ParameterData.Write(testBytes, 0, testBytes.Length);
                PackageLength += testBytes.Length;
            }
            UTF8Encoding enc = new UTF8Encoding();
            return enc.GetString(ParameterData.ToArray());
        }

		/// <summary>
		/// The code 18 header holds the data length as a four-byte UInt32 followed by the UTF-8
		/// path. The device must acknowledge it before any data is sent, and again after the last
		/// chunk.
		/// </summary>
		public static void writeFile(CommandChannel CmdChannel, String path, byte[] data)
		{
            UTF8Encoding encoder = new UTF8Encoding();
            SimpleLogger.log.WriteLine("Sending File: " + path + " Length: {0}", data.Length);
            byte[] FilePath = encoder.GetBytes(path);


            // Capping the path at 65516 bytes keeps the header, 4 plus the path length, within
            // 65520 bytes, which matches the data chunk ceiling and fits the UInt16 length
            // argument.
            if (FilePath.Length > 65516 || data.Length > UInt32.MaxValue)
            {
                throw new ArgumentException();
            }

            byte[] buf = new byte[FilePath.Length + 4];

            Array.Copy(BitConverter.GetBytes((UInt32)data.Length), buf, 4);
            Array.Copy(FilePath, 0, buf, 4, FilePath.Length);

            CmdChannel.writeByteArray(18, buf, 0, (UInt16)buf.Length);
            CmdChannel.readAck();

            SimpleLogger.log.WriteLine("File accepted, starting transmission");
            int byteCounter = 0;
            UInt16 packetSize = 0;
            // Sends code 19 chunks of at most 65520 bytes, e.g. 150000 bytes go out as 65520,
            // 65520 and 18960. Empty data sends no chunks but still waits for the final
            // acknowledgement.
            while (data.Length - byteCounter > 0)
            {
                packetSize = (data.Length - byteCounter > 65520) ? (UInt16)65520 : (UInt16)(data.Length - byteCounter);
                SimpleLogger.log.WriteLine("Sending bytes {0}/{1}", byteCounter, data.Length);
                CmdChannel.writeByteArray(19, data, byteCounter, packetSize);
                byteCounter += packetSize;
            }
            SimpleLogger.log.WriteLine("Transmission complete.");
            CmdChannel.readAck();

        }
        /// <summary>
        /// Splits on '/' and maps the first two segments to a device path according to mode. Fewer
        /// than two segments, a leading '/' that leaves an empty first segment, or an unknown pair
        /// all throw DirectoryNotFoundException. A mode matched by neither case returns the initial
        /// empty path.
        /// </summary>
        public static String seldelioCommToSMPPath(String seldelioCommPath, DeviceMode mode)
        {
            string[] pathArray = seldelioCommPath.Split('/');
            String path = "";

            if (pathArray.Length < 2) { throw new DirectoryNotFoundException(); }


            switch (mode)
            {
                case DeviceMode.ParameterMode:
                    if (pathArray.Length > 1)
                    {
                        switch (pathArray[0] + "/" + pathArray[1])
                        {
                            case "Projects/Current":
                                path = "smp://currentproject";
                                break;
                            case "Projects/SD":
                                path = "smp://projects_sd";
                                break;
                            case "Measurements/SD":
                                path = "smp://measurements_sd";
                                break;
                            case "Pictures/SD":
                                path = "smp://picture_sd";
                                break;
                            case "Projects/USB":
                                path = "smp://projects_usb";
                                break;
                            case "Measurements/USB":
                                path = "smp://measurements_usb";
                                break;
                            case "Pictures/USB":
                                path = "smp://picture_usb";
                                break;
                            case "Projects/FLASH":
                                path = "smp://projects_flash";
                                break;
                            case "Measurements/FLASH":
                                path = "smp://measurements_flash";
                                break;
                            case "Pictures/FLASH":
                                path = "smp://picture_flash";
                                break;
                            case "Language/Language.xml":
                                path = "smp://language";
                                break;
                            case "Settings/Settings.xml":
                                path = "smp://settings";
                                break;
                            case "Firmware/ApplicationCab.cab":
                                path = "file://ApplicationCab.cab";
                                break;
                            case "Firmware/LpcCab.cab":
                                path = "file://LpcCab.cab";
                                break;
                            case "Firmware/OsCab.cab":
                                path = "file://OsCab.cab";
                                break;
                            default:
                                throw new DirectoryNotFoundException();
                        }
                    }
                    if (pathArray.Length > 2)
                    {
                        switch (pathArray[2])
                        {
                            case "Project.xml":
                                return path;
                            default:
                                for (int i = 2; i < pathArray.Length; i++)
                                {
                                    path = path + "/" + pathArray[i];
                                }
                                break;
                        }
                    }
                    break;
                // Production mode looks only at the first two segments and ignores any after them.
                case DeviceMode.ProductionMode:
                    if (pathArray.Length > 1)
                    {
                        switch (pathArray[0] + "/" + pathArray[1])
                        {
                            case "Production/DefaultSettings.xml":
                                path = "smp://default_settings";
                                break;
                            case "Production/PrivateLanguage.xml":
                                path = "smp://privlanguage";
                                break;
                            case "SensorList/SensorList.xml":
                                path = "smp://sensorlist";
                                break;
                            case "Production/PrivateSettings.xml":
                                path = "smp://privsettings";
                                break;
                            case "Production/Production.xml":
                                path = "smp://private/Production";
                                break;
                            case "Production/AppManager.jpg":
                                path = "smp://private/AppManager.jpg";
                                break;
                            case "Production/AppManagerUpd.jpg":
                                path = "smp://private/AppManagerUpd.jpg";
                                break;
                            case "Production/splash.jpg":
                                path = "smp://private/splash.jpg";
                                break;
                            default:
                                throw new DirectoryNotFoundException();
                        }
                    }

                    break;
            }
            return path;
        }
	}
}
