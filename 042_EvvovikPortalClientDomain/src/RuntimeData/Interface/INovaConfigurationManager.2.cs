/*
 * Declares typed getters and setters for portal configuration values, each addressed by a
 * ConfigScope and a string key. Each getter also takes a defaultValue of its own type.
 */
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface INovaConfigurationManager
  {
    bool CallGetPortalConfigBool(ConfigScope scope, string key, bool defaultValue);
    int CallGetPortalConfigInt(ConfigScope scope, string key, int defaultValue);
    string CallGetPortalConfigString(ConfigScope scope, string key, string defaultValue);
    void CallSetPortalConfigBool(ConfigScope scope, string key, bool valueToSet);
    void CallSetPortalConfigInt(ConfigScope scope, string key, int valueToSet);
    void CallSetPortalConfigString(ConfigScope scope, string key, string valueToSet);
  }
}
