namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Common.Provisioning.Dtos.Exchange;
    using BRARENEX.Common.Provisioning.Dtos.User;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using ExchangeMailboxForwardingDto = BRARENEX.Workflow.Apis.Models.Exchange.ExchangeMailboxForwardingDto;
    using ExchangeRecipientListDto = BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto;

    /// <summary>
    /// Resource (room and equipment) mailboxes: their records in the panel database and their state in Exchange.
    /// A status is 0 (or a new id) on success, else a negated ExchangeUserMailboxProvisioningStatus or the code its caller names;
    /// a read is null when the mailbox is unknown.
    /// </summary>
    public interface IExchangeResourceMailboxTransaction
    {
        #region Mailboxes

        /// <summary>
        /// Whether the name is a valid sAMAccountName (1-20 characters, none of "/\[]:;|=,+*?&lt;&gt;@ and no spaces at the ends).
        /// </summary>
        bool IsValidExchangeMailbox(string samAccountName);

        /// <summary>
        /// Whether the directory has the account.
        /// </summary>
        bool IsUserExist(string samAccountName);

        /// <summary>
        /// Makes the account a room or equipment mailbox of the organisation on the server; the new mailbox id, or
        /// -4 (licence expired), -5 (no edition), -6 (limit reached), -7 (no limit), -11 (no such server), -1 (refused by Exchange).
        /// </summary>
        int AddExchangeResourceMailbox(ExchangeResourceMailboxDto input, UserExchangeServerDto exchangeServer);

        /// <summary>
        /// The resource mailbox, or null.
        /// </summary>
        ExchangeResourceMailboxDto GetExchangResourceMailbox(int mailboxId);

        /// <summary>
        /// One page of the resource mailboxes of the organisations the user may see; each row carries the count of all.
        /// </summary>
        List<ExchangeResourceMailboxDto> GetAllExchangeResourceMailboxs(ExchangeResourceMailboxSearchDto search, int loginUserId);

        /// <summary>
        /// Enables or disables the mailbox.
        /// </summary>
        int UpdateEnableDisableExchangeResourceMailbox(int mailboxId, ExgMailboxEnableDisableDto input);

        /// <summary>
        /// Removes the mailbox from Exchange and the panel.
        /// </summary>
        int DeleteResourceMailboxOnExchange(int mailboxId);

        #endregion

        #region Archive

        /// <summary>
        /// Enables the mailbox's archive with its name and quota.
        /// </summary>
        int CreateResourceArchiveMailbox(MailboxArchiveDto archive);

        /// <summary>
        /// The mailbox's archive.
        /// </summary>
        MailboxArchiveResponseDto GetArchiveResourceMailboxSettings(int mailboxId);

        /// <summary>
        /// Changes the name and quota of the enabled archive.
        /// </summary>
        int UpdateResourceArchiveMailboxSettings(MailboxArchiveDto archive);

        /// <summary>
        /// Enables or disables the archive.
        /// </summary>
        int UpdateResourceArchiveMailboxStatusSettings(UpdateArchiveMailboxStatusDto status);

        #endregion

        #region Properties and addresses

        /// <summary>
        /// Writes the general properties (and the server, when given); -4 when the organisation is not active.
        /// </summary>
        int UpdateResourceExchangeMailbox(UpdateUserGeneralPropertiesDto input, int mailboxId);

        /// <summary>
        /// The general properties.
        /// </summary>
        ExchangeResourceGeneralPropertiesDto GetExchangeResourceMailboxGeneralProperties(int mailboxId);

        /// <summary>
        /// The advanced properties.
        /// </summary>
        ExchangeResourceMailboxAdvancedPropertiesDto GetExchangeResourceMailboxAdvancedProperties(int mailboxId);

        /// <summary>
        /// Writes the advanced properties.
        /// </summary>
        UpdateUserAdvancedPropertiesResponseModel UpdateResourceExchangeMailboxAdvancedProperties(UserMailboxAdvancedPropertiesDto input, int mailboxId);

        /// <summary>
        /// Adds an address; -31 when it is used, -35 outside the accepted domains.
        /// </summary>
        int AddResourceMailboxEmailAddresses(AddUserMailboxEmailAddressDto input, int mailboxId);

        /// <summary>
        /// Removes an address; -36 when the mailbox lacks it.
        /// </summary>
        int DeleteResourceMailboxEMailAddresses(DeleteUserMailboxEmailAddressDto input, int mailboxId);

        /// <summary>
        /// Makes an address the primary one; -37 when the mailbox lacks it.
        /// </summary>
        int SetPrimaryResourceMailboxEmailAddress(SetPrimaryEmailAddressDto input, int mailboxId);

        #endregion

        #region Senders, permissions, forwarding, statistics, memberships

        /// <summary>
        /// The users who may send on behalf of the mailbox.
        /// </summary>
        List<ExchangeRecipientDto> GetResourceMailboxSendOnBehalfUsers(int mailboxId);

        /// <summary>
        /// Adds users who may send on behalf of the mailbox.
        /// </summary>
        int AddResourceMailboxSendOnBehalfUsers(ExchangeRecipientListDto recipients, int mailboxId);

        /// <summary>
        /// Removes users who may send on behalf of the mailbox; -40 when one is not there.
        /// </summary>
        int RemoveResourceMailboxSendOnBehalfUsers(ExchangeRecipientListDto recipients, int mailboxId);

        /// <summary>
        /// The senders the mailbox accepts mail from only.
        /// </summary>
        List<ExchangeRecipientDto> GetResourceMailboxAcceptedSenders(int mailboxId);

        /// <summary>
        /// Adds accepted senders.
        /// </summary>
        int AddResourceMailboxAcceptedSenders(ExchangeRecipientListDto recipients, int mailboxId);

        /// <summary>
        /// Removes accepted senders; -41 when one is not there.
        /// </summary>
        int RemoveResourceMailboxAcceptedSenders(ExchangeRecipientListDto recipients, int mailboxId);

        /// <summary>
        /// The senders the mailbox rejects.
        /// </summary>
        List<ExchangeRecipientDto> GetResourceMailboxRejectedSenders(int mailboxId);

        /// <summary>
        /// Adds rejected senders.
        /// </summary>
        int AddResourceMailboxRejectedSenders(ExchangeRecipientListDto recipients, int mailboxId);

        /// <summary>
        /// Removes rejected senders.
        /// </summary>
        int RemoveResourceMailboxRejectedSenders(ExchangeRecipientListDto recipients, int mailboxId);

        /// <summary>
        /// The users with full access to the mailbox.
        /// </summary>
        List<ExchangeRecipientDto> GetFullAccessPermissionUsers(int mailboxId);

        /// <summary>
        /// Gives users full access.
        /// </summary>
        int AddUserFullAccessPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId);

        /// <summary>
        /// Takes full access away; DoesNotExist when a user has none.
        /// </summary>
        int RemoveUserFullAccessPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId);

        /// <summary>
        /// The users who may send as the mailbox.
        /// </summary>
        List<ExchangeRecipientDto> GetSendAsPermissionUsers(int mailboxId);

        /// <summary>
        /// Gives users send-as permission.
        /// </summary>
        int AddUserSendAsPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId);

        /// <summary>
        /// Takes send-as permission away; DoesNotExist when a user has none.
        /// </summary>
        int RemoveUserSendAsPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId);

        /// <summary>
        /// The forwarding of the mailbox.
        /// </summary>
        ExchangeMailboxForwardingDto GetUserForwardingAddress(int mailboxId);

        /// <summary>
        /// Forwards the mailbox to a recipient (none when the address is empty).
        /// </summary>
        int UpdateUserForwardingAddress(BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeMailboxForwardingDto forwarding, int organizationId, int mailboxId);

        /// <summary>
        /// The mailbox's item count, size and last logon.
        /// </summary>
        object GetResourceMailboxStatistics(int mailboxId);

        /// <summary>
        /// The distribution lists the mailbox is a member of.
        /// </summary>
        List<ExchangeRecipientDto> GetMemberships(int mailboxId, int loginUserId);

        /// <summary>
        /// Makes the mailbox a member of the lists.
        /// </summary>
        int AddDistributionListUserMemberships(ExchangeRecipientListDto lists, int organizationId, int mailboxId);

        /// <summary>
        /// Removes the mailbox from the lists; RecipientNotFound when it is not in one.
        /// </summary>
        int RemoveDistributionListUserMemberships(ExchangeRecipientListDto lists, int organizationId, int mailboxId);

        #endregion

        #region Booking (calendar processing)

        /// <summary>
        /// Adds resource delegates.
        /// </summary>
        int AddDelegatesForResourceMailbox(ExchangeResourceDelegatesDto delegates, int mailboxId);

        /// <summary>
        /// Replaces the resource delegates.
        /// </summary>
        int UpdateDelegatesForResourceMailbox(ExchangeResourceDelegatesDto delegates, int mailboxId);

        /// <summary>
        /// Removes resource delegates; RecipientNotFound when one is not there.
        /// </summary>
        int RemoveDelegatesForResourceMailbox(ExchangeResourceDelegatesDto delegates, int mailboxId);

        /// <summary>
        /// The resource delegates.
        /// </summary>
        List<ExchangeRecipientDto> GetDelegatesForResourceMailbox(int mailboxId);

        /// <summary>
        /// Adds users whose in-policy requests are booked.
        /// </summary>
        int AddResourceMailboxBookInPolicyRequest(ExchangeResourceDelegatesDto users, int mailboxId);

        /// <summary>
        /// Removes book-in policy users; -51 when one is not there.
        /// </summary>
        int RemoveResourceMailboxBookInPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId);

        /// <summary>
        /// The book-in policy users.
        /// </summary>
        List<ExchangeRecipientDto> GetResourceBookInPolicyUsers(int mailboxId);

        /// <summary>
        /// Adds users whose in-policy requests await a delegate.
        /// </summary>
        int AddResourceMailboxRequestInPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId);

        /// <summary>
        /// Removes request-in policy users; -53 when one is not there.
        /// </summary>
        int RemoveResourceMailboxRequestInPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId);

        /// <summary>
        /// The request-in policy users.
        /// </summary>
        List<ExchangeRecipientDto> GetResourceRequestInPolicyUsers(int mailboxId);

        /// <summary>
        /// Adds users who may request out of policy.
        /// </summary>
        int AddResourceMailboxOutPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId);

        /// <summary>
        /// Removes out-of-policy users; -56 when one is not there.
        /// </summary>
        int RemoveResourceMailboxOutPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId);

        /// <summary>
        /// The out-of-policy users.
        /// </summary>
        List<ExchangeRecipientDto> GetResourceMailboxOutPolicyUsers(int mailboxId);

        /// <summary>
        /// Writes the booking policy.
        /// </summary>
        int UpdateResourceMaiboxPolicySettings(ResourceMailboxPropertiesDto input, int mailboxId);

        /// <summary>
        /// The booking policy.
        /// </summary>
        ResourceMailboxPropertiesDto GetResourceMaiboxPolicySettings(int mailboxId);

        #endregion
    }
}
