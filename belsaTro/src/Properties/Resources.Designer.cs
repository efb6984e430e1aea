namespace Vellalor.belsaTro.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vellalor.belsaTro.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AppHelpFileName
        {
            get
            {
                return ResourceManager.GetString("AppHelpFileName", resourceCulture);
            }
        }

        internal static string AppLogoFileName
        {
            get
            {
                return ResourceManager.GetString("AppLogoFileName", resourceCulture);
            }
        }

        internal static string AppSplashFileName
        {
            get
            {
                return ResourceManager.GetString("AppSplashFileName", resourceCulture);
            }
        }

        internal static string AppWebLinkText
        {
            get
            {
                return ResourceManager.GetString("AppWebLinkText", resourceCulture);
            }
        }

        internal static string AppWebLinkTextShort
        {
            get
            {
                return ResourceManager.GetString("AppWebLinkTextShort", resourceCulture);
            }
        }

        internal static string AppWebLinkUri
        {
            get
            {
                return ResourceManager.GetString("AppWebLinkUri", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap belsaTroLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("belsaTroLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon dT
        {
            get
            {
                object obj = ResourceManager.GetObject("dT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap splash
        {
            get
            {
                object obj = ResourceManager.GetObject("splash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
