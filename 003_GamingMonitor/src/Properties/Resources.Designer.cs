namespace GamingMonitor.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GamingMonitor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string InvalidOperation_Disp_Change_BadDualView {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_BadDualView", resourceCulture);
            }
        }

        internal static string InvalidOperation_Disp_Change_BadFlags {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_BadFlags", resourceCulture);
            }
        }

        internal static string InvalidOperation_Disp_Change_BadMode {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_BadMode", resourceCulture);
            }
        }

        internal static string InvalidOperation_Disp_Change_BadParam {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_BadParam", resourceCulture);
            }
        }

        internal static string InvalidOperation_Disp_Change_Failed {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_Failed", resourceCulture);
            }
        }

        internal static string InvalidOperation_Disp_Change_NotUpdated {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_NotUpdated", resourceCulture);
            }
        }

        internal static string InvalidOperation_Disp_Change_Restart {
            get {
                return ResourceManager.GetString("InvalidOperation_Disp_Change_Restart", resourceCulture);
            }
        }

        internal static string InvalidOperation_FatalError {
            get {
                return ResourceManager.GetString("InvalidOperation_FatalError", resourceCulture);
            }
        }
    }
}
