using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    /// <summary>
    /// Inherits every UserComplete member, including its password fields.
    /// </summary>
    public class MessagingUser : UserComplete
    {
        public wsOnlineStates OnlineState { get; set; }
        // Mapped by 041's profile into the client's MessagingUser.
        public wsMarket Market { get; set; }
    }
}
