/*
 * Names a single dock place; values run 1 to 5, so they do not combine as flags.
 */
namespace obdenor.toolbar
{
	public enum DockLocation : byte { 
		Top      = 0x01,
		Left     = 0x02,
		Bottom   = 0x03,
		Right    = 0x04,
		Floating = 0x05
	}
}
