using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.System
{
    public class AppDomainRunner : MarshalByRefObject
    {
        public string GetVersion(string assemblyName)
        {
            var fileName = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, assemblyName);
            if (File.Exists(fileName))
            {
                try
                {
                    // LoadFile loads into this runner's domain, which is the separate domain when
                    // it is reached through AppDomainAssembly's proxy.
                    var assembly = Assembly.LoadFile(fileName);
                    var version = assembly.GetName().Version;
                    var attributes = (DebuggableAttribute[])assembly.GetCustomAttributes(typeof(DebuggableAttribute), false);

                    if (attributes.Length == 1)
                    {
                        if (attributes[0].IsJITTrackingEnabled)
                        {
                            return $"v{version}";
                        }
                        else
                        {
                            return $"v{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
                        }
                    }
                    return $"v{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";

                }
                catch (Exception ex)
                {
                    WebApiHelper.Logger.Fatal(ex);
                }
            }
            return "v1.0";
        }

        /// <summary>
        /// A null lease makes the remoting proxy live for as long as the domain, so calls do not
        /// fail once a default lease expires.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
