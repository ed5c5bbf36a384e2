namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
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

        /// <summary>
        /// True when a server matches.
        /// </summary>
        bool ExistsServer(Func<ServerDto, bool> predicate);

        /// <summary>
        /// The organisation's server resources that have a server in the role.
        /// </summary>
        IList<ServerResourceDto> ListAllServerResources(int organizationId, string roleName);

        /// <summary>
        /// The servers that have any of the ServerRole flags of the mask.
        /// </summary>
        IEnumerable<ServerDto> GetServers(int serverRoleMask);
    }
}
