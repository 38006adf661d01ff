using System;
using System.Windows.Forms;

namespace AlbeTix.FormEx
{
	public static class ListViewItemExtender
	{
		public static void ListViewOverlay(this ListViewItem listItem, uint overlayIndex)
		{
			var imgNo = new ListViewExtensions.LVITEM();
			// 0x0f00 covers the overlay bits of the item state, so shifting the index left by 8
			// puts it there; for example index 1 becomes 0x0100.
			imgNo.stateMask = 0x0f00;
			imgNo.state = (overlayIndex << 8);
			ListViewExtensions.SendMessage(listItem.ListView.Handle, 0x102B, listItem.Index, ref imgNo);
		}
	}
}
