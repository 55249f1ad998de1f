/*
 * Base for requests carrying a session Guid; subclasses must override ToString.
 */
using System;
using Newtonsoft.Json;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public abstract class AbstractWsRequest
    {
        public Guid SessionUid { get; set; }

        public abstract override string ToString();
    }
}
