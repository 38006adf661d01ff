/*
 * Combinable encoding flags; DetectionFlags masks the two UTF-8 options.
 */
using System;

namespace AlbeTix.Tes
{
	[Flags]
	public enum TesEncodingOptions
	{
		None = 0,
		AutoDetectUtf8 = 1,
		OverrideUtf8 = 2,
		UseStat = 4,
		DetectionFlags = AutoDetectUtf8 | OverrideUtf8,
	}
}
