/*
 * Plain holder for one text string, tagged with a key and a culture name.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsTranslation
    {
        public string Key { get; set; }
        public string CultureName { get; set; }
        public string Text { get; set; }
    }
}
