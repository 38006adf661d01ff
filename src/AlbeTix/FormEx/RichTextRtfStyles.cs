/*
 * Flag values for bold, italic and underline that combine bitwise.
 */
using System;

namespace AlbeTix.FormEx
{
	[Flags]
	public enum RichTextRtfStyles
	{
		None = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
	}
}
