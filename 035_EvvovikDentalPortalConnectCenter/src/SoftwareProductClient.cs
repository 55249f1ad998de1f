namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    /// <summary>
    /// An installed product as the client knows it: name, version, the folder it runs from and the
    /// payload its start notification carried.
    /// </summary>
    public class SoftwareProductClient
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string ApplicationBaseDirectory { get; set; }
        public string JsonPayload { get; set; }

        public override string ToString()
        {
            return string.Format("Name: {0}, Version: {1}, ApplicationBaseDirectory: {2}", Name, Version, ApplicationBaseDirectory);
        }
    }
}
