/*
 * Names flat icons, with None as the default value 0. Members carry no explicit values, so each
 * one's number is its position: FLAT_SiRBackArrow16 is 1 and Flat_SiRMinimizePanel16 is 15.
 * Inserting or reordering members shifts every later number, which matters wherever these values
 * are stored or compared numerically.
 */
namespace Evvovik.PortalClient.Domain
{
    public enum SiEFlatIcons
    {
        None,
        FLAT_SiRBackArrow16,
        FLAT_SiRopenChat16,
        FLAT_SiRDeleteChat16,
        FLAT_SiRSkype16,
        FLAT_SiRSend16,
        FLAT_SiRAttach16,
        FLAT_SiRStatusNew16,
        FLAT_SiRStatusAccepted16,
        FLAT_SiRStatusDeclined16,
        FLAT_SiRBothSides16,
        FLAT_SiROneSide16,
        FLAT_SiROtherSide16,
        FLAT_SiRAdd16,
        FLAT_SiRClearArrow16,
        Flat_SiRMinimizePanel16,

        /// <summary>
        /// Numbering continues at 16; the blank line above does not restart it.
        /// </summary>
        FLAT_Attention,
        FLAT_Unlock,
        FLAT_Lock,
        FLAT_AddNewItem,
        FLAT_DeleteItem,
        FLAT_EditItem,
        FLAT_CopyItem,
        FLAT_Default,
        FLAT_Confirm,
        FLAT_Cancel,
        FLAT_Unknown,
        FLAT_CheckOpenOrderSelection,
        FLAT_CheckOpenOrderMagnificationGlasses,
        FLAT_DownloadCase,
        FLAT_OrderModel,
        FLAT_ViewWorkticket,
        FLAT_Folder,
        FLAT_SendToLab,
        FLAT_Close,
        FLAT_Info,
        FLAT_Tooth,

        /// <summary>
        /// Starts at 37; the restoration-type entries end at 48 with
        /// FLAT_RestorationTypePonticMolar, and FLAT_Save, the last member, is 58.
        /// </summary>
        FLAT_RestorationTypeInlay,
        FLAT_RestorationTypeCrownIncisivus,
        FLAT_RestorationTypeCrownMolar,
        FLAT_RestorationTypeVeneerCaninus,
        FLAT_RestorationTypeVeneerPremolar,
        FLAT_RestorationTypeVeneerIncisivus,
        FLAT_RestorationTypeVeneerMolar,
        FLAT_RestorationTypeImplantAbutment,
        FLAT_RestorationTypePonticIncisivus,
        FLAT_RestorationTypePonticCaninus,
        FLAT_RestorationTypePonticPremolar,
        FLAT_RestorationTypePonticMolar,
        FLAT_ShowConversation,
        FLAT_ShowOrder,
        FLAT_Delete,
        FLAT_CaseDetails,
        FLAT_Edit,
        FLAT_DentalLaboratory,
        FLAT_Link,
        FLAT_Document,
        FLAT_View,
        FLAT_Save
    }
}
