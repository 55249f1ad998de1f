namespace Evvovik.PortalClient.NavigationService
{
    /// <summary>
    /// The si native icons enum.
    /// </summary>
    public enum SiEFlatIcons
    {
        /// <summary>
        /// The none.
        /// </summary>
        None = 0,

        /// <summary>
        /// The native back.
        /// </summary>
        FLAT_SiRBackArrow16 = 1,
        /// <summary>
        /// The native create chat.
        /// </summary>
        FLAT_SiRopenChat16 = 2,
        /// <summary>
        /// The native delete chat.
        /// </summary>
        FLAT_SiRDeleteChat16 = 3,
        /// <summary>
        /// The native skype.
        /// </summary>
        FLAT_SiRSkype16 = 4,
        /// <summary>
        /// The native send.
        /// </summary>
        FLAT_SiRSend16 = 5,
        /// <summary>
        /// The native attach.
        /// </summary>
        FLAT_SiRAttach16 = 6,
        /// <summary>
        /// The native status new.
        /// </summary>
        FLAT_SiRStatusNew16 = 7,
        /// <summary>
        /// The native status accepted.
        /// </summary>
        FLAT_SiRStatusAccepted16 = 8,
        /// <summary>
        /// The native status declined.
        /// </summary>
        FLAT_SiRStatusDeclined16 = 9,
        /// <summary>
        /// The native both sides.
        /// </summary>
        FLAT_SiRBothSides16 = 10,
        /// <summary>
        /// The native one side.
        /// </summary>
        FLAT_SiROneSide16 = 11,
        /// <summary>
        /// The native other side.
        /// </summary>
        FLAT_SiROtherSide16 = 12,
        /// <summary>
        /// The native add.
        /// </summary>
        FLAT_SiRAdd16 = 13,

        /// <summary>
        /// The cross that clears the arrow rect.
        /// </summary>
        FLAT_SiRClearArrow16 = 14,

        /// <summary>
        /// The Minimize panel icon.
        /// </summary>
        Flat_SiRMinimizePanel16 = 15,

        /// <summary>
        /// The Attention.
        /// </summary>
        FLAT_Attention = 16,

        /// <summary>
        /// The Unlock.
        /// </summary>
        FLAT_Unlock = 17,

        /// <summary>
        /// The Lock.
        /// </summary>
        FLAT_Lock = 18,

        /// <summary>
        /// The add new item.
        /// </summary>
        FLAT_AddNewItem = 19,

        /// <summary>
        /// The delete item.
        /// </summary>
        FLAT_DeleteItem = 20,

        /// <summary>
        /// The edit item.
        /// </summary>
        FLAT_EditItem = 21,

        /// <summary>
        /// The copy item.
        /// </summary>
        FLAT_CopyItem = 22,

        /// <summary>
        /// The default.
        /// </summary>
        FLAT_Default = 23,

        /// <summary>
        /// The confirm.
        /// </summary>
        FLAT_Confirm = 24,

        /// <summary>
        /// The cancel.
        /// </summary>
        FLAT_Cancel = 25,

        /// <summary>
        /// The unknown.
        /// </summary>
        FLAT_Unknown = 26,

        /// <summary>
        /// The check open order selection.
        /// </summary>
        FLAT_CheckOpenOrderSelection = 27,

        /// <summary>
        /// The check open order magnification glasses.
        /// </summary>
        FLAT_CheckOpenOrderMagnificationGlasses = 28,

        /// <summary>
        /// The download case.
        /// </summary>
        FLAT_DownloadCase = 29,

        /// <summary>
        /// The order model.
        /// </summary>
        FLAT_OrderModel = 30,

        /// <summary>
        /// The view workticket.
        /// </summary>
        FLAT_ViewWorkticket = 31,

        /// <summary>
        /// The folder.
        /// </summary>
        FLAT_Folder = 32,

        /// <summary>
        /// The send to lab.
        /// </summary>
        FLAT_SendToLab = 33,

        // Icons that the list items of the order data screens name (additional files, additional
        // information, contractors); GetGeometry looks each up by its name.
        FILE_TEXT_O = 34,
        EYE = 35,
        FLOPPY_O = 36,
        REMOVE = 37,
        STOP = 38,
        ExpandArrow = 39,
        Archive = 40,
        Error = 41,
    }
}
