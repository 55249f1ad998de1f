namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Member names must match the strings the server sends, so renaming one stops it from being
    /// mapped. Values 0 to 66 each occur once.
    /// </summary>
    public enum Workflows

    {
        /// <summary>
        /// Default value 0. Members up to Account_Lab_Edit_ConnectDirect take implicit values 1 to
        /// 12, so inserting a member here shifts them.
        /// </summary>
        unknown,

        Account_Register,

        Account_Login,

        Account_User_ResetPassword,

        Account_User_Add,

        Account_User_AssignRole,

        Account_User_Edit,

        Account_Company_Edit,

        Account_Company_Edit_BillingAddress,

        Account_Company_Edit_ShippingAddress,

        Account_Dentist_Edit_FavoriteLabs,

        Account_Lab_Edit_OfferingsAndServices,

        Account_Lab_Edit_ConnectDirect,

        /// <summary>
        /// Explicit values from here on don't follow declaration order; 13 and 14 sit further down.
        /// </summary>
        Dentist_Order_Create = 15,

        Dentist_Order_List_Show = 16,
        
        Lab_Order_List_Show = 23,

        Order_List_Filter = 20,

        Order_Details_Show = 21,

        Dentist_Order_AdditionalFiles_Show = 22,

        Lab_Order_AdditionalFiles_Show = 24,

        Lab_Order_AdditionalFiles_Download = 25,

        Dentist_Order_AdditionalFiles_Download = 30,

        Order_Workticket_Show = 17,

        Order_Workticket_Save = 18,

        Order_Workticket_Print = 19,

        Dentist_Cart_List_Show = 31,

        Dentist_Cart_Order_Show = 32,

        Dentist_Cart_Order_Edit = 33,

        Dentist_Cart_Order_Delete = 34,

        Dentist_Cart_Order_Submit = 35,

        Lab_Order_Accept = 26,

        Lab_Order_Reject = 27,

        Lab_Order_Download = 28,

        Lab_Infinident_Order_Create = 29,

        Admin_Updates_Edit = 36,
        /// <summary>
        /// These fill the gap at 13 and 14 after the implicit run.
        /// </summary>
        Account_Customer_Order_List_Show = 13,
        Account_User_SelfAdministration= 14,

        Admin_Dentist_List_Show = 37,

        Admin_Dentist_Add = 38,

        Admin_Lab_List_Show = 39,

        Admin_Lab_Add = 40,

        Admin_Lab_Edit = 41,

        Admin_Dentist_Edit = 42,

        Admin_Lab_Edit_OfferingsAndServices = 43,

        Admin_Dentist_Edit_FavoriteLabs = 44,

        Admin_Order_List_Show = 45,
        
        Admin_User_List_Show = 46,
        
        Admin_Dentist_FavoriteLabs_Show = 47,
        
        Admin_Lab_OfferingsAndServices_Show = 48,
        
        Admin_Workticket_Download = 49,
        
        Admin_User_Edit = 50,
        
        Admin_User_Add = 51,
        
        Admin_Staff_List_Show = 52,
        
        Admin_Staff_Add = 53,
        
        Admin_User_LoggedOn_Show = 54,
        
        Admin_Staff_Edit = 55,
        
        Admin_User_SelfAdministration = 56,
        
        Admin_Role_Edit = 57,
        
        Admin_Role_Add = 58,       
        
        Admin_Role_List_Show = 59,
        
        Translator_deDE = 60,

        Translator_enUS = 61,

        Translator_enGB = 62,

        Translator_frFR = 63,

        Translator_esES =64,
        
        Translator_itIT =65,

        Contact_User = 66
    }
}
