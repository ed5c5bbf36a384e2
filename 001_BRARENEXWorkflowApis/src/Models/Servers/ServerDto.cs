namespace BRARENEX.Workflow.Apis.Models.Servers
{
    using System;

    /// <summary>
    /// A server with its role flags (ServerRole), its names before and after a rebuild, and its address.
    /// </summary>
    public class ServerDto
    {
        public int Id { get; set; }

        public int? OrganizationId { get; set; }

        public string PriorServerName { get; set; }

        public string ActualServerName { get; set; }

        public string IP { get; set; }

        public int? Port { get; set; }

        public int ServerFlags { get; set; }

        public DateTime? PreviousRbxExecutionDate { get; set; }

        public string ServerConfigState { get; set; }
    }
}
