/*
 * Outcome codes for workstation and user login, including the lab lock and workstation update
 * cases, with values from -1 to 12.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum UserLoginResultCode
    {
        unknownError = -1,
        unknown = 0,
        UserAuthenticationSuccessful = 1,
        UsernameOrPasswordIncorrect = 2,
        NoPermissionToLogin = 3,
        WorkstationInitialized = 4,
        WorkstationInitializationFailed = 5,
        LabLockActivatedSuccessfully = 6,
        LabLockActivationFailed = 7,
        LabLockAlreadyRemoved = 8,
        InvalidSession = 9,
        UserShouldResetPassword = 10,
        WorkstationUpdated = 11,
        WorkstationUpdateFailed = 12,

        // Names the partner plugins' credential checks (045) give the codes that 046 sets by number.
        Aborted = unknownError,
        OK = unknown,
        SynchronisationError = NoPermissionToLogin,
        SessionIdInvalid = InvalidSession,
    }
}
