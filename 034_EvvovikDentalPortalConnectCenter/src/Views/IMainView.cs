/*
 * Lets a controller ask the main view to restore its window.
 */
namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Views
{
    public interface IMainView
    {
        void RestoreMainWindow();
    }
}
