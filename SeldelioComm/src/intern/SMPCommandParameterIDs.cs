/*
 * Holds the 32-bit identifiers of the device parameters addressed by the parameter commands. They
 * range from device identity and battery data to display, test mode and factory reset settings.
 */
namespace Seldelio.Comm.intern
{

    class SMPCommandParameterIDs
    {

        public const uint COMMAND_PARAMETER_DEVICE_ID = 0x00000001;
        public const uint COMMAND_PARAMETER_DEVICE_TYPE = 0x00000002;
        public const uint COMMAND_PARAMETER_BATTERY_VOLTAGE = 0x00000003;
        public const uint COMMAND_PARAMETER_DIGITAL_INPUT = 0x00000004;
        public const uint COMMAND_PARAMETER_DIGITAL_OUTPUT = 0x00000005;
        public const uint COMMAND_PARAMETER_DATE_TIME = 0x00000006;
        public const uint COMMAND_PARAMETER_DISPLAY_VALUES = 0x00000007;
        public const uint COMMAND_PARAMETER_INPUT_MODUL1_INFO = 0x00000008;
        public const uint COMMAND_PARAMETER_INPUT_MODUL2_INFO = 0x00000009;

        /// <summary>
        /// Numbering is hex, as with the command codes, so this id is 16. The values 10 to 15 are
        /// skipped after 0x00000009, and 0x00000020 follows 0x00000019 the same way.
        /// </summary>
        public const uint COMMAND_PARAMETER_BATTERY_STATE = 0x00000010;
        public const uint COMMAND_PARAMETER_SWVERSION = 0x00000011;
        public const uint COMMAND_PARAMETER_PASSWORD = 0x00000012;
        public const uint COMMAND_PARAMETER_BACKLIGHT = 0x00000013;
        public const uint COMMAND_PARAMETER_DISPLAY_TESTPATTERN = 0x00000014;

        public const uint COMMAND_PARAMETER_TEST_MODE_DISABLED = 0x00000015;
        public const uint COMMAND_PARAMETER_TEST_MODE_KEYBOARD = 0x00000016;
        public const uint COMMAND_PARAMETER_TEST_MODE_DISPLAY = 0x00000017;
        public const uint COMMAND_PARAMETER_KEY = 0x00000018;

        public const uint COMMAND_PARAMETER_INCERMENTALMEASUREMENT = 0x00000019;

        public const uint COMMAND_PARAMETER_FACTORY_RESET = 0x00000020;
    }

}
