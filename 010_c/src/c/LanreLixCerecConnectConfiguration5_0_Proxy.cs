/*
 * Fixed 104-byte opaque native C++ value type; only its first eight bytes are named.
 */
using System.Runtime.InteropServices;

namespace c
{
    [StructLayout(LayoutKind.Sequential, Size=(104)) ]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct LanreLixCerecConnectConfiguration5_0_Proxy
    {
        private long data;
    }
}
