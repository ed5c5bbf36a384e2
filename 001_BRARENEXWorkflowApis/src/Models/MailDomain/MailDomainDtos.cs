namespace BRARENEX.Workflow.Apis.Models.MailDomain
{
    /// <summary>
    /// A mail domain.
    /// </summary>
    public class MailDomainDto
    {
    }

    /// <summary>
    /// The filter and page of a mail domain list.
    /// </summary>
    public class MailDomainSearchDto
    {
    }

    /// <summary>
    /// Mail domains to import from a mail server.
    /// </summary>
    public class ImportMailDomainDto
    {
    }

    /// <summary>
    /// A mail domain to move to another owner.
    /// </summary>
    public class TransferMailDomainDto
    {
    }

    /// <summary>
    /// A mailbox of a mail domain.
    /// </summary>
    public class MailBoxDto
    {
    }

    /// <summary>
    /// The filter and page of a mailbox list.
    /// </summary>
    public class MailBoxSearchDto
    {
    }

    /// <summary>
    /// Changes to a mailbox.
    /// </summary>
    public class UpdateMailBoxDto
    {
    }

    /// <summary>
    /// An alias of a mailbox.
    /// </summary>
    public class MailboxAliasDto
    {
    }

    /// <summary>
    /// The filter and page of a mailbox alias list.
    /// </summary>
    public class MailboxAliasSearchDto
    {
    }

    /// <summary>
    /// A distribution list of a mail domain.
    /// </summary>
    public class DistributionListDto
    {
    }

    /// <summary>
    /// The settings of a mail server.
    /// </summary>
    public class InputMailServerSettingsDto
    {
    }
}
