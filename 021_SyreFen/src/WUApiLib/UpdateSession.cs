// The rest of the Windows Update Agent COM types that IsWindowsUpdateInHistory uses (see
// WUApiLib.cs): the UpdateSession class interface and the history entry's Title. Equivalent by
// GUID (TypeIdentifier); the vtable gaps stand for the members not called.
namespace WUApiLib
{
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("816858A4-260D-4260-933A-2585F1ABC76B")]
    public interface IUpdateSession
    {
        void _VtblGap1_5();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60020004)]
        IUpdateSearcher CreateUpdateSearcher();
    }

    [ComImport, TypeIdentifier, Guid("816858A4-260D-4260-933A-2585F1ABC76B"), CoClass(typeof(object))]
    public interface UpdateSession : IUpdateSession
    {
    }

    [ComImport, TypeIdentifier, Guid("BE56A644-AF0E-4E0E-A311-C1D8E695CBFF")]
    public interface IUpdateHistoryEntry
    {
        void _VtblGap1_5();
        [DispId(0x60020006)]
        string Title { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
