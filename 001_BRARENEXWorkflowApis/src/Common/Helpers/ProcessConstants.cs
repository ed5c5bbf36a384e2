namespace BRARENEX.Common.Helpers
{
    using System.Configuration;

    /// <summary>
    /// Process-wide switches read from the configuration.
    /// </summary>
    public static class ProcessConstants
    {
        /// <summary>
        /// Debug mode (appSettings "IsDebugOn"): a signed-in caller may still ask for a new token.
        /// </summary>
        public static readonly bool IS_DEBUG_ON = bool.TryParse(ConfigurationManager.AppSettings["IsDebugOn"], out var on) && on;
    }
}
