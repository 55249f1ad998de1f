/*
 * Outcome codes for workstation logout, from unknownError (-1) to WorkstationLogoutFailed (2).
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum WorkstationLogoutResultCode
    {
        unknownError = -1,
        unknown = 0,
        WorkstationLogoutSuccessful = 1,
        WorkstationLogoutFailed = 2,
    }
}
