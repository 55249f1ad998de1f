/*
 * Translation list kinds, with explicit values: restorationTypes 0, materialClasses 1, designModes
 * 2.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum TranslationListType
    {
        restorationTypes = 0,
        materialClasses = 1,
        designModes = 2,
    }
}
