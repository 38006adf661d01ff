using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;


namespace AlbeTix.FormEx
{
    /// <summary>
    /// <see cref="RichTextBoxEx"/> 拡張 RichTextBox クラス
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        private const uint WM_SETREDRAW = 0x0B; // 0x0B: Fixed Value
        private int updateCount = 0;

        [DllImport( "user32.dll" )]
        static extern IntPtr SendMessage( IntPtr hWnd, Int32 msg, Int32 wParam, Int32[] lParam );

        [DllImport( "user32.dll" )]
        private static extern int SendMessage( IntPtr hWnd, UInt32 Msg, Int32 wParam, Int32 lParam );

        /// <summary>
        /// Pause drawing.
        /// </summary>
        public void BeginUpdate()
        {
            // Only the outermost BeginUpdate stops redrawing; nested calls only count, so drawing
            // resumes after the matching number of EndUpdate calls.
            if ( ( updateCount++ ) == 0 ) SendMessage( this.Handle, WM_SETREDRAW, 0, 0 );
        }

        /// <summary>
        /// Resume drawing.
        /// </summary>
        public void EndUpdate()
        {
            // An EndUpdate with no matching BeginUpdate throws instead of letting the count go
            // negative.
            if ( updateCount == 0 ) throw new InvalidOperationException();
            // Redraw is turned back on and the control repainted, so what changed meanwhile shows.
            if ( --updateCount == 0 ) { SendMessage( this.Handle, WM_SETREDRAW, 1, 0 ); this.Invalidate(); }
        }

        /// <summary>
        /// Raw single tab setting.
        /// </summary>
        /// <param name="tabstop">Tab stop setting.</param>
        public void SetTabStop( int tabstop )
        {
            // Message 0xCB with a count of 1 sets a single tab stop for the whole control, given
            // in the control's native tab units.
            SendMessage( this.Handle, 0xCB, 1, new int[] { tabstop } );
        }

        /// <summary>
        /// Append text with the given fore color.
        /// </summary>
        /// <param name="foreColor">Text color.</param>
        /// <param name="text">Text to append.</param>
        public void AppendText(Color foreColor, string text)
        {
            // The caret is moved to the end with an empty selection so that the colour applies
            // only to the appended text.
            this.Select(this.Text.Length, 0);
            this.SelectionColor = foreColor;
            this.AppendText(text);
        }

        public void SetTabStops(int[] tabWidths)
        {
            //文字幅を取得
            Graphics g = this.CreateGraphics();
            String measureStr = "WWWWWWW";
            // The average width of a wide character is used as the per-character unit, so tab
            // positions leave room for wide text.
            Single width = g.MeasureString(measureStr, this.Font).Width / measureStr.Length;
            g.Dispose();

            //タブ毎に個別でタブストップ計算
            List<int> tabs = new List<int>();
            int totalTabPosition = 0;

            // Positions accumulate; for example widths {4, 6} at 7 pixels per character give stops
            // at 36 and 86.
            foreach (var c in tabWidths)
            {
                //タブ幅から算出したピクセル幅
                var tabPixelWidth = (int)(c * width) + 8; //フォントが見切れないように+8pixel余裕を見て指定
                totalTabPosition += tabPixelWidth;

                tabs.Add(totalTabPosition);
            }

            this.SelectionTabs = tabs.ToArray();
        }
    }
}
