/*
 * Gives typed access to this add-in's image resources: the ResourceManager property creates one
 * ResourceManager for the ImageResource table embedded in this assembly on first use, and each
 * image property looks its key up through that manager with the culture held in Culture.
 */
namespace Fenvevo.Device.Applications.DeviceFaxNotifications.Resources {
    /// <summary>
    ///   A strongly-typed resource class for the add-in's images (ImageResource.resx): the toolbar
    ///   picture "fax_notifications", a blank placeholder.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ImageResource {
        
        /// <summary>
        /// Null until ResourceManager is first read; from then on it holds the manager that every
        /// lookup reuses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null unless Culture is set, and a null culture makes ResourceManager lookups use
        /// the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ImageResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Fenvevo.Device.Applications.DeviceFaxNotifications.Resources.ImageResource", typeof(ImageResource).Assembly);
                    resourceMan = temp;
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
        
        internal static global::System.Drawing.Bitmap fax_notifications {
            get {
                // The object stored under the key is cast to Bitmap, so a missing key gives null
                // and a resource of another type throws InvalidCastException.
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("fax_notifications", resourceCulture);
            }
        }
    }
}
