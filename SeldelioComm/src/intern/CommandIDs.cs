/*
 * Defines the 16-bit command codes of the device protocol. These cover mode changes, directory and
 * file transfer, restart, and getting or setting device parameters, along with the responses to
 * them. Error replies and the acknowledge code sit in the 0xC000 range.
 */
namespace Seldelio.Comm.intern
{

    class CommandIDs
    {

        public const ushort COMMAND_RESERVED = 0x0000;

        // device operating / communication mode
        public const ushort COMMAND_SET_ONLINE_MODE = 0x0001;
        public const ushort COMMAND_SET_PARAMETER_MODE = 0x0002;
        public const ushort COMMAND_SET_PRODUCTION_MODE = 0x0003;
        public const ushort COMMAND_SET_TEST_MODE = 0x0004;
        public const ushort COMMAND_EXIT_MODE = 0x0005;

        // file read / write commands
        public const ushort COMMAND_READ_DIRECTORY = 0x0006;
        public const ushort COMMAND_READ_DIRECTORY_RESPONSE = 0x0007;
        public const ushort COMMAND_READ_DIRECTORY_RESPONSE_APPEND = 0x0008;
        public const ushort COMMAND_READ_FILE = 0x0009;
        /// <summary>
        /// Values are hex, so this one is 16, coming right after 0x0009 (9). The numbers 10 to 15
        /// get no command here, and the same jump happens again at 0x0020.
        /// </summary>
        public const ushort COMMAND_READ_FILE_RESPONSE = 0x0010;
        public const ushort COMMAND_READ_FILE_RESPONSE_APPEND = 0x0011;
        public const ushort COMMAND_WRITE_FILE = 0x0012;
        public const ushort COMMAND_WRITE_FILE_APPEND = 0x0013;

        // more Commands
        public const ushort COMMAND_RESTART = 0x0014;
        public const ushort COMMAND_SET_DEVICE_PARAMETER = 0x0015;
        public const ushort COMMAND_GET_DEVICE_PARAMETER = 0x0016;

        public const ushort COMMAND_DEVICE_PARAMETER_RESPONSE = 0x0017;
        public const ushort COMMAND_DEVICE_PARAMETER_RESPONSE_APPEND = 0x0018;

        public const ushort COMMAND_ONLINE_DATA_RESPONSE = 0x0019;
        public const ushort COMMAND_ONLINE_DATA_RESPONSE_APPEND = 0x0020;

        /// <summary>
        /// Error replies and the ack at 0xC006 all carry the high bits 0xC000, which keeps them
        /// apart from the request and response codes 0x0001 to 0x0020.
        /// </summary>
        public const ushort COMMAND_UNKNOWN_PARAMETER = 0xC001;
        public const ushort COMMAND_OPERATION_FAILED = 0xC002;
        public const ushort COMMAND_DEVICE_BUSY = 0xC003;
        public const ushort COMMAND_FILE_NOT_FOUND = 0xC004;
        public const ushort COMMAND_OPERATION_INVALID = 0xC005;

        public const ushort COMMAND_ACK = 0xC006;

    }

}
