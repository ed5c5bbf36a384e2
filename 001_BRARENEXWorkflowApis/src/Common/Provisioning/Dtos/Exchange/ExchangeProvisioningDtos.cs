namespace BRARENEX.Common.Provisioning.Dtos.Exchange
{
    using BRARENEX.Workflow.Apis.Models.Exchange;

    /// <summary>
    /// Recipients (RecipientName) of the organisation, as the Exchange calls take them.
    /// </summary>
    public class ExchangeRecipientListDto : BRARENEX.Workflow.Apis.Models.Exchange.ExchangeRecipientListDto
    {
        public int OrganizationId { get; set; }
    }

    /// <summary>
    /// The recipients of a calendar-processing list (delegates, book-in, request-in, out-of-policy).
    /// </summary>
    public class ExchangeResourceDelegatesDto : ExchangeRecipientListDto
    {
    }

    /// <summary>
    /// The forwarding of a mailbox, as the Exchange calls take it.
    /// </summary>
    public class ExchangeMailboxForwardingDto : BRARENEX.Workflow.Apis.Models.Exchange.ExchangeMailboxForwardingDto
    {
    }

    /// <summary>
    /// The archive of a mailbox to create or change.
    /// </summary>
    public class MailboxArchiveDto : CreateArchiveMailboxDto
    {
    }
}
