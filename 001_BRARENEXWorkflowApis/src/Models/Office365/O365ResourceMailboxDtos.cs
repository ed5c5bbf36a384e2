namespace BRARENEX.Workflow.Apis.Models.Office365
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// A mailbox of an organisation's Exchange Online: to create (a RoomMailbox unless RecipientType is
    /// EquipmentMailbox; its primary address is SamAccountName at the first accepted domain), and as it is read.
    /// </summary>
    public class MailboxDto
    {
        public int MailboxId { get; set; }

        public int OrganizationId { get; set; }

        /// <summary>
        /// The alias of the mailbox (its account's name).
        /// </summary>
        public string SamAccountName { get; set; }

        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        public string RecipientType { get; set; }

        public bool IsDisabled { get; set; }

        /// <summary>
        /// The protocols the mailbox may be reached by.
        /// </summary>
        public List<string> MailboxPermissions { get; set; } = new List<string>();

        public ExchangeGlobalSettingsDto GlobalSettings { get; set; }
    }

    /// <summary>
    /// An Office 365 resource (room or equipment) mailbox.
    /// </summary>
    public class O365ResourceMailboxDto : MailboxDto
    {
    }

    /// <summary>
    /// The filter and page of an Office 365 resource mailbox list.
    /// </summary>
    public class O365ResourceMailboxSearchDto : PaginationDto
    {
        public int? OrganizationId { get; set; }

        /// <summary>
        /// Part of the alias, display name or address.
        /// </summary>
        public string SearchText { get; set; }
    }

    /// <summary>
    /// An address of a mailbox, with the code that names it.
    /// </summary>
    public class EmailAddressDto
    {
        public int EmailAddressCode { get; set; }

        public string EmailAddress { get; set; }

        public bool IsPrimary { get; set; }
    }

    /// <summary>
    /// The archive of a mailbox with its database.
    /// </summary>
    public class ArchiveMailboxDto : MailboxArchiveResponseDto
    {
        public string ArchiveDatabase { get; set; }
    }

    /// <summary>
    /// The advanced properties of a mailbox, for the mailbox named by MailboxId.
    /// </summary>
    public class ExchangeUserMailboxAdvancedPropertiesDto : UserMailboxAdvancedPropertiesDto
    {
        public int MailboxId { get; set; }
    }

    /// <summary>
    /// The statistics of a mailbox.
    /// </summary>
    public class ExchangeMailboxStatisticsDto
    {
        public string DisplayName { get; set; }

        public long ItemCount { get; set; }

        /// <summary>
        /// The size of all items, in bytes.
        /// </summary>
        public long TotalItemSize { get; set; }

        public DateTime? LastLogonTime { get; set; }
    }
}
