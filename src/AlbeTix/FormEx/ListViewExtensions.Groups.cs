using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AlbeTix.FormEx
{
    public static partial class ListViewExtensions
    {
        public const int LVM_SETGROUPINFO = LVM_FIRST + 147;
        public const int LVM_GETGROUPCOUNT = LVM_FIRST + 152;
        public const int LVM_GETGROUPINFOBYINDEX = LVM_FIRST + 153;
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
            // Group ids come from a process-wide counter, so each group's id is asked of the
            // control by its index, the default group included.
            int groupCount = SendMessage( listViewControl.Handle, LVM_GETGROUPCOUNT, 0, IntPtr.Zero );
            for ( int groupIndex = 0; groupIndex < groupCount; groupIndex++ )
            {//Collapsibleを成立させるために、全グループ指定
                LVGROUP lvGroup = new LVGROUP();
                // cbSize must hold the marshalled size of the struct, or the control rejects the
                // message.
                lvGroup.cbSize = System.Runtime.InteropServices.Marshal.SizeOf( lvGroup );
                lvGroup.mask = 0x00000010; //LVGF_GROUPID
                SendMessage( listViewControl.Handle, LVM_GETGROUPINFOBYINDEX, groupIndex, ref lvGroup );
                lvGroup.state = (int) state;
                // Only the state field is applied; header, footer and alignment in the struct are
                // ignored.
                lvGroup.mask = 0x00000004; //LVGF_STATE
                // The result is ignored, so a group id that does not exist fails with no error.
                SendMessage( listViewControl.Handle, LVM_SETGROUPINFO, lvGroup.iGroupId, ref lvGroup );
            }
        }
    }
}
