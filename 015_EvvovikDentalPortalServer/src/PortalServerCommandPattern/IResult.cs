using System;

namespace Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces
{
    /// <summary>
    /// What every service result carries: the session it answers and whether the operation
    /// succeeded (OperationSuccessful is not sent over WCF; see the ws*Result classes).
    /// </summary>
    public interface IResult
    {
        Guid SessionId { get; set; }

        bool OperationSuccessful { get; set; }
    }
}

namespace Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Implementation
{
    // Named by the usings of the result classes; they use nothing from it.
}
