/*
 * WCF contract receiving one-way application-start notifications, so callers get no reply; the
 * overloads need distinct Name values because WCF requires unique operation names.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Evvovik.ConnectCenter.AutoUpdate.InterfacesNova
{
  [ServiceContract]
  public interface IConnectCenterNotificationController
  {
    [OperationContract(IsOneWay = true, Name = "NovaApplicationStarted")]
    void NovaApplicationStarted(string productName, string version, string applicationBaseDirectory,
      string cultureInfoName);

    [OperationContract(IsOneWay = true, Name = "NovaApplicationStartedV2")]
    void NovaApplicationStarted(string productName, 
      string version, 
      string applicationBaseDirectory,
      string cultureInfoName, 
      string jsonPayload);

    /// <summary>
    /// Lacking OperationContract, Start and Stop are not exposed as service operations.
    /// </summary>
    void Start();
    void Stop();
  }
}
