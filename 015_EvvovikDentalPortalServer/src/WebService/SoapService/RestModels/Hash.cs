namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    /// <summary>
    /// CreatingUser uses the User model, not UserComplete.
    /// </summary>
    public class Hash
    {
        public string HashValue { get; set; }
        public User CreatingUser { get; set; }
        public string ActivationUrl { get; set; }
        public string LanguageCode { get; set; }
        // Mapped by 041's SoapServiceInterfaceProfile into the client's Hash.
        public System.Guid Uid { get; set; }
    }
}
