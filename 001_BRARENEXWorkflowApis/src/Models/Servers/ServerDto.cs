namespace BRARENEX.Workflow.Apis.Models.Servers
{
    using System.Collections.Generic;

    /// <summary>
    /// A server: its names (Prior: the short name, Actual: the FQDN), its ServerRole flags, version and site.
    /// </summary>
    public class ServerDto
    {
        public string ActualServerName { get; set; }

        public string ActualServerInstanceName { get; set; }

        public string PriorServerName { get; set; }

        public string PriorServerInstanceName { get; set; }

        public int ServerFlags { get; set; }

        public string Version { get; set; }

        public string Site { get; set; }
    }

    /// <summary>
    /// The servers an Exchange query found.
    /// </summary>
    public class ServerResult
    {
        public List<ServerDto> Data { get; set; }
    }
}
