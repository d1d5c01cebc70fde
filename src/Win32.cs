/*
 * Wraps the user32 calls the launcher uses to find, show, raise, measure and move a game process's
 * windows. GetAnyWindowHandleOfProcess walks the top-level windows through EnumWindows, compares
 * each window's owning process id with the one asked for and stops at the first match. The other
 * members are plain P/Invoke declarations with no logic of their own.
 */
using System.Runtime.InteropServices;

namespace JXAutoUpdate
{
    /// <summary>
    /// user32 calls on the game's windows.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// ShowWindow command values, passed as its nCmdShow argument.
        /// </summary>
        public const int SW_MINIMIZE = 6;
        public const int SW_RESTORE = 9;

        /// <summary>
        /// Sequential layout matches the native RECT that GetWindowRect fills, four ints in this
        /// order; a window's width is Right - Left.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Returning true asks EnumWindows for the next window, and returning false stops it.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern bool BringWindowToTop(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);
        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// The first top-level window of the process, visible or hidden; IntPtr.Zero when it has none.
        /// </summary>
        public static IntPtr GetAnyWindowHandleOfProcess(int pid)
        {
            // Stays IntPtr.Zero when no window belongs to pid, and the caller gets that back.
            IntPtr found = IntPtr.Zero;
            // The callback runs synchronously inside EnumWindows, so found is already set when the
            // call returns.
            EnumWindows((hWnd, _) =>
            {
                GetWindowThreadProcessId(hWnd, out uint windowPid);
                if (windowPid != pid) return true;
                found = hWnd;
                // Stopping here makes the first enumerated match the result, even when the process
                // has several windows.
                return false;
            }, IntPtr.Zero);
            return found;
        }
    }
}
