namespace FenraNo.Base
{
    /// <summary>An item that can be selected.</summary>
    public interface SiISelectable
    {
        bool IsSelected { get; }
    }

    /// <summary>An item with sub items, any of which can be selected.</summary>
    public interface SiISelectableSubItems
    {
        bool IsAnySubItemSelected { get; }
    }
}
