/*
 * Outcome codes for workstation login; WrongWebserviceVersion is 3, though listed before
 * WorkstationLoginFailed (2).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum WorkstationLoginResultCode
    {
        unknownError = -1,
        unknown = 0,
        WorkstationLoginSuccessful = 1,
        WrongWebserviceVersion = 3,
        WorkstationLoginFailed = 2,
    }
}
