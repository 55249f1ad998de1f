// Written from its callers (Application.xaml.cs): the strongly-typed class over SetupLauncherRes.resx with the two strings it reads.
namespace Brarario.Setup.Launcher.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SetupLauncherRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SetupLauncherRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brarario.Setup.Launcher.Resources.SetupLauncherRes", typeof(SetupLauncherRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: the launcher was started from a UNC path.
        /// </summary>
        internal static string STARTED_FROM_UNC_PATH {
            get {
                return ResourceManager.GetString("STARTED_FROM_UNC_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: /noui was given without administrator rights.
        /// </summary>
        internal static string NOUI_STARTED_WITHOUT_ADMIN_RIGHTS {
            get {
                return ResourceManager.GetString("NOUI_STARTED_WITHOUT_ADMIN_RIGHTS", resourceCulture);
            }
        }
    }
}
