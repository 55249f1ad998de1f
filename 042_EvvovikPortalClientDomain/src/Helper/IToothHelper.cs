/*
 * Contract for reading tooth numbers and design modes from restorations and their elements, and
 * for turning design-mode, material-class and restoration-type identifiers into strings.
 */
using Evvovik.PortalClient.Domain.Model;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

namespace Evvovik.PortalClient.Domain.Helper
{
    public interface IToothHelper
    {
        string GetToothNumbers(Restoration restoration);

        int GetToothNumber(RestorationElement restorationElement);

        int GetToothNumber(int toothNumber);

        string GetDesignMode(Restoration restoration);

        string TranslateDesignMode(string identifier);

        string TranslationMaterialClass(string identifier);

        string TranslateRestorationType(string identifier);
    }
}
