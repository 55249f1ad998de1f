namespace SiCommonPortalInterface
{
    // Enums of the host interface that no file held. Their members are those of the client's enums
    // (042) that 041's NovaProfile maps them to by name, plus the names the host (022) and the hub
    // (039) use.

    /// <summary>Result of initializing a portal client (022).</summary>
    public enum SiEPortalControlMessage
    {
        OK = 0,
        ErrorUnknown,
        ErrorWrongAssemblyVersion,
        ErrorRevision,
    }

    /// <summary>Whether a case is open in the host (CaseStatus in 042).</summary>
    public enum SiEPortalCaseStatus
    {
        None = 0,
        CaseClosed = 1,
        CaseOpen = 2,
        // spellings of the host (022) and the hub
        eCS_None = None,
        eCaseStatusUnknown = None,
        NotPresent = CaseClosed,
        Present = CaseOpen,
    }

    /// <summary>OrderStatus in 042.</summary>
    public enum SiEPortalOrderStatus
    {
        None,
        OrderIsBeingCreated,
        CreatingOrderEnded,
    }

    /// <summary>ModelStatus in 042.</summary>
    public enum SiEPortal3DModelStatus
    {
        None,
        Preview3DModelConfirm,
        Hide3DModelConfirm,
        Preview3DModelFailed,
        Hide3DModelFailed,
    }

    /// <summary>VisibilityMode in 042; the host (022) names Hideden and Minimized.</summary>
    public enum SiEPortalVisibilityMode
    {
        None,
        Hidden,
        Visible,
        Hideden = Hidden,
        Minimized = Visible,
    }

    /// <summary>RequestToDestroyResponse in 042.</summary>
    public enum SiEPortalRequestToDestroyResponse
    {
        None,
        CanBeDestroyed,
        DownloadingCaseFile,
        UploadingCaseFile,
        DownloadingAdditionalFile,
        UploadingAdditionalFile,
        CreatingOrder,
        Destroyed,
    }

    /// <summary>CommonContextMessage in 042.</summary>
    public enum SiEPortalCommonContextMessage
    {
        None,
        Requested,
        Received,
        ReceiveFailed,
    }

    /// <summary>Kind of the JSON that LanreLixPortalCommonContextData carries.</summary>
    public enum SiEPortalCommonContextDataType
    {
        None = 0,
        DateTime,
        ConnectDirectContext,
        PortalCommonContextDataType_DateTime = DateTime,
        PortalCommonContextDataType_ConnectDirectContext = ConnectDirectContext,
    }

    /// <summary>UserContextMessage in 042.</summary>
    public enum SiEPortalUserContextMessage
    {
        None,
        StartupFailed,
        StartedSuccessfully,
        DataSelectionFailed,
        DataFromServer,
        DataFromFileSystem,
    }

    /// <summary>UserRole in 042.</summary>
    public enum SiEPortalUserRole
    {
        unknown = 0,
        Purchaser = 1,
        Contractor = 2,
        PurchaserAndContractor = 3,
    }

    /// <summary>ConfigScope in 042.</summary>
    public enum SiEPortalConfigScope
    {
        System = 0,
        User = 1,
    }

    /// <summary>Message the host passes with an order it receives (022).</summary>
    public enum SiEPortalReceiveOrderMessage
    {
        None = 0,
        OpenCase,
        Preview3DModel,
        Dismiss3DModel,
    }

    /// <summary>What a step menu event asks the host to do with the item (039).</summary>
    public enum SiEPortalStepMenuItemAction
    {
        eSMIA_Add,
        eSMIA_Update,
        eSMIA_Delete,
        eSMIA_Clear,
        eMI_Add = eSMIA_Add,
        eMI_Update = eSMIA_Update,
        eMI_Clear = eSMIA_Clear,
    }

    /// <summary>Work indicator event (039 WorkIndicator).</summary>
    public enum SiEPortalWorkIndicatorEvent
    {
        start,
        update,
        stop,
    }

    /// <summary>Result of a case file upload that the hub reports to the host (039).</summary>
    public enum SiePortalCaseFileUploadResult
    {
        SUCCESS,
        FAILURE,
    }
}
