/*
 * The ba2 content kinds; LoadHeader rejects an archive whose kind is None.
 */
namespace AlbeTix.Tes
{
	public enum TesBa2FileType
	{
		None,
		GNRL,
		DX10,
	}
}
