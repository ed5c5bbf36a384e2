namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;

    /// <summary>
    /// The server resources report transaction.
    /// </summary>
    public interface IServerResourcesReportTransaction
    {
        /// <summary>
        /// The organisation's server resources with their servers and roles.
        /// </summary>
        IList<ServerResourceDto> GetServerResources(int organizationId);
    }
}
