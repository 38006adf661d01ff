/*
 * Widens a ComboBox drop-down to fit its longest item, and sets its cue banner text through a
 * Win32 message.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AlbeTix.FormEx
{
	public static class BxComboBoxExtender
	{
		private const int CB_SETCUEBANNER = 0x1703;

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(System.IntPtr hWnd, int msg, int wParam,
												[MarshalAs(UnmanagedType.LPWStr)] string lParam);
		/// <summary>
		/// It only ever widens. The widest item text plus 30 pixels is rounded and capped at the
		/// screen's working-area width, then replaces DropDownWidth only if larger than the box;
		/// e.g. 171.6 becomes 201.6, then 202, which a 150-wide box adopts.
		/// </summary>
		public static void AdjustDropDownWidth(this ComboBox cb)
		{
			int MaxWidth = cb.Width;
			Graphics myGraphics = cb.CreateGraphics();
			float ItemWidth = 0;
			int myWidth;

			foreach (var item in cb.Items)
			{
				ItemWidth = System.Math.Max(ItemWidth, myGraphics.MeasureString(item.ToString(), cb.Font).Width);
			}

			ItemWidth += 30;	// + scroll bar width.

			myWidth = (int)decimal.Round((decimal)ItemWidth, 0);

			if (myWidth > Screen.GetWorkingArea(cb).Width)
			{
				myWidth = Screen.GetWorkingArea(cb).Width;
			}

			if (myWidth > MaxWidth)
			{
				cb.DropDownWidth = myWidth;
			}

			myGraphics.Dispose();
		}

		public static void SetCueBannerText(this ComboBox cb, string text)
		{
			SendMessage(cb.Handle, CB_SETCUEBANNER, 0, text);
		}
	}
}
