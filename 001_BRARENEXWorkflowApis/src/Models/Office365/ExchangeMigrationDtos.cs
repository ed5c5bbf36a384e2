namespace BRARENEX.Workflow.Apis.Models.Office365
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A migration endpoint to create in Exchange Online, towards the on-premises server.
    /// </summary>
    public class ExchangeMigrationEndpointDto
    {
        public int OrganizationId { get; set; }

        [Required]
        public string EndpointName { get; set; }

        [Required]
        public string RemoteServer { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// The organisation whose migration endpoints are listed.
    /// </summary>
    public class ExchangeMigrationEndpointSearchDto
    {
        public int OrganizationId { get; set; }
    }

    /// <summary>
    /// A migration batch to create.
    /// </summary>
    public class NewMigrationBatchDto
    {
        public int OrganizationId { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string EndpointName { get; set; }

        public string TargetDeliveryDomain { get; set; }

        /// <summary>
        /// The on-premises mailboxes to migrate.
        /// </summary>
        public List<string> Users { get; set; }
    }

    /// <summary>
    /// A migration batch to act on (Name) or the batches of the organisation.
    /// </summary>
    public class MigrationBatchOpsDto
    {
        public int OrganizationId { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// The organisation of a migration user to remove.
    /// </summary>
    public class MigrationBatchUserDeletionDto
    {
        public int OrganizationId { get; set; }
    }
}
