/*
 * Reads big-endian binary data into .NET numbers. Each overlay struct places integer or floating
 * fields over the same bytes. The byte-array methods copy the bytes in reversed order on a
 * little-endian host and in order on a big-endian one, then read the field. The value overloads
 * turn a number into its native bytes and reread them, which swaps its byte order on a
 * little-endian host. The unsigned methods reuse the signed ones and cast the bits across.
 */
using System; 
using System.Runtime.InteropServices;
using System.Text;

namespace AlbeTix.Misc
{
	//-----------------------------------------------------------
	// インテル形式←→ビッグエンディアン変換
	// EndianConvertor

	public class BxBigEndian
	{
		//-----------

		[StructLayout(LayoutKind.Explicit)]
		struct Byte16
		{
			/// <summary>
			/// The fields share their bytes, so writing Byte0 and Byte1 defines Int16 and UInt16 at
			/// once.
			/// </summary>
			[FieldOffset(0)] public short	Int16;
			[FieldOffset(0)] public UInt16	UInt16;
			[FieldOffset(0)] public byte	Byte0;
			[FieldOffset(1)] public byte	Byte1;
		}

		// 16bit整数変換
		public static short ToInt16(byte[] value, int startIndex)
		{
			var byte16 = new Byte16();
			byte16.Int16 = 0;
			if ( BitConverter.IsLittleEndian )
			{
				// ただしビッグエンディアンに変換
				byte16.Byte0 = value[startIndex+1];
				// Example: input bytes 0x01, 0x02 become Byte0 0x02 and Byte1 0x01, which a
				// little-endian host reads as 0x0102, which is 258.
				byte16.Byte1 = value[startIndex+0];
			}
			else
			{
				// ただEndianに依らず整数値に変換する
				byte16.Byte0 = value[startIndex+0];
				byte16.Byte1 = value[startIndex+1];
			}
			return byte16.Int16;
		}

		// 16bit整数変換
		public static short ToInt16(short value)
		{
			// On a little-endian host, 0x1234 gives bytes 0x34, 0x12, which read back big-endian
			// as 0x3412.
			return ToInt16( BitConverter.GetBytes(value), 0 );
		}

		//-----------

		public static UInt16	ToUInt16(byte[] value, int startIndex)
		{
			// In an unchecked context the cast keeps the bit pattern, so bytes 0xFF, 0xFE give
			// 65534 rather than -2.
			return (UInt16)ToInt16( value, startIndex );
		}
		public static UInt16	ToUInt16(UInt16 value)
		{
			return (UInt16)ToInt16( (short)value );
		}

		//-----------
		
		[StructLayout(LayoutKind.Explicit)]
		struct Byte32
		{
			[FieldOffset(0)] public Int32	Int32;
			[FieldOffset(0)] public UInt32	UInt32;
			[FieldOffset(0)] public float	Single;
			[FieldOffset(0)] public byte	Byte0;
			[FieldOffset(1)] public byte	Byte1;
			[FieldOffset(2)] public byte	Byte2;
			[FieldOffset(3)] public byte	Byte3;
		}

		// 32bit整数変換
		public static Int32 ToInt32(byte[] value, int startIndex)
		{
			// value must hold four bytes from startIndex on; fewer makes the indexing throw
			// IndexOutOfRangeException.
			var byte32 = new Byte32();
			byte32.Int32 = 0;
			if ( BitConverter.IsLittleEndian )
			{
				// ただしビッグエンディアンに変換
				byte32.Byte0 = value[startIndex+3];
				byte32.Byte1 = value[startIndex+2];
				byte32.Byte2 = value[startIndex+1];
				// Bytes 0x00, 0x00, 0x01, 0x02 land with 0x02 in Byte0 and 0x00 in Byte3, giving
				// 258.
				byte32.Byte3 = value[startIndex+0];
			}
			else
			{
				// ただEndianに依らず整数値に変換する
				byte32.Byte0 = value[startIndex+0];
				byte32.Byte1 = value[startIndex+1];
				byte32.Byte2 = value[startIndex+2];
				byte32.Byte3 = value[startIndex+3];
			}
			return byte32.Int32;
		}

		// 32bit整数変換
		public static Int32 ToInt32(Int32 value)
		{
			return ToInt32( BitConverter.GetBytes(value), 0 );
		}

		//-----------

		public static UInt32	ToUInt32(byte[] value, int startIndex)
		{
			return (uint)ToInt32( value, startIndex );
		}
		public static UInt32	ToUInt32(UInt32 value)
		{
			return (uint)ToInt32( (Int32)value );
		}

