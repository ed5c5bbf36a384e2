namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// The names of the routes that responses link to.
    /// </summary>
    public static class RouteConstants
    {
        /// <summary>
        /// The archive mailbox of a resource mailbox.
        /// </summary>
        public const string GetExchangeResourceMailboxArchiveMailboxActionName = "GetExchangeResourceMailboxArchiveMailbox";
    }
}
