/*
 * Holds Win32 message numbers, marshalled header, list and tree item structures, and SendMessage
 * imports that serve extension methods on ListView. SetSortIcon walks every header item, reads its
 * format word and writes it back so that at most one column carries a sort-up or sort-down flag.
 * BxAutoFilterdListView.GetColumnSortOrder reads these flags to draw its arrow. SelectAllItems
 * turns on the selected state of all items with one message.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace AlbeTix.FormEx
{
    /// <summary>
    /// <see cref="ListView"/> 拡張メソッドクラス
    /// </summary>
    [Browsable( false )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static partial class ListViewExtensions
    {
        /// <summary>
        /// The list-view and header message numbers below are offsets from these bases. For
        /// example, LVM_GETHEADER is 0x1000 + 31 = 0x101F.
        /// </summary>
        public const int LVM_FIRST = 0x1000;       // ListViewコントロールのメッセージ識別用のベース値。
        public const int LVM_GETHEADER = LVM_FIRST + 31;
        /// <summary>
        /// SelectAllItems sends this with an LVITEM whose state and stateMask pick which state bits
        /// change.
        /// </summary>
        public const int LVM_SETITEMSTATE = LVM_FIRST + 43;                          // グリッド上のLVIテムの状態を設定する。
        public const int HDM_FIRST = 0x1200;
        /// <summary>
        /// Both header messages take the column index as wParam and an HDITEM whose mask names the
        /// fields to read or write.
        /// </summary>
        public const int HDM_GETITEM = HDM_FIRST + 11;                               // ヘッダアイテムの情報を取得する。
        public const int HDM_SETITEM = HDM_FIRST + 12;                               // ヘッダアイテムの情報を変更する。
        public const int LVIF_STATE = 0x0008;
        public const int LVIS_SELECTED = 0x0002;
        public const int TVIS_OVERLAYMASK = 0x0F00;
        public const int TVM_SETITEMW = 0x1100 + 63;
        [DllImport( "comctl32.dll" )]
        public static extern int ImageList_SetOverlayImage( IntPtr himl, int iImage, int iOverlay );
        public const int LVSIL_SMALL = 1;
        public const int LVIS_OVERLAYMASK = 0xF00;
        public const int LVM_SETIMAGELIST = LVM_FIRST + 3;


        /// <summary>
        /// ウィンドウにメッセージを送信する。
        /// </summary>
        [DllImport( "user32.dll", CharSet = CharSet.Auto, SetLastError = true )]
        public static extern IntPtr SendMessage( IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam );

        [DllImport( "user32.dll", CharSet = CharSet.Auto, SetLastError = true )]
        public static extern IntPtr SendMessage( IntPtr hWnd, UInt32 msg, IntPtr wParam, ref HDITEM lParam );

        [DllImport( "user32.dll", CharSet = CharSet.Auto, SetLastError = true )]
        public static extern IntPtr SendMessage( IntPtr hWnd, UInt32 msg, int wParam, ref LVITEM lParam );

        [DllImport( "user32.dll", CharSet = CharSet.Auto, SetLastError = true )]
        public static extern IntPtr SendMessage( IntPtr hWnd, UInt32 msg, IntPtr wParam, ref LVITEM lParam );

        /// <summary>
        /// SendMessage で送信するための構造体
        /// </summary>
        /// <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/bb775247(v=vs.85).aspx" />
        public struct HDITEM
        {
            /// <summary>
            /// The mask tells the header control which fields to fill or apply; here only Format is
            /// used, so the other fields are ignored.
            /// </summary>
            public Mask mask;
            public int cxy;
            [MarshalAs( UnmanagedType.LPTStr )]
            public string pszText;
            public IntPtr hbm;
            public int cchTextMax;
            /// <summary>
            /// The format word holds alignment and sort-arrow bits. SetSortIcon changes only the
            /// two sort bits and keeps the rest.
            /// </summary>
            public Format fmt;
            public IntPtr lParam;
            // _WIN32_IE >= 0x0300 
            public int iImage;
            public int iOrder;
            // _WIN32_IE >= 0x0500
            public uint type;
            public IntPtr pvFilter;
            // _WIN32_WINNT >= _WIN32_WINNT_XP
            public uint state;

            /// <summary>
            /// コントロールがlParamパラメーターの値を解釈する方法を指定する。
            /// </summary>
            /// <see href="https://msdn.microsoft.com/ja-jp/library/cc428545.aspx" />
            [Flags]
            public enum Mask : int
            {
                Format = 0x0004, // HDI_FORMAT fmt パラメーターが有効かどうかを示す
            }

            /// <summary>
            /// ヘッダー項目に関する情報を指定するために使用される値を指定する。要するにボタンの状態である
            /// </summary>
            /// <see href="https://msdn.microsoft.com/ja-jp/library/cc428273.aspx" />
            [Flags]
            public enum Format : int
            {
                /// <summary>
                /// The header control draws its own arrow from these bits, and
                /// BxAutoFilterdListView reads them to draw its arrow.
                /// </summary>
                SortDown = 0x0200, // 項目を使用して、降順で行を並べ替えることを示す。
                SortUp = 0x0400   // 項目を使用して、昇順で行を並べ替えることを示す。
            }
        }

        /// <summary>
        /// ListViewコントロール項目の SendMessage で送信するための構造体
        /// </summary>
        /// <see href="https://msdn.microsoft.com/ja-jp/library/cc429590.aspx" />
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct LVITEM
        {
            // T: 文字列を指定した文字セットに marshal するかどうかを示します。これは TCHAR 文字列の場合のみ使用します。
            // ref: https://msdn.microsoft.com/ja-jp/library/system.runtime.interopservices.dllimportattribute.charset.aspx
            public uint mask;
            public int iItem; // 項目のインデックスを指定します
            public int iSubItem; // サブ項目を定義します。
            public uint state; // 項目の状態
            public uint stateMask;
            // VB.NET -> ByValTStr (https://msdn.microsoft.com/ja-jp/library/system.runtime.interopservices.unmanagedtype.aspx)
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 80 )]
            public string pszText; // 項目内に格納されているテキストを指定するか、テキスト情報を受け取るバッファを指定します。
            public int cchTextMax; // pszText メンバーによるバッファサイズ (バイトではなく TCHAR 単位)
            public int iImage; // 項目に関連付けられているイメージの (システムイメージリスト内の) インデックスを表します。
            public uint lParam; // プログラム固有の値を指定します。
            public int iIndent; // サブ項目のアイコンのインデントを指定します。
        }

        /// <summary>
        /// TreeViewコントロール項目の SendMessage で送信するための構造体
        /// </summary>
        /// <see href="https://msdn.microsoft.com/ja-jp/library/cc432118.aspx" />
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto )]
        public struct TVITEM
        {
            public uint mask;
            public IntPtr hItem;
            public uint state;
            public uint stateMask;
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 80 )]
            public string pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public uint lParam;
            public int iIntegral;
        }

        /// <summary>
        /// <see cref="ListView"/> 専用（任意の<see cref="ColumnHeader"/>にソートアイコンを表示する）
        /// </summary>
        /// <param name="listViewControl"></param>
        /// <param name="columnIndex"></param>
        /// <param name="order"></param>
        /// <see href="https://msdn.microsoft.com/ja-jp/library/cc429601.aspx" />
        public static void SetSortIcon( this ListView listViewControl, int columnIndex, SortOrder order )
        {
            // Every column below is addressed through the header control's handle, not the list
            // view's.
            IntPtr columnHeader = ListViewExtensions.SendMessage( listViewControl.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero );

            // Every column is visited, so arrows on other columns are removed. An out-of-range
            // columnIndex, or None, leaves no column with an arrow.
            for ( int columnNumber = 0; columnNumber <= listViewControl.Columns.Count - 1; columnNumber++ )
            {
                var wparam = new IntPtr( columnNumber );
                var item = new ListViewExtensions.HDITEM
                {
                    mask = ListViewExtensions.HDITEM.Mask.Format
                };
                // Reading first keeps the column's other format bits. A zero reply throws a
                // Win32Exception carrying the last Win32 error.
                if ( ListViewExtensions.SendMessage( columnHeader, HDM_GETITEM, wparam, ref item ) == IntPtr.Zero )
                {
                    throw new Win32Exception();
                }
                if ( order != SortOrder.None && columnNumber == columnIndex )
                {
                    switch ( order )
                    {
                        case SortOrder.Ascending:
                            // The opposite flag is cleared before the new one is set, so a column
                            // never holds both.
                            item.fmt &= ~ListViewExtensions.HDITEM.Format.SortDown;
                            item.fmt |= ListViewExtensions.HDITEM.Format.SortUp;
                            break;
                        case SortOrder.Descending:
                            item.fmt &= ~ListViewExtensions.HDITEM.Format.SortUp;
                            item.fmt |= ListViewExtensions.HDITEM.Format.SortDown;
                            break;
                    }
                }
                else
                {
                    // Any column other than the target, or any column when order is None, has both
                    // sort flags cleared.
                    item.fmt &= ~(ListViewExtensions.HDITEM.Format.SortDown | ListViewExtensions.HDITEM.Format.SortUp);
                }
                // Writes back the edited format word; a zero reply throws as above.
                if ( ListViewExtensions.SendMessage(
                        columnHeader,
                        HDM_SETITEM,
                        wparam,
                        ref item ) == IntPtr.Zero )
                {
                    throw new Win32Exception();
                }
            }
        }

        /// <summary>
        /// <see cref="ListView"/> 専用（リストビューの全項目を選択する）
        /// </summary>
        /// <param name="listViewControl"></param>
        internal static void SelectAllItems( this ListView listViewControl )
        {
            var item = default( ListViewExtensions.LVITEM );
            // Only the state field is applied. stateMask limits the change to the selected bit and
            // state sets it, so focus and other bits stay as they are.
            item.mask = LVIF_STATE;
            item.state = LVIS_SELECTED;
            item.stateMask = LVIS_SELECTED;
            // An item index of -1 applies the state to every item in the list at once.
            SendMessage( listViewControl.Handle, LVM_SETITEMSTATE, (IntPtr) ( -1 ), ref item );
        }
    }
}
