/*
 * Managed layout of the Windows shell SHFILEINFO struct; the two strings are marshaled inline as
 * fixed character buffers of 260 and 80.
 */
using System;
using System.Runtime.InteropServices;

namespace Evvovik.PortalClient.Domain.Helper
{
    public struct SHFILEINFO
    {
        public IntPtr hIcon;

        public int iIcon;

        public uint dwAttributes;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
}
