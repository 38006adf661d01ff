/*
 * A ListView whose header drops the visual-style theme and starts out non-clickable.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AlbeTix.FormEx
{
    /// <summary>
    /// <see cref="FlatListView"/> ヘッダのテーマを取り除いた ListView
    /// </summary>
    internal class FlatListView : ListView
    {
        [DllImport( "user32.dll", CharSet = CharSet.Auto )]
        static extern IntPtr SendMessage( IntPtr hWnd, int msg, IntPtr wp, IntPtr lp );

        const int LVM_GETHEADER = 0x1000 + 31; //ヘッダの参照を取得
        [DllImport( "uxtheme.dll" )]
        private static extern int SetWindowTheme( IntPtr hWnd, string appname, string idlist );

        public FlatListView()
        {
            //デフォルトでは、クリックされない設定にしておく
            this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        }

        protected override void OnHandleCreated( EventArgs e )
        {
            // The theme is removed only if View is already Details when the handle is created.
            if ( this.View == System.Windows.Forms.View.Details )
            {
                //ヘッダコントロールを取得して、テーマを取り除く
                IntPtr hd = SendMessage( this.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero );
                // Empty application and class lists match no theme class, so the header falls back
                // to classic drawing.
                SetWindowTheme( hd, "", "" );
            }

            base.OnHandleCreated( e );
        }
    }
}
