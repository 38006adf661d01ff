namespace AlbeTix.Tes
{
	/// <summary>
	/// One entry of an archive: its path inside the archive and its unpacked size.
	/// </summary>
	public class TesBsaFileInfo
	{
		public string FileName { get; set; }
		public long FileSize { get; set; }
	}
}
