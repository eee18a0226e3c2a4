/*
 * Defines four integer codes, 1 to 4, each pairing display test pattern 1 or 2 with the backlight
 * on or off.
 */
namespace Seldelio.Comm.intern
{

    class SMPTestModeDisplayPattern
    {
        public const int TESTMODE_DISPLAY_PATTERN_1_ENABLED_BACKLIGHT = 0x1;
        public const int TESTMODE_DISPLAY_PATTERN_1_DISABLED_BACKLIGHT = 0x2;
        public const int TESTMODE_DISPLAY_PATTERN_2_ENABLED_BACKLIGHT = 0x3;
        public const int TESTMODE_DISPLAY_PATTERN_2_DISABLED_BACKLIGHT = 0x4;
    }
}
