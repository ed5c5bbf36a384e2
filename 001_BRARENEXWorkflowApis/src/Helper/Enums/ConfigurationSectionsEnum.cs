/*
 * Holds the names of configuration sections as shared string fields, so callers refer to a section
 * by field instead of repeating its text. The static constructor fills each field once, and the
 * runtime runs it before the first read of any field. Every value but one equals its field's name.
 */
namespace BRARENEX.Workflow.Apis.Helper.Enums
{
    public static class ConfigurationSectionsEnum
    {
        /// <summary>
        /// These fields are static but neither readonly nor const, so any code can reassign them at
        /// run time and every later reader sees the new value.
        /// </summary>
        public static string DisplaySettings;
        public static string DiskUsageSettings;
        public static string GeneralSettings;
        public static string BandwidthUsageSettings;
        public static string ClusterWindowsWeb;
        public static string ClusterWindowsFtp;
        public static string ClusterWindowsDns;
        public static string ClusterWindowsMail;
        public static string ClusterWindowsExchange;
        public static string ClusterWindowsDatabase;
        public static string ClusterWindowsSharepoint;
        public static string ClusterWindowsBlackBerry;
        public static string ClusterWindowsCrm;
        public static string ClusterWindowsVirtualization;
        public static string ClusterWindowsCommunication;
        public static string ClusterLinuxWeb;
        public static string ClusterLinuxFtp;
        public static string ClusterLinuxDns;
        public static string ClusterLinuxMail;
        public static string ClusterLinuxDatabase;
        public static string ClusterLinuxVirtualization;
        public static string ClusterIaasVirtualization;
        public static string ClusterMsOnlineOffice365;
        public static string PasswordComplexity;
        public static string VmWebSetting;
        public static string AddionalServices;
        public static string HybridSettings;
        public static string O365NotificationSettings;
        public static string DeviceNotification;
        public static string TwoFactorAuthSettings;

        /// <summary>
        /// The assignment order differs from the declaration order, which has no effect because
        /// each field is set on its own and none reads another.
        /// </summary>
        static ConfigurationSectionsEnum()
        {
            DisplaySettings = "DisplaySettings";
            GeneralSettings = "GeneralSettings";
            PasswordComplexity = "PasswordComplexity";
            DiskUsageSettings = "DiskUsageSettings";
            BandwidthUsageSettings = "BandwidthUsageSettings";

            ClusterWindowsWeb = "ClusterWindowsWeb";
            ClusterWindowsFtp = "ClusterWindowsFtp";
            ClusterWindowsDns = "ClusterWindowsDns";
            ClusterWindowsMail = "ClusterWindowsMail";
            ClusterWindowsExchange = "ClusterWindowsExchange";
            ClusterWindowsDatabase = "ClusterWindowsDatabase";
            ClusterWindowsSharepoint = "ClusterWindowsSharepoint";
            ClusterWindowsBlackBerry = "ClusterWindowsBlackBerry";
            ClusterWindowsCrm = "ClusterWindowsCrm";
            ClusterWindowsVirtualization = "ClusterWindowsVirtualization";
            ClusterWindowsCommunication = "ClusterWindowsCommunication";

            ClusterLinuxWeb = "ClusterLinuxWeb";
            ClusterLinuxFtp = "ClusterLinuxFtp";
            ClusterLinuxDns = "ClusterLinuxDns";
            ClusterLinuxMail = "ClusterLinuxMail";
            ClusterLinuxDatabase = "ClusterLinuxDatabase";
            ClusterLinuxVirtualization = "ClusterLinuxVirtualization";
            ClusterIaasVirtualization = "ClusterIaasVirtualization";
            ClusterMsOnlineOffice365 = "ClusterMsOnlineOffice365";

            VmWebSetting = "VmWebSetting";
            // The value repeats the field name's spelling exactly, so anything stored under this
            // section must use the same letters.
            AddionalServices = "AddionalServices";

            // This is the one value that differs from its field name: code using HybridSettings
            // gets the key HybridCloudSettings, so data stored under the text HybridSettings would
            // not be reached through this field.
            HybridSettings = "HybridCloudSettings";
            O365NotificationSettings = "O365NotificationSettings";

            DeviceNotification = "DeviceNotification";

            TwoFactorAuthSettings = "TwoFactorAuthSettings";

        }
    }
}
