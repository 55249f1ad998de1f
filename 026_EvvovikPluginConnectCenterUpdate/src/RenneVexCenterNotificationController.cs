/*
 * Sends a one-way WCF message over a local named pipe to tell a separate process that the
 * application has started. The message carries the product name, version and base directory.
 * Callers use only the internal interface's send method, while the private service contract fixes
 * the operation name used on the wire. The work runs on a thread-pool task, so the caller returns
 * at once and never sees connection errors.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Evvovik.Plugin.ConnectCenterUpdate
{
    internal interface SiIConnectCenterNotificationController
    {
        void SendStartNotificationForAutoUpdate(string productName, string productVersion);
    }

    internal class RenneVexCenterNotificationController : SiIConnectCenterNotificationController
    {
        #region ipc interface

        /// <summary>
        /// The IPC interface for communication with the update server.
        /// </summary>
        [ServiceContract(Name = "IConnectCenterNotificationController")]
        private interface IConnectCenterNotificationController
        {
            /// <summary>
            /// IsOneWay lets the call return without waiting for a reply, and the contract and
            /// operation Names are what the listening service matches against.
            /// </summary>
            [OperationContract(IsOneWay = true, Name = "NovaApplicationStarted")]
            void NovaApplicationStarted(string productName, string version, string applicationBaseDirectory,
                                        string cultureInfoName);
        }

        #endregion

        /// <summary>
        /// Sends the start notification for auto update.
        /// </summary>
        public void SendStartNotificationForAutoUpdate(string productName, string productVersion)
        {
            Task.Run(new Action(() =>
                {
                    var novaBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    var address = new Uri("net.pipe://localhost/EvvovikConnectCenterAutoUpdateEventManager");
                    var connectionFactory = new ChannelFactory<IConnectCenterNotificationController>(new NetNamedPipeBinding(), new EndpointAddress(address));
                    var connection = connectionFactory.CreateChannel();
                    // Any failure, such as no listener on the pipe, is swallowed so that the
                    // background task never faults.
                    try
                    {
                        connection.NovaApplicationStarted(productName, productVersion, novaBaseDirectory, "");
                    }
                    catch (Exception) { }
                }
            ));
        }
    }
}
