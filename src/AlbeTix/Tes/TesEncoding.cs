/*
 * Decodes byte runs with a chosen code page, optionally checking each run for valid UTF-8 first.
 * The constructor fixes Encoding and Options once. Each GetString call then picks LastEncoding
 * from the DetermineCPBytes verdict, decodes, and refreshes UnexpectedEncoding and FallbackCount,
 * which describe only the latest call.
 */
using System;
using System.Text;

namespace AlbeTix.Tes
{
	public class TesEncoding
	{
		public const char FallbackChar = '�';
		public static readonly byte[] FallbackBytes = new byte[] {
			239,
			191,
			189,
		};

		/// <summary>
		/// Gets code page.
		/// </summary>
		public string CodePage { get; protected set; }

		/// <summary>
		/// Gets simplified code page.
		/// </summary>
		public string SimplifiedCodePage { get; protected set; }

		/// <summary>
		/// Gets encoding.
		/// </summary>
		public Encoding Encoding { get; protected set; }

		/// <summary>
		/// Gets encoding option.
		/// </summary>
		public TesEncodingOptions Options { get; protected set; }

		/// <summary>
		/// Gets summary text.
		/// </summary>
		public string SummaryText {
			get { return Options.HasFlag(TesEncodingOptions.AutoDetectUtf8) ? "UTF-8/" + SimplifiedCodePage : SimplifiedCodePage; }
		}

		/// <summary>
		/// Gets encoding of last conversion.
		/// </summary>
		public Encoding LastEncoding { get; protected set; }

		/// <summary>
		/// Gets or sets the number of substituted characters.
		/// </summary>
		public int FallbackCount { get; protected set; }

		/// <summary>
		/// Gets whether if unexpected encoding was used.
		/// </summary>
		public bool UnexpectedEncoding { get; protected set; }

		protected Encoding Utf8Encoding;

		/// <summary>
		/// Constructor.
		/// </summary>
		public static TesEncoding Default()
		{
			return new TesEncoding();
		}

		public TesEncoding(string simpleCodePage = null, TesEncodingOptions options = TesEncodingOptions.AutoDetectUtf8)
		{
			if (string.IsNullOrEmpty(simpleCodePage)) { simpleCodePage = "1252"; }

			Options = options;

			int cp = 0;
			Encoding baseEnc;
			// A numeric string such as "932" is taken as a code page number, anything else as an
			// encoding name.
			if (int.TryParse(simpleCodePage, out cp))
			{
				baseEnc = Encoding.GetEncoding(cp);
			}
			else
			{
				baseEnc = Encoding.GetEncoding(simpleCodePage);
			}
			Utf8Encoding = Encoding.GetEncoding("utf-8");

			if (Options.HasFlag(TesEncodingOptions.OverrideUtf8))
			{
				Encoding = Utf8Encoding;

				CodePage = Utf8Encoding.WebName;
				SimplifiedCodePage = "UTF-8";
			}
			else if (Options.HasFlag(TesEncodingOptions.AutoDetectUtf8))
			{
				// With detection on, a UTF-8 base is replaced by 1252, since valid UTF-8 runs are
				// decoded with Utf8Encoding anyway.
				if (baseEnc.CodePage == 65001)
				{
					Encoding = Encoding.GetEncoding(1252);
					CodePage = Encoding.WebName;
					SimplifiedCodePage = "1252";
				}
				else
				{
					Encoding = baseEnc;
					CodePage = baseEnc.WebName;
					SimplifiedCodePage = simpleCodePage;
				}
			}
			else
			{
				Encoding = baseEnc;
				CodePage = baseEnc.WebName;
				SimplifiedCodePage = simpleCodePage;

				// Without detection, a UTF-8 base switches Options to OverrideUtf8, so it reads
				// the same as an explicit override.
				if (baseEnc.CodePage == 65001)
				{
					Options &= ~TesEncodingOptions.DetectionFlags;
					Options |= TesEncodingOptions.OverrideUtf8;
				}
			}

			if (Encoding.CodePage == 65001)
			{
				SimplifiedCodePage = "UTF-8";
			}
		}

