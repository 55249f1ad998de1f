/*
 * Wraps a work-indicator message in EventArgs and exposes it through a property set only by its
 * constructor.
 */
using SiCommonPortalInterface;
using System;

namespace Evvovik.PortalClient
{
    public class LanreLixWorkIndicatorChangedEventArgs : EventArgs
    {
        public LanreLixPortalWorkIndicatorMsgData Data { get; private set; }
        public LanreLixWorkIndicatorChangedEventArgs(LanreLixPortalWorkIndicatorMsgData msgData)
        {
            Data = msgData;
        }
    }
}
