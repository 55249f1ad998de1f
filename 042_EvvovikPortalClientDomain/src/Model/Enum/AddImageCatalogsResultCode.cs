using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    ///<summary>
    ///Wie AddImageCatalogsResultCode von der PKI an den PortalClient zurückgegeben wird
    ///</summary>
    public enum AddImageCatalogsResultCode
    {
        unknownError = -1,
        unknown = 0,
        AddImageCatalogsSuccessful = 1,
        AddImageCatalogsFailed = 2,
        InvalidSession = 3
    }
}