		public string GetString(byte[] bytes, int index, int count)
		{
			UnexpectedEncoding = false;
			FallbackCount = 0;

			bool isDetected = false;
			string ret = "";

			if (Options.HasFlag(TesEncodingOptions.AutoDetectUtf8))
			{
				// 0 means pure ASCII, so the base encoding is kept; 1 means valid UTF-8 with
				// multibyte sequences; 2 means some byte broke UTF-8 rules, so the base encoding
				// is used, yet the run still counts as detected.
				switch (DetermineCPBytes(bytes, index, count))
				{
					case 0: LastEncoding = Encoding; break;
					case 1: LastEncoding = Utf8Encoding; isDetected = true; break;
					default: LastEncoding = Encoding; isDetected = true; break;
				}
			}
			else
			{
				LastEncoding = Encoding;
			}

			ret = LastEncoding.GetString(bytes, index, count);
			// True only when the run was decoded as UTF-8 while the base encoding is something
			// else.
			UnexpectedEncoding = !(Encoding.CodePage == LastEncoding.CodePage);

			// Replacement characters are counted only when UseStat is set and the scan saw
			// non-ASCII bytes.
			if (Options.HasFlag(TesEncodingOptions.UseStat) & isDetected)
			{
				FallbackCount = CountFallbackChars(ret);
			}

			return ret;
		}

		public string GetString(byte[] bytes)
		{
			return GetString(bytes, 0, bytes.Length);
		}

		public string GetString(byte[] bytes, int count)
		{
			return GetString(bytes, 0, count);
		}

		protected int CountFallbackChars(string value)
		{
			int count = 0;

			for (int i = value.IndexOf(FallbackChar); i >= 0; i = value.IndexOf(FallbackChar, i + 1))
			{
				count++;
			}

			return count;
		}

		/// <summary>
		/// UTF-8 バイト列判定
		/// 0:nop 1:utf-8 2:cp-1252/unknown
		/// </summary>
		protected int DetermineCPBytes(byte[] b, int index = 0, int taster = 1000)
		{
			// A taster of 0, or one running past the array end, is clamped to the bytes left after
			// index; targetLength is an absolute end position.
			if (taster == 0 || index + taster > b.Length) taster = b.Length - index;
			int targetLength = index + taster;
			int j = index;
			bool isChanged = false;
			bool isAscii = true;

			while (j < targetLength)
			{
				if (b[j] < 0x80)//0x00000000..0x0000007f
				{
					j++;
				}
				else if ((0xc2 <= b[j] && b[j] < 0xe0) &&//0x00000080..0x000007ff
						(j < targetLength - 1) &&
						(0x80 <= b[j + 1] && b[j + 1] < 0xc0))
				{
					j += 2;
					isChanged = true;
					isAscii = false;
				}
				else if ((0xe0 <= b[j] && b[j] < 0xf0) &&//0x00000800..0x0000ffff
						(j < targetLength - 2) &&
						(0x80 <= b[j + 1] && b[j + 1] < 0xc0) &&
						(0x80 <= b[j + 2] && b[j + 2] < 0xc0))
				{
					j += 3;
					isChanged = true;
					isAscii = false;
				}
				else if ((0xf0 <= b[j] && b[j] < 0xf5) &&//0x00010000..0x001fffff
						(j < targetLength - 3) &&
						(0x80 <= b[j + 1] && b[j + 1] < 0xc0) &&
						(0x80 <= b[j + 2] && b[j + 2] < 0xc0) &&
						(0x80 <= b[j + 3] && b[j + 3] < 0xc0))
				{
					j += 4;
					isChanged = true;
					isAscii = false;
				}
				else
				{
					// Any byte that fails the UTF-8 rules, including a sequence cut off by
					// targetLength, ends the scan and forces result 2 even if earlier multibyte
					// sequences were valid; e.g. 41 E9 20 fails because 20 is not a continuation
					// byte.
					isChanged = false;
					isAscii = false;
					break;
				}
			}

			// e.g. 41 C3 A9 returns 1, while plain ASCII or an empty range returns 0.
			if (!isAscii)
			{
				if (!isChanged)
				{
					return 2;
				}
				return 1;
			}
			return 0;
		}
	}
}
