namespace Controle.Properties {
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources {

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources() {
		}

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Controle.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static byte[] AxInterop_XtremeCommandBars_dll {
			get {
				object obj = ResourceManager.GetObject("AxInterop_XtremeCommandBars_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static byte[] AxInterop_XtremeSuiteControls_dll {
			get {
				object obj = ResourceManager.GetObject("AxInterop_XtremeSuiteControls_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static System.Drawing.Icon Controle {
			get {
				object obj = ResourceManager.GetObject("Controle", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}

		internal static byte[] Interop_DAO_dll {
			get {
				object obj = ResourceManager.GetObject("Interop_DAO_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static byte[] Interop_NBioBSPCOMLib_dll {
			get {
				object obj = ResourceManager.GetObject("Interop_NBioBSPCOMLib_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static byte[] Interop_XtremeCommandBars_dll {
			get {
				object obj = ResourceManager.GetObject("Interop_XtremeCommandBars_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static byte[] Interop_XtremeSuiteControls_dll {
			get {
				object obj = ResourceManager.GetObject("Interop_XtremeSuiteControls_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static byte[] NBioBSPCOM_dll {
			get {
				object obj = ResourceManager.GetObject("NBioBSPCOM_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static System.Drawing.Bitmap Splash {
			get {
				object obj = ResourceManager.GetObject("Splash", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}

		internal static byte[] stdole_dll {
			get {
				object obj = ResourceManager.GetObject("stdole_dll", resourceCulture);
				return ((byte[])(obj));
			}
		}
	}
}
