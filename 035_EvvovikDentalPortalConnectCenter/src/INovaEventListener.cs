/*
 * Defines the data passed when an application starts, namely product name, version, base
 * directory, culture name and JSON payload, and the listener that receives it.
 */
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface INovaApplicationStartedEventArgs
    {
        string ProductName { get; }

        string Version { get; }

        // ReSharper disable once InconsistentNaming
        string ApplicationBaseDirectory { get;set; }
        string CultureInfoName { get;set; }
        string JsonPayload { get; set; }
    }

    public interface INovaEventListener
    {
        void OnNovaApplicationStarted(INovaApplicationStartedEventArgs eventArgs);
    }
}
