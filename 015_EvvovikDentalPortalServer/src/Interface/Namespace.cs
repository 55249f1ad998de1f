namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// XML namespaces of the service contracts. The Task-based twins of these contracts
    /// (WebService.SoapService.*Async) carry only a Name and so WCF's default namespace; the
    /// constants are that namespace, so a sync and an async proxy of one contract agree on the wire.
    /// </summary>
    public static class Namespace
    {
        public static class ServiceContract
        {
            public const string SiISoapService = "http://tempuri.org/";
            public const string SiIStaticData = "http://tempuri.org/";
            public const string SiITranslationProvider = "http://tempuri.org/";
            public const string SiIUserService = "http://tempuri.org/";
            public const string SiIUserAdministration = "http://tempuri.org/";
        }
    }
}
