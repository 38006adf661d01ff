/*
 * Adds one ListView row whose first column is text, followed by one subitem per extra string, in
 * order.
 */
using System.Windows.Forms;

namespace AlbeTix.FormEx
{
	public static class ListViewItemCollectionExtender
	{
		internal static void AddWithTextAndSubItems(this ListView.ListViewItemCollection col, string text, params string[] subItems)
		{
			ListViewItem lvi = new ListViewItem(text);
			foreach (string s in subItems)
			{
				lvi.SubItems.Add(s);
			}
			col.Add(lvi);
		}
	}
}
