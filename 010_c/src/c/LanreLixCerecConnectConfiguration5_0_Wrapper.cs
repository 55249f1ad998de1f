/*
 * Eight-byte native C++ value type whose whole layout is one 64-bit handle field.
 */
using System.Runtime.InteropServices;

namespace c
{
    [StructLayout(LayoutKind.Sequential, Size=(8)) ]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct LanreLixCerecConnectConfiguration5_0_Wrapper
    {
        private long handle;
    }
}
