namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Workflow.Apis.Models.Website;
    using Microsoft.Web.Administration;

    /// <summary>
    /// The provisioning of websites on the web servers that the caller has opened.
    /// </summary>
    public interface IProvisioningTransaction
    {
        /// <summary>
        /// A web server with an unused IP address (as IServersTransaction picks it).
        /// </summary>
        ServerResult GetWebserverIpAddress(WebServerSearchDto search);

        /// <summary>
        /// Records the server's site (by its id there) as a website of the login's user; the ServerStatus.
        /// </summary>
        int Import(int siteId, ServerManager serverManager, ServerInfo serverInfo, string login, string transactionCode);

        /// <summary>
        /// Turns the website's statistics on or off on its server: status 10 (on) or 7 (off) and the report's address.
        /// </summary>
        WebserverInfo UpdateStatsStatus(bool enable, int webServerId, int serverId, int websiteId, string callerUserName, ServerManager serverManager, ServerInfo serverInfo);

        /// <summary>
        /// Records a shared SSL certificate on the IP address for the user; null when the address is no server's.
        /// </summary>
        SharedSsl AddSharedSsl(string ip, int? apiUserId, string ipV6);

        /// <summary>
        /// Changes the password of the website's system user on the server; the ServerStatus as status code.
        /// </summary>
        object ChangeSysUserPassword(string userName, string newPassword, int websiteId, int serverId, int webServerId, int userId, ServerInfo serverInfo, ServerManager serverManager, out int statusCode);
    }
}
