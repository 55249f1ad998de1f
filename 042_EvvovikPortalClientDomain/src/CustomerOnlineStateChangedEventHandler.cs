namespace Evvovik.PortalClient.Domain
{
    #region -- Usings --

    using System;
    using Evvovik.PortalClient.Domain.Model.Enum;

    #endregion

    /// <summary>
    /// Handles a change of the online state of a customer
    /// </summary>
    /// <param name="customerId">The customer id</param>
    /// <param name="newOnlineState">The new online state</param>
    public delegate void CustomerOnlineStateChangedEventHandler(Guid customerId, OnlineStates newOnlineState);
}
