/*
 * Flag set of toolbar borders; All is 15, the four sides 1|2|4|8 combined.
 */
namespace obdenor.toolbar
{
	using System;

	[FlagsAttribute] //flag for custom enums	
	public enum AllowedBorders {
		None   = 0x0,
		Top    = 0x01, //1
		Left   = 0x02, //2
		Bottom = 0x04, //4
		Right  = 0x08, //8
		All    = 0x0F, //15
	}
}
