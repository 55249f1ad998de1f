/*
 * Declares an opaque, sequentially laid-out 8-byte struct whose only content is one private long.
 */
using System.Runtime.InteropServices;

namespace Siemens.Energy.Sicerec.Native
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IReferenceCounted
    {
        /// <summary>
        /// Sole field; its eight bytes match the declared Size.
        /// </summary>
        private long mx;
    };
}
