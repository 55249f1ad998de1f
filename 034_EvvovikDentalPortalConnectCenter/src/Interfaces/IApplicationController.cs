/*
 * A contract for restoring the main window and switching the UI culture.
 */
namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces
{
    public interface IApplicationController
    {
        void RestoreMainWindow();

        void ChangeLanguage(string cultureName);
    }
}
