/*
 * Content control with no logic. Its default style key is set to its own type, so the CheckOrder
 * style supplies its template.
 */
using System.Windows;
using System.Windows.Controls;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.CheckOrder
{

    public class CheckOrder : ContentControl
    {
        static CheckOrder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckOrder),
                       new FrameworkPropertyMetadata(typeof(CheckOrder)));
        }
    }
}
