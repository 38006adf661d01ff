using System;
using System.Windows.Forms;

namespace AlbeTix.FormEx
{
	public static class ListViewItemExtender
	{
		public static void ListViewOverlay(this ListViewItem listItem, uint overlayIndex)
		{
			var lvItem = new ListViewExtensions.LVITEM();
			// The overlay mask covers the overlay bits of the item state, so shifting the index
			// left by 8 puts it there; for example index 1 becomes 0x0100.
			lvItem.stateMask = ListViewExtensions.LVIS_OVERLAYMASK;
			lvItem.state = (overlayIndex << 8);
			ListViewExtensions.SendMessage(listItem.ListView.Handle, ListViewExtensions.LVM_SETITEMSTATE, listItem.Index, ref lvItem);
		}
	}
}
