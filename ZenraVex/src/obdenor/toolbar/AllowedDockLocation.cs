/*
 * Byte-sized flag set of allowed dock places; values combine, e.g. Top|Floating is 17.
 */
namespace obdenor.toolbar
{
	using System;

	[FlagsAttribute] //flag for custom enums	
	public enum AllowedDockLocation : byte {
		Top      = 0x01,  //1
		Left     = 0x02,  //2
		Bottom   = 0x04,  //4
		Right    = 0x08,  //8
		Floating = 0x10   //16
	}
}
