namespace BRARENEX.Workflow.Apis.Models.Servers
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A server with its role flags (ServerRole), its names before and after a rebuild (Prior: the short name,
    /// Actual: the FQDN), its address, version and site.
    /// </summary>
    public class ServerDto
    {
        public int Id { get; set; }

        public int? OrganizationId { get; set; }

        public string PriorServerName { get; set; }

        public string PriorServerInstanceName { get; set; }

        public string ActualServerName { get; set; }

        public string ActualServerInstanceName { get; set; }

        public string IP { get; set; }

        public int? Port { get; set; }

        public int ServerFlags { get; set; }

        public string Version { get; set; }

        public string Site { get; set; }

        public DateTime? PreviousRbxExecutionDate { get; set; }

        public string ServerConfigState { get; set; }
    }

    /// <summary>
    /// The servers an Exchange query found.
    /// </summary>
    public class ServerResult
    {
        public List<ServerDto> Data { get; set; }
    }
}
