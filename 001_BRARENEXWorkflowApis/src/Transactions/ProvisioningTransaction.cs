/*
 * Applies website changes to a web server reached through a ServerManager that the caller opens
 * and passes in, and records them in the panel database. It can import an existing site as a
 * website row, toggle a site's statistics, add a shared SSL row and change a site's system user
 * password. Each method finds its rows by id or name. Common misses come back as ServerStatus
 * codes or empty result objects rather than exceptions.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Workflow.Apis.Models.Website;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Microsoft.Web.Administration;

    /// <summary>
    /// The provisioning of websites on the web servers that the caller has opened, recorded in the panel database.
    /// </summary>
    public class ProvisioningTransaction : ServicesBaseTransaction, IProvisioningTransaction
    {
        /// <inheritdoc />
        public ServerResult GetWebserverIpAddress(WebServerSearchDto search)
        {
            // Delegates to ServersTransaction, which picks a web server with a usable IP for the
            // search.
            return new ServersTransaction().GetWebserverIpAddress(search);
        }

        /// <inheritdoc />
        public int Import(int siteId, ServerManager serverManager, ServerInfo serverInfo, string login, string transactionCode)
        {
            // A site missing from the server, or one with no bindings, cannot be imported, because
            // the website's primary URL and IP both come from the first binding.
            var site = serverManager.Sites.FirstOrDefault(s => s.Id == siteId);
            if (site == null || site.Bindings.Count == 0)
            {
                return (int)ServerStatus.Failed;
            }

            // The login is parsed as the owner's user id; a non-numeric login throws
            // FormatException rather than returning Failed.
            var ownerId = int.Parse(login);
            // The insert copies server, service and platform type from the server row, and takes
            // the organization from the owner's user row (0 when the owner has none). No row is
            // inserted, and websiteId stays null, when an undeleted website already has the name
            // or ServerId matches no server.
            var websiteId = Db.QueryFirstOrDefault<int?>(
                "insert into websites (website_name, primary_url, owner_id, organization_id, server_id, service_id, provisioning_platform_type_id, sys_user_name) " +
                "select @Name, @Host, @ownerId, coalesce((select org_id from users where user_id = @ownerId), 0), server_id, service_id, provisioning_platform_type_id, @SystemUser " +
                "from servers where server_id = @ServerId and not exists (select 1 from websites where website_name = @Name and not is_deleted) returning website_id",
                new { site.Name, site.Bindings[0].Host, ownerId, site.SystemUser, serverInfo.ServerId });
            // Marks the server's IP row for the first binding's address as belonging to the new
            // website, but only while that row is still free.
            Db.Execute(
                "update server_ip_addresses set website_id = @websiteId where server_id = @ServerId and ip_address = @IPAddress and website_id is null",
                new { websiteId, serverInfo.ServerId, site.Bindings[0].IPAddress });
            // Ok only when the insert returned an id.
            return (int)(websiteId == null ? ServerStatus.Failed : ServerStatus.Ok);
        }

        /// <inheritdoc />
        public WebserverInfo UpdateStatsStatus(bool enable, int webServerId, int serverId, int websiteId, string callerUserName, ServerManager serverManager, ServerInfo serverInfo)
        {
            // The website row gives the site name to match on the server and the URL for the stats
            // link. An unknown id leaves website null, so no site matches and an empty
            // WebserverInfo comes back.
            var website = Db.QueryFirstOrDefault<WebsiteInfo>("select website_name, primary_url from websites where website_id = @websiteId", new { websiteId });
            var site = serverManager.Sites.FirstOrDefault(s => s.Name == website?.WebsiteName);
            if (site == null)
            {
                return new WebserverInfo();
            }

            // The flag is set on the site object of the caller's ServerManager.
            site.StatisticsEnabled = enable;
            return new WebserverInfo { StatusId = enable ? 10 : 7, ExtReference = "http://" + website.PrimaryUrl + "/stats/" };
        }

        /// <inheritdoc />
        public SharedSsl AddSharedSsl(string ip, int? apiUserId, string ipV6)
        {
            // Inserts only when some server IP row already has the address; otherwise nothing is
            // inserted and null comes back. The returning clause hands back the new row with its
            // generated id and created date.
            return Db.QueryFirstOrDefault<SharedSsl>(
                "insert into shared_ssls (ip_address, ip_v6, user_id) select @ip, @ipV6, @apiUserId where exists (select 1 from server_ip_addresses where ip_address = @ip) " +
                "returning shared_ssl_id, ip_address, ip_v6, user_id, created_date",
                new { ip, ipV6, apiUserId });
        }

        /// <inheritdoc />
        public object ChangeSysUserPassword(string userName, string newPassword, int websiteId, int serverId, int webServerId, int userId, ServerInfo serverInfo,
            ServerManager serverManager, out int statusCode)
        {
            // Starts at Failed, so every path that does not complete the password change reports
            // failure.
            statusCode = (int)ServerStatus.Failed;
            // The user must be the system user of that undeleted website. The check runs before
            // the server is touched, so a mismatch never reaches it.
            var isSiteUser = Db.ExecuteScalar<bool>(
                "select exists (select 1 from websites where website_id = @websiteId and sys_user_name = @userName and not is_deleted)", new { websiteId, userName });
            try
            {
                // A null or empty password is refused and the status stays Failed.
                if (isSiteUser && !string.IsNullOrEmpty(newPassword))
                {
                    // A user unknown to the server, or a refused change, throws; the catches below
                    // swallow both and leave the status at Failed.
                    serverManager.Server.User(userName).Password = newPassword;
                    statusCode = (int)ServerStatus.Ok;
                }
            }
            catch (KeyNotFoundException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }

            // The same status is also returned, boxed as a ServerStatus.
            return (ServerStatus)statusCode;
        }
    }
}
