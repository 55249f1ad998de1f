// Written like 045's OrthoOrderDataView: 046's states manager shows this view, which the part lacked.
using System.Windows.Controls;

namespace Evvovik.PortalClient.CysaRen.Views
{
    /// <summary>
    /// The ortho order data view; the states manager sets its DataContext to the order data view model.
    /// </summary>
    public partial class OrthoOrderDataView : ContentControl
    {
        public OrthoOrderDataView()
        {
            InitializeComponent();
        }
    }
}
