namespace BRARENEX.Workflow.Apis.Models.Mailboxes
{
    /// <summary>
    /// The mailbox database of an Exchange server role.
    /// </summary>
    public class MailboxDatabaseSettingDto
    {
        public int ServerRoleId { get; set; }

        public string MailboxDatabase { get; set; }

        public string PriorServerName { get; set; }
    }
}
