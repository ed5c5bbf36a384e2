namespace BRARENEX.Workflow.Apis.Models.ServerResourcesReport
{
    using BRARENEX.Common.Constants;

    /// <summary>
    /// A server of an organisation's Exchange server role, with the product it serves.
    /// </summary>
    public class ServerSqlToGetMaxSpaceUsedDtoFromDbOut
    {
        public ProductTypeEnum Role { get; set; }

        public ServerTypeEnum ServerTypeId { get; set; }

        public ServerStatusEnum ServerStatusId { get; set; }

        public bool? IsPublished { get; set; }

        /// <summary>
        /// Whether the server is dedicated to its user.
        /// </summary>
        public bool? IsModified { get; set; }

        public int ExchangeSiteCode { get; set; }

        public int UserId { get; set; }

        public int VmId { get; set; }

        public string PublicIP { get; set; }

        public string VmIpAddress { get; set; }

        public string ServerIpAddress { get; set; }
    }
}
