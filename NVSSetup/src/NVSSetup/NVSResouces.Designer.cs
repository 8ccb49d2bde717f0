namespace NVSSetup
{
    /// <summary>
    /// Generated from the .resx file; changes made here are lost when it is regenerated.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NVSResouces
    {

        /// <summary>
        /// Created on first access to ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null makes each lookup use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NVSResouces()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource name exactly, including the
                    // spelling NVSResouces.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NVSSetup.NVSResouces", typeof(NVSResouces).Assembly);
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
                // Setting this changes every lookup in this class for all callers.
                resourceCulture = value;
            }
        }

        internal static string AddOnTitle
        {
            get
            {
                // GetString returns null when the key is absent for the culture and all its
                // fallbacks.
                return ResourceManager.GetString("AddOnTitle", resourceCulture);
            }
        }

        internal static System.Drawing.Icon AnotherIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("AnotherIcon", resourceCulture);
                // A missing entry gives null, and an entry of another type throws
                // InvalidCastException here.
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon ButtonIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ButtonIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap SolteNorLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("SolteNorLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Genie
        {
            get
            {
                object obj = ResourceManager.GetObject("Genie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon InstAutofocusIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("InstAutofocusIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon LightEq
        {
            get
            {
                object obj = ResourceManager.GetObject("LightEq", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon ParallelismIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ParallelismIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon ProcessingFormIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ProcessingFormIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
