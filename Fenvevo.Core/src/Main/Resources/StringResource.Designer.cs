namespace Fenvevo.Core.Main.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal class StringResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StringResource()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Fenvevo.Core.Main.Resources.StringResource", typeof(StringResource).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string all_rights_reserved
        {
            get { return ResourceManager.GetString("all_rights_reserved", resourceCulture); }
        }

        internal static string copyright
        {
            get { return ResourceManager.GetString("copyright", resourceCulture); }
        }

        internal static string ERR_DOTNETREQUIRED
        {
            get { return ResourceManager.GetString("ERR_DOTNETREQUIRED", resourceCulture); }
        }

        internal static string error_access_denied
        {
            get { return ResourceManager.GetString("error_access_denied", resourceCulture); }
        }

        internal static string error_fenvevo_start_denied_local_password_disabled
        {
            get { return ResourceManager.GetString("error_fenvevo_start_denied_local_password_disabled", resourceCulture); }
        }

        internal static string error_fenvevo_start_denied_wrong_password
        {
            get { return ResourceManager.GetString("error_fenvevo_start_denied_wrong_password", resourceCulture); }
        }

        internal static global::System.Drawing.Icon kmicon
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("kmicon", resourceCulture); }
        }

        internal static string msg_fax_already_running
        {
            get { return ResourceManager.GetString("msg_fax_already_running", resourceCulture); }
        }

        internal static global::System.Drawing.Icon oem
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("oem", resourceCulture); }
        }

        internal static string one_instance
        {
            get { return ResourceManager.GetString("one_instance", resourceCulture); }
        }

        internal static string remote_fax
        {
            get { return ResourceManager.GetString("remote_fax", resourceCulture); }
        }

        internal static string status_init_db
        {
            get { return ResourceManager.GetString("status_init_db", resourceCulture); }
        }

        internal static string status_loading_extensions
        {
            get { return ResourceManager.GetString("status_loading_extensions", resourceCulture); }
        }

        internal static string status_starting_workbench
        {
            get { return ResourceManager.GetString("status_starting_workbench", resourceCulture); }
        }

        internal static string status_verify_user_permission
        {
            get { return ResourceManager.GetString("status_verify_user_permission", resourceCulture); }
        }

        internal static string version
        {
            get { return ResourceManager.GetString("version", resourceCulture); }
        }

        internal static global::System.Drawing.Icon warning
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("warning", resourceCulture); }
        }
    }
}
