namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// Holds all portalclientconstants as string.Format-template.
    /// Use as output.ProgramSetting(KEY,string.Format(TEMPLATE, ARGS));
    /// </summary>
    public static class PortalClientConstants
    {
        #region ProgramSettings

        #region Chat

        /// <summary>
        /// The setting keys are public static fields, not constants or readonly. Any code can
        /// reassign them at run time, and every later lookup then uses the new key.
        /// </summary>
        public static string ChatStatusKey = "ChatStatus";

        /// <summary>
        /// Default (boolean)
        /// </summary>
        public static string ShowNotificationsKey = "ChatShowNotifications";
        /// <summary>
        /// Default (boolean)
        /// </summary>
        public static string ShowNumbersKey = "ChatShowNumbers";

        #endregion Chat

        #region General

        /// <summary>
        /// Value: WCF service URL
        /// </summary>
        public static string WebServiceUrlKey = "WebServiceURL";

        #endregion General

        #endregion ProgramSettings

        #region Constants

        #region Url strings

        /// <summary>
        /// {0} = culture
        /// </summary>
        public const string DefaultStringForgotPassword = "https://portal.example/ConnectPortal4/customer/Authentication/ForgotPassword/?culture={0}";

        /// <summary>
        /// {0} = hash, {1} = culture
        /// </summary>
        public const string DefaultStringResetPassword = "https://portal.example/ConnectPortal4/customer/ResetExpiredPassword/{0}/?culture={1}";

        /// <summary>
        /// {0} = culture
        /// </summary>
        public const string DefaultStringLabAccount = "https://portal.example/ConnectPortal4/customer/Customer/CreateLab/?culture={0}";

        /// <summary>
        /// {0} = culture
        /// </summary>
        public const string DefaultStringDentistAccount = "https://portal.example/ConnectPortal4/customer/Customer/CreateDentist/?culture={0}";

        /// <summary>
        /// Like the URL templates above, this is a const, so its value is copied into each assembly
        /// that uses it and a change reaches those assemblies only after they are rebuilt. The
        /// templates expect their arguments in the documented order: the reset-password one takes
        /// the hash as {0} and the culture as {1}.
        /// </summary>
        public const string DefaultPluginName = "Evvovik.PortalClient@*";
        #endregion Url strings

        /// <summary>
        /// Unlike the templates, the base URL is a static field that can be replaced at run time.
        /// It ends in a slash, and the templates above carry their full paths rather than building
        /// on it.
        /// </summary>
        public static string WcfServiceDefaultBaseUrl = "https://portal.example/ConnectPortal4/ws/";

        #region Workflow strings

        /// <summary>
        /// Activity which shows the Cart order list.
        /// </summary>
        public const string WorkflowShowCartList = "Dentist_Cart_List_Show";
        /// <summary>
        /// Activity which shows all visible orders.
        /// </summary>
        public const string WorkflowShowOrderList = "Dentist_Order_List_Show";
        /// <summary>
        /// Activity which shows order details (without any order editing).
        /// </summary>
        public const string WorkflowShowOrderDetails = "Order_Details_Show";

        /// <summary>
        /// Activity which creates a new order.
        /// </summary>
        public const string WorkflowCreateOrder = "Dentist_Order_Create";
        /// <summary>
        /// Activity which edits an unsubmitted order.
        /// </summary>
        public const string WorkflowEditOrder = "Dentist_Cart_Order_Edit";
        /// <summary>
        /// Activity which accepts an order.
        /// </summary>
        public const string WorkflowAcceptOrder = "Lab_Order_Accept";
        /// <summary>
        /// Activity which declines an order.
        /// </summary>
        public const string WorkflowDeclineOrder = "Lab_Order_Reject";
        /// <summary>
        /// Activity which submits an order - without editing it.
        /// </summary>
        public const string WorkflowSubmitOrder = "Dentist_Cart_Order_Submit";

        /// <summary>
        /// Activity which downloads an order (ready to produce or already produced)
        /// </summary>
        public const string WorkflowDownloadOrder = "Lab_Order_Download";
        /// <summary>
        /// Activity which downloads additional files as lab portal user.
        /// </summary>
        public const string WorkflowContractorAdditionalFilesDownload = "Lab_Order_AdditionalFiles_Download";
        /// <summary>
        /// Activity which downloads additional files as dentist portal user.
        /// </summary>
        public const string WorkflowPurchaserAdditionalFilesDownload = "Dentist_Order_AdditionalFiles_Download";

        #endregion Workflow strings

        #endregion Constants
    }
}
