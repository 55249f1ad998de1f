/*
 * Observable record of when a product was last searched for updates; the setters notify ReactiveUI
 * subscribers, and ToString gives a readable summary.
 */
using System;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public class UpdateSearchLogEntry : ReactiveObject
    {
        private SoftwareProductClient _softwareProduct;
        private DateTime _lastSearched;

        public SoftwareProductClient SoftwareProduct
        {
            get { return _softwareProduct; }
            // RaiseAndSetIfChanged stores the value and raises change notifications only when it
            // differs from the current one.
            set { this.RaiseAndSetIfChanged(ref _softwareProduct, value); }
        }

        public DateTime LastSearched
        {
            get { return _lastSearched; }
            set { this.RaiseAndSetIfChanged(ref _lastSearched, value); }
        }

        public override string ToString()
        {
            return string.Format("SoftwareProduct: {0}, LastSearched: {1}", SoftwareProduct, LastSearched);
        }
    }
}
