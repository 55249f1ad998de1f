/*
 * Holds the Win32 WM_TOUCH message identifier used to recognize touch input messages.
 */
using System;

namespace FenraNo.Touch
{
    public static class Const
    {
        public const Int32 WM_TOUCH = 0x240;     //576
    }
}
