/*
 * Builds a command that writes project properties to a chosen slot: a four-byte header, then the
 * slot byte and the converted property bytes, answered by a set-response handler.
 */
#region using...

using ZenraVex.DataClasses;

#endregion

namespace ZenraVex.Communication
{
    /// <summary>
    /// Summary description for CommandSetProjectProperties.
    /// </summary>
    public class CommandSetProjectProperties : SMECommand
    {
        #region constructors.../destructors
        /// <summary>
        /// The header length value is streamLength + 2, sent high byte first; for example, 300
        /// gives 0x01, 0x2C.
        /// </summary>
        public CommandSetProjectProperties(int selectedSlot, ProjectProperties properties)
        : base(new byte[] { (byte)'A', (byte)((ProjectPropertiesConverter.streamLength + 2 & 0xff00) >> 8), (byte)(ProjectPropertiesConverter.streamLength + 2 & 0xff), (byte)'D' }, new SetResponseHandler())
        {
            // The slot is sent as an ASCII character, so slot 3 becomes '3' (0x33).
            parameterData.Add ((byte)(selectedSlot + '0'));
            parameterData.AddRange(ProjectPropertiesConverter.ConvertToStream(properties));	
        }
        #endregion constructors.../destructors
    }
}
