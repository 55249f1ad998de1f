/*
 * The kinds of icon a tray notification can show, including None.
 */
namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon
{
    public enum TrayIconType
    {
        None,
        Info,
        Warning,
        Error
    }
}
