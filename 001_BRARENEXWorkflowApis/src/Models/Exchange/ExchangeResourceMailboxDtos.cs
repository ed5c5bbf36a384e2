namespace BRARENEX.Workflow.Apis.Models.Exchange
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// A resource (room or equipment) mailbox: to create (RecipientType RoomMailbox unless EquipmentMailbox), and a row of the list.
    /// </summary>
    public class ExchangeResourceMailboxDto : ExgMailboxDto
    {
        /// <summary>
        /// The count of all rows of the listing the row is on.
        /// </summary>
        public int TotalRecords { get; set; }
    }

    /// <summary>
    /// The details of a resource mailbox.
    /// </summary>
    public class ExchangeResourceMailboxResponseDto : ExchangeResourceMailboxDto
    {
    }

    /// <summary>
    /// The filter and page of a resource mailbox list.
    /// </summary>
    public class ExchangeResourceMailboxSearchDto : PaginationDto
    {
        public int? OrganizationId { get; set; }

        /// <summary>
        /// Part of the SamAccountName, display name or address.
        /// </summary>
        public string SearchText { get; set; }
    }

    /// <summary>
    /// The archive of a mailbox.
    /// </summary>
    public class MailboxArchiveResponseDto : CreateArchiveMailboxDto
    {
        public bool ArchiveEnabled { get; set; }
    }

    /// <summary>
    /// The general properties of a resource mailbox.
    /// </summary>
    public class ExchangeResourceGeneralPropertiesDto : UpdateUserGeneralPropertiesDto
    {
        public string Alias { get; set; }

        public string PrimarySmtpAddress { get; set; }
    }

    /// <summary>
    /// The advanced properties of a resource mailbox.
    /// </summary>
    public class ExchangeResourceMailboxAdvancedPropertiesDto : UserMailboxAdvancedPropertiesDto
    {
    }

    /// <summary>
    /// The outcome of an advanced properties update.
    /// </summary>
    public class UpdateUserAdvancedPropertiesResponseModel
    {
        public bool IsSuccessful { get; set; }

        public string ReturnMesage { get; set; }
    }

    /// <summary>
    /// A recipient as the lists show it.
    /// </summary>
    public class ExchangeRecipientDto
    {
        public string EmailAddress { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool? IsMailboxEnabled { get; set; }
    }

    /// <summary>
    /// The booking policy of a resource mailbox (its calendar processing).
    /// </summary>
    public class ResourceMailboxPropertiesDto
    {
        /// <summary>
        /// AutoAccept, AutoUpdate or None.
        /// </summary>
        public string AutomateProcessing { get; set; }

        public bool? AllowConflicts { get; set; }

        public bool? AllowRecurringMeetings { get; set; }

        public int? BookingWindowInDays { get; set; }

        public int? MaximumDurationInMinutes { get; set; }

        public bool? AllBookInPolicy { get; set; }

        public bool? AllRequestInPolicy { get; set; }

        public bool? AllRequestOutOfPolicy { get; set; }
    }

    /// <summary>
    /// A dynamic distribution list to create.
    /// </summary>
    public class ExchangeDynamicListDto
    {
        public int OrganizationId { get; set; }

        [Required]
        public string Alias { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// The rules (recipient filter) of a dynamic distribution list.
    /// </summary>
    public class ExchangeDynamicListRulesDto
    {
        /// <summary>
        /// The kinds of recipient included, e.g. MailboxUsers or AllRecipients.
        /// </summary>
        public string IncludedRecipients { get; set; }

        /// <summary>
        /// The companies (organisation ids, comma-separated) of the members.
        /// </summary>
        public string CompanyList { get; set; }

        public string DepartmentList { get; set; }

        public string StateOrProvinceList { get; set; }
    }

    /// <summary>
    /// The rule to remove: the name of an ExchangeDynamicListRulesDto property.
    /// </summary>
    public class ExchangeDynamicListRuleRemoveDto
    {
        [Required]
        public string RuleName { get; set; }
    }

    /// <summary>
    /// The advanced properties of a dynamic distribution list.
    /// </summary>
    public class ExchangeDynamicListAdvPropDto
    {
        public bool? HiddenFromAddressListsEnabled { get; set; }

        public bool? RequireSenderAuthenticationEnabled { get; set; }

        public int? MaxSendSize { get; set; }

        public int? MaxReceiveSize { get; set; }
    }

    /// <summary>
    /// The filter and page of a mail domain list.
    /// </summary>
    public class ExchangeMailDomainSearchDto : PaginationDto
    {
        public int? OrganizationId { get; set; }
    }

    /// <summary>
    /// An Exchange mail domain to add, with the organisation administrator that is provisioned for it.
    /// </summary>
    public class ExchangeMailDomainDto
    {
        public int OrganizationId { get; set; }

        [Required]
        public string MailDomain { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string LocationCode { get; set; }

        [Required]
        public string Password { get; set; }

        public string ConfirmPassword { get; set; }
    }

    /// <summary>
    /// Changes to an Exchange mail domain.
    /// </summary>
    public class UpdateMailDomainDto
    {
        public bool IsActive { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string LocationCode { get; set; }
    }

    /// <summary>
    /// An Exchange mail domain.
    /// </summary>
    public class ExchangeMailDomainEntityDto
    {
        public int ExchangeMailDomainId { get; set; }

        public int OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        public string MailDomain { get; set; }

        public bool IsActive { get; set; }

        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A page of Exchange mail domains (the names as the response shows them).
    /// </summary>
    public class ExchangeMailDomainListDto
    {
        public List<ExchangeMailDomainEntityDto> exchangeMailDomains { get; set; }

        public int totalCount { get; set; }
    }
}
