namespace BRARENEX.Common.Constants
{
    using BRARENEX.Common.Helpers;

    /// <summary>
    /// The kind of web server the panel drives (appSettings "WebServerType").
    /// </summary>
    public enum ServerType
    {
        IIS = 0,
        Nginx = 1
    }

    /// <summary>
    /// The kinds of marketplace applications and scripts.
    /// </summary>
    public static class GenericConstants
    {
        /// <summary>
        /// The kind of an installed application.
        /// </summary>
        public enum WebsiteTypes
        {
            WordPress = 1,
            EmbeddedSite = 2,
            NodejsVm = 3
        }

        /// <summary>
        /// What the provisioning agent does with an application.
        /// </summary>
        public enum ScriptType
        {
            Deploy = 0,
            Update = 1
        }

        /// <summary>
        /// The names of the backup scripts an application may be installed with, and of their website.
        /// </summary>
        public static class ScriptFiles
        {
            public const string HCBACKUP = "HCBACKUP";
            public const string STREAMENCRYPT = "STREAMENCRYPT";
            public const string INCSTREAMENCRYPT = "INCSTREAMENCRYPT";
            public const string HCBACKUPWEBSITENAME = "hcbackup";
        }
    }

    /// <summary>
    /// The registry key and value names of the panel's settings.
    /// </summary>
    public static class RegistryKeys
    {
        public const string GeneralSettings = "GeneralSettings";
        public const string MpSettingAPI = "MpSettingAPI";
        public const string AppPath = "AppPath";
        public const string ApiVersion = "ApiVersion";
        public const string NodejsLocation = "NodejsLocation";
        public const string JavaLocation = "JavaLocation";
        public const string LetsEncryptWebsiteId = "LetsEncryptWebsiteId";
    }

    /// <summary>
    /// The product's name (its registry key) and the address of its panel (appSettings "CloudManagerAppUrl").
    /// </summary>
    public static class AppInfo
    {
        public const string COMPANY_NAME = "BRARENEX";

        public static string CLOUD_MANAGER_APP_URL => ConfigHelper.GetString("CloudManagerAppUrl");
    }
}
