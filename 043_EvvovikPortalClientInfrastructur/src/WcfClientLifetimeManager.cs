/*
 * A Unity lifetime manager that holds one WCF communication object and hands it out only while
 * that object's state is Opened. In any other state the container sees no value and builds a fresh
 * instance, which then replaces the stored one.
 */
using Unity;
using Unity.Lifetime;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Evvovik.PortalClient.InfrastructureService
{
    class WcfClientLifetimeManager : SynchronizedLifetimeManager, ITypeLifetimeManager, IFactoryLifetimeManager, IDisposable
    {
        ICommunicationObject client;

        protected override object SynchronizedGetValue(ILifetimeContainer container = null)
        {

            // A closed or faulted client yields NoValue, so the container creates and stores a new
            // client.
            if (client != null && client.State == CommunicationState.Opened)
            {
                return client;
            }
            return NoValue;
        }

        protected override void SynchronizedSetValue(object newValue, ILifetimeContainer container = null)
        {

            // A value that is not an ICommunicationObject ends up stored as null.
            client = newValue as ICommunicationObject;
        }

        protected void dispose(bool disposing)
        {
            if (disposing)
            {
                if (client != null)
                {

                    // Only drops the reference; the client is neither closed nor aborted here.
                    client = null;
                }
            }
        }

        public override void RemoveValue(ILifetimeContainer container = null)
        {
            Dispose();
        }

        protected override LifetimeManager OnCreateLifetimeManager()
        {
            // Each registration gets its own manager and therefore its own cached client.
            return new WcfClientLifetimeManager();
        }

        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
