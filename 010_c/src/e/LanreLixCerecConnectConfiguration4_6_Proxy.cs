/*
 * Fixed 104-byte opaque native C++ value type; only its first eight bytes are named.
 */
using System.Runtime.InteropServices;

namespace e
{
    [StructLayout(LayoutKind.Sequential, Size=(104)) ]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct LanreLixCerecConnectConfiguration4_6_Proxy
    {
        private long data;
    }
}
