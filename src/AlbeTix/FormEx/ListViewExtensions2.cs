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
    public static class ListViewExtensions2
    {
        public const int LVM_FIRST = 0x1000;
        public const int LVM_SETGROUPINFO = LVM_FIRST + 147;
        [Flags]
        public enum GroupState
        {
            //
            // Summary:
            //     The group is expanded, showing all of its items.
            EXPANDED = 0,
            //
            // Summary:
            //     The group is collapsed, showing only its header.
            COLLAPSED = 1,
            //
            // Summary:
            //     The group can be collapsed by the user.
            COLLAPSIBLE = 8
        }

        public struct LVGROUP
        {
            public int cbSize;
            public int mask;

            [MarshalAs( UnmanagedType.LPTStr )]
            public string pszHeader;
            public int cchHeader;

            [MarshalAs( UnmanagedType.LPTStr )]
            public string pszFooter;
            public int cchFooter;

            public int iGroupId;
            public int stateMask;
            public int state;
            public int uAlign;
        }

        [DllImport( "user32.dll", EntryPoint = "SendMessage" )]
        private static extern int SendMessage( IntPtr window, int message, int wParam, IntPtr lParam );

        [DllImport( "user32.dll", EntryPoint = "SendMessage" )]
        private static extern int SendMessage( IntPtr window, int message, int wParam, ref LVGROUP lParam );

        public static void SetGroupCollapse( this ListView listViewControl, GroupState state )
        {
            // The loop runs to Groups.Count inclusive, so group ids 0 to Count are sent, one more
            // than the number of groups.
            for ( int groupNumber = 0; groupNumber <= listViewControl.Groups.Count; groupNumber++ )
            {//Collapsibleを成立させるために、全グループ指定
                LVGROUP lvGroup = new LVGROUP();
                // cbSize must hold the marshalled size of the struct, or the control rejects the
                // message.
                lvGroup.cbSize = System.Runtime.InteropServices.Marshal.SizeOf( lvGroup );
                lvGroup.state = (int) state;
                // Only the state field is applied; header, footer and alignment in the struct are
                // ignored.
                lvGroup.mask = 0x00000004; //LVGF_STATE
                lvGroup.iGroupId = groupNumber;
                // The result is ignored, so a group id that does not exist fails with no error.
                SendMessage( listViewControl.Handle, LVM_SETGROUPINFO, groupNumber, ref lvGroup );
            }
        }
    }
}
