/*
 * A WPF control that inherits all of OrderData's behavior and differs only in which theme style it
 * looks up.
 */
using System.Windows;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.OrthoOrderData
{
    public class OrthoOrderData : OrderData.OrderData
    {
        static OrthoOrderData()
        {
            // Without this, WPF would apply the style keyed to the base OrderData type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrthoOrderData), new FrameworkPropertyMetadata(typeof(OrthoOrderData)));
        }

        public OrthoOrderData()
        {
            
        }
    }
}
