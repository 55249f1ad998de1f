using System.ComponentModel;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Parameter of a sort command from a sortable column header: the direction the column is sorted in
    /// (null: not sorted yet), which the command writes back so the header shows it.
    /// </summary>
    public interface SiISortedCommandParameter
    {
        ListSortDirection? SortDirection { get; set; }
        string SortMemberPath { get; }
    }
}
