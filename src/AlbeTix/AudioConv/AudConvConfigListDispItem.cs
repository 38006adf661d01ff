/*
 * Parses one option entry of a list setting, written as value:label, into a stored value and a
 * translated label that ToString returns for display.
 */
using System;
using System.Windows.Forms;

using AlbeTix.Misc;


namespace AlbeTix.AudioConv
{
	public class AudConvConfigListDispItem
	{
		public string		Value		{ get; set; }
		public string		DispName	{ get; set; }

		public object UserTag1 { get; set; }
		public object UserTag2 { get; set; }


		public AudConvConfigListDispItem(string str)
		{
			Value = DispName = "";

			if (string.IsNullOrEmpty(str))
			{
				return;
			}

			// Example: "320:High" gives Value 320 and DispName High, and "320" alone sets both to
			// 320. Empty pieces are dropped, so ":High" sets both to High, and pieces past the
			// second are ignored.
			string[] pair = str.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			if (pair.Length != 0)
			{
				if (pair.Length == 1)
				{
					Value = DispName = pair[0];
				}
				else if (pair.Length >= 2)
				{
					Value = pair[0];
					DispName = pair[1];
				}
			}

			DispName = AudConvConfig.TrnsEval(DispName);
		}

		public bool IsNull()
		{
			if (Value == "" || Value.Equals("null", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			return false;
		}

		public override string ToString()
		{
			return DispName;
		}

		public static AudConvConfigListDispItem	EmptyItem = new AudConvConfigListDispItem("");
	};
	
}
