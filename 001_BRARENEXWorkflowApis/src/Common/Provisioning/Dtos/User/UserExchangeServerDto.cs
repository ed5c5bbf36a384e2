namespace BRARENEX.Common.Provisioning.Dtos.User
{
    /// <summary>
    /// The Exchange server (server role) that a user's mailbox is made on.
    /// </summary>
    public class UserExchangeServerDto
    {
        public int? ExgServerId { get; set; }

        public int OrganizationId { get; set; }

        public string SamAccountName { get; set; }

        public string DisplayName { get; set; }
    }
}
