namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Mailboxes;
    using BRARENEX.Workflow.Apis.Models.ResourcesReport;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Models.Servers;

    /// <summary>
    /// The servers transaction: the platform servers and who they are given to.
    /// </summary>
    public interface IServersTransaction
    {
        /// <summary>
        /// The id of a server, picked at random, that is given to no user; 0 when there is none.
        /// </summary>
        int GetRandomUnAssignedServer();

        /// <summary>
        /// The server, or null.
        /// </summary>
        PlatformServerDto GetPlatformServerById(int serverId);

        #region Exchange

        /// <summary>
        /// The servers of the organisation's Exchange server roles: Exchange for those with role flags, DC for the others.
        /// </summary>
        List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> GetExchangeServerRolesForOrganization(int organizationId);

        /// <summary>
        /// The rows with one row for each server and product.
        /// </summary>
        List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> MergeDedicatedServerRoles(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles);

        /// <summary>
        /// Whether the user holds a single role.
        /// </summary>
        bool IsSinglePermissionUser(int userId);

        /// <summary>
        /// The rows grouped by product.
        /// </summary>
        RolesProductWiseReportDto GetRolesProductWiseReport(List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoles);

        /// <summary>
        /// The stored servers of the Exchange server role.
        /// </summary>
        List<ServerDto> GetExchangeServers(int serverRoleId);

        /// <summary>
        /// The mailbox database of the Exchange server role, or null.
        /// </summary>
        MailboxDatabaseSettingDto GetServerMailboxDatabaseSetting(int serverRoleId);

        #endregion
    }
}
