namespace SiCommonPortalInterface
{
    /// <summary>
    /// Kind of portal client the host starts. The first numbers are those of the client's
    /// PortalClientType (042), which 041's NovaProfile maps this enum to; they identify the client
    /// at login and stay fixed.
    /// </summary>
    public enum SiEPortalClientType
    {
        Unknown = 0,
        CerecConnectOrder = 1,
        CerecConfig = 2,
        InLab = 3,
        DateTimeService = 4,
        Chat = 5,
        CaseInfo = 6,
        LabProfile = 7,
        InLabOrder = 8,
        // Kinds the host (022), the hub (039) and 041's EnumConverter name that PortalClientType lacks.
        ConnectDirect = 10,
        ConnectCom = 11,
        ConnectLive = 12,
        DateTimeHostClient = 13,
        StepMenuClient = 14,
        UserContext = 15,
        CerecOverview = 16,
        Portal = 17,
        ExecuteCase = 18,
        WaitIndicator = 19,

        // Other spellings of the same kinds used by the states managers and the hub; 1 and 2 are
        // Melrora and Cerecondemand in 045, `CEREC` and `ORTHO` in 014 and 046.
        // 041's EnumConverter makes every portal client of a product without "inlab" in its name a
        // User; 045 and 046 handle it as their `CEREC` kind (046 checks PortalClientType.User, which
        // is 1).
        User = CerecConnectOrder,
        CerecConnect = CerecConnectOrder,
        cerec = CerecConnectOrder,
        CEREC = CerecConnectOrder,
        Melrora = CerecConnectOrder,
        ORTHO = CerecConfig,
        Cerecondemand = CerecConfig,
        ConfigurationClient = CerecConfig,
        InlabClient = InLab,
        inlab = InLab,
        cerecorder = InLabOrder,
        DateTimeClient = DateTimeService,
        eCT_DateTimeService = DateTimeService,
        eVT_DateTimeService = DateTimeService,
        chat = Chat,
        eCT_Chat = Chat,
        conext = CaseInfo,
        labtrix = LabProfile,
        USERCONTEXT = UserContext,
        cerecoverview = CerecOverview,
        Dentist = User,
        SiEPortalClientTypeClient = User,
        eCT_Portal = Portal,
        eVT_ExecuteCase = ExecuteCase,
        eVT_WaitIndicator = WaitIndicator,
    }
}
