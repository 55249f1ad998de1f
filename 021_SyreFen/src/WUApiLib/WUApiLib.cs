/*
 * Declares IDispatch-based COM interfaces for reading update history: the searcher reports the
 * total entry count and returns a range of entries from a start index, and the returned collection
 * is enumerable and indexed by position.
 */
namespace WUApiLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("8F45ABF1-F9AE-4B95-A933-F0F66E5056EA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IUpdateSearcher
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x6002000b)]
        IUpdateHistoryEntryCollection QueryHistory([In] int startIndex, [In] int Count);
        [DispId(0x6002000e)]
        int GetTotalHistoryCount();
    }

    [ComImport, Guid("A7F04F3C-A290-435B-AADF-A116C3357A5C"), TypeIdentifier]
    public interface IUpdateHistoryEntryCollection : IEnumerable
    {
        IUpdateHistoryEntry this[[In] int index]
        {
            // DispId 0 marks this as the default member, which IDispatch calls for indexed access.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
