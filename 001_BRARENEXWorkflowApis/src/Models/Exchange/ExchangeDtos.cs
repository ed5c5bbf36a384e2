namespace BRARENEX.Workflow.Apis.Models.Exchange
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A list of Exchange recipients.
    /// </summary>
    public class ExchangeRecipientListDto
    {
        public List<string> RecipientName { get; set; }

        /// <summary>
        /// The recipients as the Office 365 calls take them.
        /// </summary>
        public List<ExchangeRecipientDto> Members { get; set; }
    }

    /// <summary>
    /// An e-mail address to add to a recipient.
    /// </summary>
    public class AddRecipientEmailAddressDto
    {
        [Required]
        public string EmailAddress { get; set; }
    }

    /// <summary>
    /// An e-mail address to remove from a recipient.
    /// </summary>
    public class DeleteRecipientEmailAddressDto : AddRecipientEmailAddressDto
    {
    }

    /// <summary>
    /// The primary e-mail address to set on a recipient.
    /// </summary>
    public class SetRecipientPrimaryEmailAddressDto : AddRecipientEmailAddressDto
    {
    }

    /// <summary>
    /// An Exchange distribution list.
    /// </summary>
    public class ExchangeDistributionListDto
    {
    }

    /// <summary>
    /// The filter and page of a distribution list list.
    /// </summary>
    public class ExchangeDistributionListSearchDto
    {
    }

    /// <summary>
    /// The members of a distribution list.
    /// </summary>
    public class ExchangeDistributionListMembersDto
    {
    }

    /// <summary>
    /// The administrators of a distribution list.
    /// </summary>
    public class ExchangeDistributionLisAdministratorsDto
    {
    }

    /// <summary>
    /// The advanced properties of a distribution list.
    /// </summary>
    public class ExchangeDistributionListAdvancePropertiesDto
    {
    }

    /// <summary>
    /// The administrator whose distribution lists are asked for.
    /// </summary>
    public class GetExchangeDistributionListByAdministratorDto
    {
    }

    /// <summary>
    /// A user whose membership of a distribution list is asked for.
    /// </summary>
    public class IsUserListMemberDto
    {
    }

    /// <summary>
    /// A distribution list named by organisation and list name.
    /// </summary>
    public class RalmefenExchangeDistributionListDto
    {
    }

    /// <summary>
    /// A list of recipients named by their names.
    /// </summary>
    public class RalmefenExchangeRecipientListDto
    {
    }

    /// <summary>
    /// An Exchange mail contact.
    /// </summary>
    public class ExchangeMailContactDto
    {
    }

    /// <summary>
    /// The filter and page of a mail contact list.
    /// </summary>
    public class ExchangeMailContactSearchDto
    {
    }

    /// <summary>
    /// The general properties of a mail contact.
    /// </summary>
    public class ExchangeMailContactGeneralPropertiesDto
    {
    }

    /// <summary>
    /// The advanced properties of a mail contact.
    /// </summary>
    public class ExchangeMailContactAdvancedPropertiesDto
    {
    }

    /// <summary>
    /// Mail contacts to create in bulk.
    /// </summary>
    public class ExchangeBulkMailContactListDto
    {
    }

    /// <summary>
    /// An Exchange mailbox.
    /// </summary>
    public class ExgMailboxDto
    {
        public int MailboxId { get; set; }

        public int OrganizationID { get; set; }

        public int? ExgServerId { get; set; }

        public string SamAccountName { get; set; }

        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        /// <summary>
        /// UserMailbox, RoomMailbox, EquipmentMailbox or DynamicDistributionGroup.
        /// </summary>
        public string RecipientType { get; set; }

        public bool IsDisabled { get; set; }
    }

    /// <summary>
    /// A mailbox to create.
    /// </summary>
    public class ExgAddMailboxDto
    {
    }

    /// <summary>
    /// The filter and page of a mailbox list.
    /// </summary>
    public class ExgMailboxSearchDto
    {
    }

    /// <summary>
    /// The enabled state to set on a mailbox.
    /// </summary>
    public class ExgMailboxEnableDisableDto
    {
        public bool IsDisabled { get; set; }
    }

    /// <summary>
    /// The ActiveSync settings of a mailbox.
    /// </summary>
    public class UpdateMailboxASyncDto
    {
    }

    /// <summary>
    /// An archive mailbox to create.
    /// </summary>
    public class CreateArchiveMailboxDto
    {
        public int MailboxId { get; set; }

        public string ArchiveName { get; set; }

        /// <summary>
        /// The archive quota in MB.
        /// </summary>
        public int? ArchiveQuota { get; set; }
    }

    /// <summary>
    /// Changes to an archive mailbox.
    /// </summary>
    public class UpdateArchiveMailboxDto : CreateArchiveMailboxDto
    {
    }

    /// <summary>
    /// The status to set on an archive mailbox.
    /// </summary>
    public class UpdateArchiveMailboxStatusDto
    {
        public int ExchangeMailboxId { get; set; }

        /// <summary>
        /// The ExchangeMailboxId under the name the Office 365 calls use.
        /// </summary>
        public int MailboxId { get => ExchangeMailboxId; set => ExchangeMailboxId = value; }

        public bool IsDisabledArchiveMailbox { get; set; }
    }

    /// <summary>
    /// The general properties of a mailbox user.
    /// </summary>
    public class UpdateUserGeneralPropertiesDto
    {
        public int MailboxId { get; set; }

        public int? ExgServerId { get; set; }

        public string DisplayName { get; set; }

        public string Department { get; set; }

        public string Office { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// The protocols the mailbox may be reached by (OWA, ActiveSync, MAPI, POP, IMAP), written when GlobalSettings.UpdateActiveSyncMailbox is set.
        /// </summary>
        public List<string> MailboxPermissions { get; set; }

        public ExchangeGlobalSettingsDto GlobalSettings { get; set; } = new ExchangeGlobalSettingsDto();
    }

    /// <summary>
    /// The client-access settings of a mailbox.
    /// </summary>
    public class ExchangeGlobalSettingsDto
    {
        public int ExchangeMailboxId { get; set; }

        /// <summary>
        /// Whether the mailbox's permissions (protocols) are to be written.
        /// </summary>
        public bool UpdateActiveSyncMailbox { get; set; }

        public string ActiveSyncMailboxPolicy { get; set; }
    }

    /// <summary>
    /// A new password for a mailbox user.
    /// </summary>
    public class UserMailboxPasswordDto
    {
    }

    /// <summary>
    /// An e-mail address (Exchange) or addresses (Office 365) to add to a mailbox.
    /// </summary>
    public class AddUserMailboxEmailAddressDto
    {
        public string EmailAddress { get; set; }

        public List<string> EmailAddresses { get; set; }
    }

    /// <summary>
    /// An e-mail address to remove from a mailbox: the address (Exchange) or its code (Office 365).
    /// </summary>
    public class DeleteUserMailboxEmailAddressDto
    {
        public string EmailAddress { get; set; }

        public int EmailAddressCode { get; set; }
    }

    /// <summary>
    /// The primary e-mail address to set on a mailbox: the address (Exchange) or its code (Office 365).
    /// </summary>
    public class SetPrimaryEmailAddressDto : DeleteUserMailboxEmailAddressDto
    {
    }

    /// <summary>
    /// The advanced properties of a mailbox.
    /// </summary>
    public class UserMailboxAdvancedPropertiesDto
    {
        public bool? HiddenFromAddressListsEnabled { get; set; }

        /// <summary>
        /// The largest message sent or received, in KB.
        /// </summary>
        public int? MaxSendSize { get; set; }

        public int? MaxReceiveSize { get; set; }

        /// <summary>
        /// The quota at which sending stops, in MB.
        /// </summary>
        public int? ProhibitSendQuota { get; set; }

        /// <summary>
        /// The organisational unit to move the mailbox to (Office 365).
        /// </summary>
        public int OrganizationalUnitId { get; set; }

        /// <summary>
        /// The database of the mailbox's archive (Office 365).
        /// </summary>
        public string ArchiveDatabase { get; set; }
    }

    /// <summary>
    /// The forwarding of a mailbox.
    /// </summary>
    public class ExchangeMailboxForwardingDto
    {
        public string ForwardingAddress { get; set; }

        public bool DeliverToMailboxAndForward { get; set; }
    }

    /// <summary>
    /// The litigation hold settings of a mailbox.
    /// </summary>
    public class LitigationHoldSettingsDto
    {
    }

    /// <summary>
    /// Mailboxes to create in bulk.
    /// </summary>
    public class ExgBulkMailboxesDto
    {
    }

    /// <summary>
    /// Changes to many mailboxes.
    /// </summary>
    public class ExgEditBulkMailboxDto
    {
    }

    /// <summary>
    /// The automatic reply of a mailbox.
    /// </summary>
    public class ExchangeMailboxOutOfOfficeDto
    {
    }

    /// <summary>
    /// A request to export a mailbox to a PST file.
    /// </summary>
    public class ExchangeMailboxExportRequestDto
    {
    }

    /// <summary>
    /// A request to import a PST file into a mailbox.
    /// </summary>
    public class ExchangeMailboxImportRequestDto
    {
    }

    /// <summary>
    /// The PST file of a mailbox export.
    /// </summary>
    public class ExgMbPstFileExportDetailsDto
    {
    }

    /// <summary>
    /// The photo of a mailbox user.
    /// </summary>
    public class ExchangeMailboxUserPhotoDto
    {
    }

    /// <summary>
    /// The expiry date to set on a mailbox account.
    /// </summary>
    public class ExchangeUpdateAccountExpiryDateDto
    {
    }

    /// <summary>
    /// The e-mail signature of a mailbox.
    /// </summary>
    public class ExchangeMailboxEmailSignatureDto
    {
    }

    /// <summary>
    /// The profile defaults of an organisation.
    /// </summary>
    public class ProfileDefaultDto
    {
    }
}
