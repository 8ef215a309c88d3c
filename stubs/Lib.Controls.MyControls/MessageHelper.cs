// Stand-in for the outside Lib.Controls.MyControls assembly (no registry serves it): window
// messages between programs, through user32 as CMDSender.sendMsgWithData uses them.
using System;
using System.Runtime.InteropServices;

namespace CS
{
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public int preWph;
        public int preWpl;
        public int dLength;
        public IntPtr hData;
    }

    public static class MessageHelper
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
    }
}
