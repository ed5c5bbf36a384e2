namespace BRARENEX.Workflow.Apis.Models.ExchangeServer
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Servers;

    /// <summary>
    /// The settings that reach an Exchange server and its directory; stored per server role with its servers (Data).
    /// </summary>
    public class ExchangeSettingsDto
    {
        public int ServerRoleId { get; set; }

        /// <summary>
        /// The host reached: an Exchange server or domain controller.
        /// </summary>
        public string ServerName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The name of the primary mailbox server.
        /// </summary>
        public string PriorServerName { get; set; }

        public List<ServerDto> Data { get; set; } = new List<ServerDto>();
    }

    /// <summary>
    /// The organisation and command set for which a default Exchange server is looked up.
    /// </summary>
    public class GetExchangeServerInputDto
    {
        public int OrganizationId { get; set; }

        public int ApiSetId { get; set; }
    }
}
