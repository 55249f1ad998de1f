/*
 * Reads assembly versions inside a separate AppDomain created with the current domain's
 * application base and evidence. The constructor creates that domain and an AppDomainRunner inside
 * it, reached through a proxy; if that fails, it logs the error and uses a local runner instead,
 * which loads assemblies into the calling domain. GetVersion forwards each request to the runner.
 * Dispose, or the finalizer if Dispose is never called, starts unloading the domain once, so
 * callers should make all their GetVersion calls before disposing.
 */
using System;
using System.Reflection;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.System
{
    public sealed class AppDomainAssembly : IDisposable
    {
        private readonly AppDomain _assemblyAppDomain;
        private bool _disposed;

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization; it still
        /// unloads the domain.
        /// </summary>
        ~AppDomainAssembly()
        {
            Dispose(false);
        }

        private readonly AppDomainRunner _appDomainRunner;

        public AppDomainAssembly()
        {
            var setupInformation = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase };
            _assemblyAppDomain = AppDomain.CreateDomain("MyDomainForComponents", AppDomain.CurrentDomain.Evidence, setupInformation);
            try
            {
                // AppDomainRunner derives from MarshalByRefObject, so the unwrapped object is a
                // proxy and its method calls run in the new domain.
                _appDomainRunner = (AppDomainRunner)_assemblyAppDomain.
                    CreateInstanceAndUnwrap(typeof(AppDomainRunner).Assembly.FullName,
                                                  typeof(AppDomainRunner).FullName);
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
                // In this fallback, assemblies that GetVersion loads stay in the current domain
                // and cannot be unloaded.
                _appDomainRunner = new AppDomainRunner();
                WebApiHelper.Logger.Trace("Taking class connect");
            }
        }

        public string GetVersion(string assemblyName)
        {
            if (_appDomainRunner == null)
                return new Version(1, 0, 0, 0).ToString();

            return _appDomainRunner.GetVersion(assemblyName);
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls, or Dispose followed by the finalizer, unload the
            // domain only once.
            if (_disposed)
            {
                return;
            }
            WebApiHelper.Logger.Trace("Unloading AppDomain MyDomainForComponents");
            Action<AppDomain> unloadDomain = AppDomain.Unload;
            // BeginInvoke runs AppDomain.Unload on a thread-pool thread, so Dispose returns
            // without waiting for the unload to finish.
            unloadDomain.BeginInvoke(_assemblyAppDomain, null, null);
            WebApiHelper.Logger.Trace("Unloaded AppDomain MyDomainForComponents");
            _disposed = true;
        }
    }
}
