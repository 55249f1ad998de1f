using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;

namespace FenraNo.Helpers
{
    /// <summary>
    /// Win32 calls of the control library (windows of other processes, window geometry, Windows version).
    /// </summary>
    public static class LanreLixWin32Helper
    {
        public enum WinVersion
        {
            Unknown,
            Win7,
            Win8,
            Win81,
            Win10
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Rect ToSystemWindowsRect()
            {
                return new Rect(Left, Top, Math.Max(0, Right - Left), Math.Max(0, Bottom - Top));
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

        /// <summary>The client area of the window in screen coordinates (pixels).</summary>
        public static Rect GetClientRectScreenCoords(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero || !GetClientRect(handle, out var client))
                return Rect.Empty;

            var topLeft = new POINT();
            ClientToScreen(handle, ref topLeft);
            return new Rect(topLeft.X, topLeft.Y, client.Right - client.Left, client.Bottom - client.Top);
        }

        /// <summary>The Windows version, from the registry's current version (which, unlike Environment.OSVersion, is not capped at 6.2).</summary>
        public static WinVersion GetWinVersion()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                if (key?.GetValue("CurrentMajorVersionNumber") is int major && major >= 10)
                    return WinVersion.Win10;

                var version = key?.GetValue("CurrentVersion") as string;
                switch (version)
                {
                    case "6.3": return WinVersion.Win81;
                    case "6.2": return WinVersion.Win8;
                    case "6.1": return WinVersion.Win7;
                    default: return WinVersion.Unknown;
                }
            }
        }
    }
}
