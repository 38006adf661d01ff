/*
 * Maps string keys to string values with ordinal case-insensitive lookup, so "Key" and "KEY" name
 * the same entry.
 */
using System;
using System.Collections.Generic;

namespace AlbeTix.Misc
{
	/// <summary>
	/// リソースのエントリーを格納
	/// (キーは大文字小文字を区別しない)
	/// </summary>
	class BxResEntries : Dictionary<string, string>
	{
		public BxResEntries() : base(StringComparer.OrdinalIgnoreCase)
		{
		}
	}

}
