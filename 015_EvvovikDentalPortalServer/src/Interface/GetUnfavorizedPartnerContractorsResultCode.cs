/*
 * Outcome codes for listing a partner's contractors that are not yet favorites; besides success
 * and failure, 5 reports none found in the market and 6 that one is already among the favorites.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum GetUnfavorizedPartnerContractorsResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetAllContractorsOfPartnerNotAlreadyFavoritesSuccessful = 1,

        [EnumMember]
        GetAllContractorsOfPartnerNotAlreadyFavoritesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        [EnumMember]
        NoContractorsOfPartnerFoundInMarket = 5,

        [EnumMember]
        ContractorOfPartnerFoundInFavorites = 6,
    }
}
