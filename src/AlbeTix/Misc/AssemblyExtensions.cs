/*
 * Reads the link time stamped in the assembly's PE file header and converts it to the given time
 * zone, or to local time by default.
 */
using System;
using System.IO;
using System.Reflection;

namespace AlbeTix.Misc
{
	public static class AssemblyExtensions
	{
		public static DateTime	GetLinkerTime( this Assembly assembly, TimeZoneInfo target = null )
		{
			var filePath	= assembly.Location;
			var buffer		= new byte[2048];

			using( var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read) )
			{
				stream.Read( buffer, 0, buffer.Length );
			}

			// Offset 60 holds the position of the PE header; the COFF time stamp, in seconds since
			// 1970 UTC, sits 8 bytes past it.
			var offset		= BitConverter.ToInt32( buffer, 60 );
			var secondsFrom	= BitConverter.ToInt32( buffer, offset + 8 );
			var unixEpoch	= new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
			var linkerTime	= unixEpoch.AddSeconds( secondsFrom );
			var timeZone	= target ?? TimeZoneInfo.Local;
			return TimeZoneInfo.ConvertTimeFromUtc( linkerTime, timeZone );
		}
	}
}
