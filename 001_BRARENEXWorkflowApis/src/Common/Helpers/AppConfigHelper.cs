namespace BRARENEX.Common.Helpers
{
    using System;
    using System.Configuration;
    using System.Linq;

    /// <summary>
    /// Settings read from the application's configuration.
    /// </summary>
    public static class AppConfigHelper
    {
        /// <summary>
        /// Whether a dedicated site is made for the user: its login name is listed in appSettings "DedicatedSiteUserNames".
        /// </summary>
        public static bool GetDedicatedSiteCreationDetails(string userName)
        {
            return (ConfigurationManager.AppSettings["DedicatedSiteUserNames"] ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(n => string.Equals(n.Trim(), userName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