		//-----------
		// 浮動小数変換
		public static float	ToSingle(byte[] value, int startIndex)
		{
			// Uses the same reversal as ToInt32 but reads the Single overlay, so the four bytes
			// are taken as an IEEE 754 float: 0x3F, 0x80, 0x00, 0x00 gives 1.0.
			var byte32 = new Byte32();
			byte32.Single = 0.0f;
			if ( BitConverter.IsLittleEndian )
			{
				// ただしビッグエンディアンに変換
				byte32.Byte0 = value[startIndex+3];
				byte32.Byte1 = value[startIndex+2];
				byte32.Byte2 = value[startIndex+1];
				byte32.Byte3 = value[startIndex+0];
			}
			else
			{
				// ただEndianに依らず整数値に変換する
				byte32.Byte0 = value[startIndex+0];
				byte32.Byte1 = value[startIndex+1];
				byte32.Byte2 = value[startIndex+2];
				byte32.Byte3 = value[startIndex+3];
			}
			return byte32.Single;
		}

		// 浮動小数変換
		public static float	ToSingle(float value)
		{
			// Rereading a float's native bytes as big-endian swaps them, so the result is a float
			// built from the reversed bit pattern.
			return ToSingle( BitConverter.GetBytes(value), 0 );
		}

		//-----------
		
		[StructLayout(LayoutKind.Explicit)]
		struct Byte64
		{
			[FieldOffset(0)] public Int64	Int64;
			[FieldOffset(0)] public UInt64	UInt64;
			[FieldOffset(0)] public double	Double;
			[FieldOffset(0)] public byte	Byte0;
			[FieldOffset(1)] public byte	Byte1;
			[FieldOffset(2)] public byte	Byte2;
			[FieldOffset(3)] public byte	Byte3;
			[FieldOffset(4)] public byte	Byte4;
			[FieldOffset(5)] public byte	Byte5;
			[FieldOffset(6)] public byte	Byte6;
			[FieldOffset(7)] public byte	Byte7;
		}

		// 64bit整数変換
		public static Int64 ToInt64(byte[] value, int startIndex)
		{
			// Needs eight bytes from startIndex; value[startIndex] is the most significant byte of
			// the big-endian input.
			var byte64 = new Byte64();
			byte64.Int64 = 0;
			if ( BitConverter.IsLittleEndian )
			{
				// ただしビッグエンディアンに変換
				byte64.Byte0 = value[startIndex+7];
				byte64.Byte1 = value[startIndex+6];
				byte64.Byte2 = value[startIndex+5];
				byte64.Byte3 = value[startIndex+4];
				byte64.Byte4 = value[startIndex+3];
				byte64.Byte5 = value[startIndex+2];
				byte64.Byte6 = value[startIndex+1];
				byte64.Byte7 = value[startIndex+0];
			}
			else
			{
				// ただEndianに依らず整数値に変換する
				byte64.Byte0 = value[startIndex+0];
				byte64.Byte1 = value[startIndex+1];
				byte64.Byte2 = value[startIndex+2];
				byte64.Byte3 = value[startIndex+3];
				byte64.Byte4 = value[startIndex+4];
				byte64.Byte5 = value[startIndex+5];
				byte64.Byte6 = value[startIndex+6];
				byte64.Byte7 = value[startIndex+7];
			}
			return byte64.Int64;
		}

		// 64bit整数変換
		public static Int64 ToInt64(Int64 value)
		{
			return ToInt64( BitConverter.GetBytes(value), 0 );
		}

		//-----------

		public static UInt64	ToUInt64(byte[] value, int startIndex)
		{
			return (UInt64)ToInt64( value, startIndex );
		}
		public static UInt64	ToUInt64(UInt64 value)
		{
			// Round-trips through Int64, so the unsigned value's bytes are swapped the same way a
			// signed value's are.
			return (UInt64)ToInt64( (Int64)value );
		}

		//-----------
		// 倍精度浮動小数変換
		public static double	ToDouble(byte[] value, int startIndex)
		{
			// Same eight-byte reversal as ToInt64, read through the Double overlay as an IEEE 754
			// double.
			var byte64 = new Byte64();
			byte64.Double = 0.0;
			if ( BitConverter.IsLittleEndian )
			{
				// ただしビッグエンディアンに変換
				byte64.Byte0 = value[startIndex+7];
				byte64.Byte1 = value[startIndex+6];
				byte64.Byte2 = value[startIndex+5];
				byte64.Byte3 = value[startIndex+4];
				byte64.Byte4 = value[startIndex+3];
				byte64.Byte5 = value[startIndex+2];
				byte64.Byte6 = value[startIndex+1];
				byte64.Byte7 = value[startIndex+0];
			}
			else
			{
				// ただEndianに依らず整数値に変換する
				byte64.Byte0 = value[startIndex+0];
				byte64.Byte1 = value[startIndex+1];
				byte64.Byte2 = value[startIndex+2];
				byte64.Byte3 = value[startIndex+3];
				byte64.Byte4 = value[startIndex+4];
				byte64.Byte5 = value[startIndex+5];
				byte64.Byte6 = value[startIndex+6];
				byte64.Byte7 = value[startIndex+7];
			}
			return byte64.Double;
		}

		// 倍精度浮動小数変換
		public static double	ToDouble(double value)
		{
			return ToDouble( BitConverter.GetBytes(value), 0 );
		}

		//-----------

	}
}
