/*
 * Eight-byte native C++ value type whose whole layout is one 64-bit handle field.
 */
using System.Runtime.InteropServices;

namespace e
{
    [StructLayout(LayoutKind.Sequential, Size=(8)) ]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct LanreLixCerecConnectConfiguration4_6_Wrapper
    {
        private long handle;
    }
}
