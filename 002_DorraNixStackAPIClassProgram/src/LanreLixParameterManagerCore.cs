using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorraNixStackAPI.Class_Program
{
    // Represents the equivalent of the C++ LanreLixParameterManagerCore struct.
    // This corresponds to an unmanaged 320-byte blob with 8-byte alignment.
    // In C#/.NET this type is just an opaque stub so mapped managed fields
    // can refer to the native layout.
    [StructLayout(LayoutKind.Sequential, Size = 320)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct LanreLixParameterManagerCore
    {
        // Alignment member; the declared size covers the full native storage.
        // Not used directly in C#.
        #pragma warning disable 169, 649
        private long _alignment;
        #pragma warning restore 169, 649
    }
}
