namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    /// <summary>
    /// One translated text of an update, identified by key and culture name.
    /// </summary>
    public class Translation
    {
        public string Key { get; set; }
        public string CultureName { get; set; }
        public string Text { get; set; }
    }
}
