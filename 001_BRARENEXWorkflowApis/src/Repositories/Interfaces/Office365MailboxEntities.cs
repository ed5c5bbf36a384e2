namespace BRARENEX.Workflow.Apis.Repositories.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Models.Office365;

    /// <summary>
    /// The filter and page of an Office 365 resource mailbox query.
    /// </summary>
    public class O365ResourceMailboxSearchEntity : O365ResourceMailboxSearchDto
    {
    }

    /// <summary>
    /// The general properties and forwarding of the mailbox named by MailboxId.
    /// </summary>
    public class ExchangeUserEntity : UpdateUserGeneralPropertiesDto
    {
        public string ForwardingAddress { get; set; }

        public bool DeliverToMailboxAndForward { get; set; }
    }

    /// <summary>
    /// A recipient named in a permission list.
    /// </summary>
    public class ExchangeRecipientEntity : ExchangeRecipientDto
    {
    }

    /// <summary>
    /// The booking policy of the resource mailbox named by MailboxId.
    /// </summary>
    public class ResourceMailboxGlobalPolicySettingsEntity : ResourceMailboxPropertiesDto
    {
        public int MailboxId { get; set; }
    }
}
