namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Repositories.Interfaces;

    /// <summary>
    /// Office 365 resource (room and equipment) mailboxes: their records in the panel database and their state in the
    /// organisation's Exchange Online. A write is true when Exchange Online took it; a read of an unknown mailbox is
    /// null (a list: empty).
    /// </summary>
    public interface IOffice365ResourceMailboxTransaction
    {
        #region Mailboxes

        /// <summary>
        /// Creates the mailbox (with its account when createAccount) and applies the settings; its id, or -1 when
        /// Exchange Online refuses it.
        /// </summary>
        int AddExchangeResourceMailbox(MailboxDto mailbox, ExchangeGlobalSettingsDto globalSettings, bool createAccount);

        /// <summary>
        /// The mailbox with its settings, or null.
        /// </summary>
        O365ResourceMailboxDto GetOffice365ReourceMailboxById(int mailboxId);

        /// <summary>
        /// One page of the mailboxes; count is the number of all that match.
        /// </summary>
        IEnumerable<O365ResourceMailboxDto> GetAllOfficeResourceMailboxes(O365ResourceMailboxSearchEntity search, out int count);

        /// <summary>
        /// Whether the mailbox exists.
        /// </summary>
        bool ValidateResourceMailbox(int mailboxId);

        /// <summary>
        /// Removes the mailbox from Exchange Online and the panel.
        /// </summary>
        bool DeleteOffice365ResourceMailbox(int mailboxId);

        #endregion

        #region Archive, properties, statistics

        /// <summary>
        /// Enables the archive with its name and quota.
        /// </summary>
        bool AddArchiveResourceMailbox(CreateArchiveMailboxDto archive);

        /// <summary>
        /// The archive.
        /// </summary>
        ArchiveMailboxDto GetArchiveResourceMailboxByMailboxId(int mailboxId);

        /// <summary>
        /// Enables or disables the archive.
        /// </summary>
        void UpdateArchiveResourceMailboxStatus(UpdateArchiveMailboxStatusDto status);

        /// <summary>
        /// Records the database of the archive, refusing nothing.
        /// </summary>
        void UpdateArchiveDatabaseSilent(int mailboxId, string archiveDatabase);

        /// <summary>
        /// Writes the general properties, and the permissions when GlobalSettings.UpdateActiveSyncMailbox is set.
        /// </summary>
        bool UpdateExchResourceMailboxGeneralProperties(ExchangeUserEntity user);

        /// <summary>
        /// Writes the client-access settings of the mailbox ExchangeMailboxId.
        /// </summary>
        void UpdateOffice365ResourceMailboxGlobalSettings(ExchangeGlobalSettingsDto globalSettings);

        /// <summary>
        /// The path of the organisational unit, or null.
        /// </summary>
        string GetOrganizationalUnitPathById(int organizationalUnitId);

        /// <summary>
        /// The item count, size and last logon.
        /// </summary>
        ExchangeMailboxStatisticsDto GetResourceMailboxStatistics(int mailboxId);

        /// <summary>
        /// Writes the booking policy of the mailbox MailboxId.
        /// </summary>
        bool UpdateOffice365ResourceMaiboxPolicySettings(ResourceMailboxGlobalPolicySettingsEntity policy);

        /// <summary>
        /// The booking policy.
        /// </summary>
        ResourceMailboxPropertiesDto GetOffice365ResourceMaiboxPolicySettingsById(int mailboxId);

        #endregion

        #region Senders, permissions, forwarding

        /// <summary>
        /// The users who may send on behalf of the mailbox.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetUserSendOnBehalfUsers(int mailboxId);

        /// <summary>
        /// Adds users who may send on behalf of the mailbox.
        /// </summary>
        bool AddResourceMailboxSendOnBehalfUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// Removes users who may send on behalf of the mailbox.
        /// </summary>
        bool RemoveResourceMailboxSendOnBehalfUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The senders the mailbox accepts mail from only.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetOffice365ResourceMailboxAcceptedSenders(int mailboxId);

        /// <summary>
        /// Adds accepted senders.
        /// </summary>
        bool AddResourceMailboxAcceptedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// Removes accepted senders.
        /// </summary>
        bool RemoveResourceMailboxAcceptedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The senders the mailbox rejects.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetOffice365ResourceMailboxRejectedSenders(int mailboxId);

        /// <summary>
        /// Adds rejected senders.
        /// </summary>
        bool AddResourceMailboxRejectedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// Removes rejected senders.
        /// </summary>
        bool RemoveResourceMailboxRejectedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The users with full access.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetUserFullAccessPermissions(int mailboxId);

        /// <summary>
        /// Gives users full access.
        /// </summary>
        bool AddResourceMailboxFullAccessPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members);

        /// <summary>
        /// Takes full access away.
        /// </summary>
        bool RemoveResourceMailboxFullAccessPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members);

        /// <summary>
        /// The users who may send as the mailbox.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetUserSendAsPermissions(int mailboxId);

        /// <summary>
        /// Gives users send-as permission.
        /// </summary>
        bool AddResourceMailboxSendAsPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members);

        /// <summary>
        /// Takes send-as permission away.
        /// </summary>
        bool RemoveResourceMailboxSendAsPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members);

        /// <summary>
        /// The forwarding of the mailbox.
        /// </summary>
        ExchangeMailboxForwardingDto GetUserForwardingAddress(int mailboxId);

        /// <summary>
        /// Forwards the mailbox to ForwardingAddress (none when it is empty).
        /// </summary>
        bool UpdateUserForwardingAddress(ExchangeUserEntity forwarding, int mailboxId);

        #endregion

        #region Booking lists and memberships

        /// <summary>
        /// Adds resource delegates.
        /// </summary>
        bool AddResourceMailboxDelegates(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The resource delegates.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetDelegatesForResourceMailbox(int mailboxId);

        /// <summary>
        /// Removes resource delegates.
        /// </summary>
        bool RemoveResourceMailboxDelegates(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// Adds users whose in-policy requests are booked.
        /// </summary>
        bool AddResourceMailboxBookInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The book-in policy users.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetResourceMailboxBookInPolicyUsers(int mailboxId);

        /// <summary>
        /// Removes book-in policy users.
        /// </summary>
        bool RemoveResourceMailboxBookInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// Adds users whose in-policy requests await a delegate.
        /// </summary>
        bool AddResourceMailboxRequestInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The request-in policy users.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetResourceMailboxRequestInPolicyUsers(int mailboxId);

        /// <summary>
        /// Removes request-in policy users.
        /// </summary>
        bool RemoveResourceMailboxRequestInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// Adds users who may request out of policy.
        /// </summary>
        bool AddResourceMailboxRequestOutPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The out-of-policy users.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetResourceMailboxOutPolicyUsers(int mailboxId);

        /// <summary>
        /// Removes out-of-policy users.
        /// </summary>
        bool RemoveResourceMailboxOutPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members);

        /// <summary>
        /// The distribution lists the mailbox is a member of.
        /// </summary>
        IEnumerable<ExchangeRecipientDto> GetMembershipsOfMailbox(int mailboxId);

        /// <summary>
        /// Makes the mailbox a member of the lists.
        /// </summary>
        bool AddResourceMailboxToList(int mailboxId, IEnumerable<ExchangeRecipientDto> lists);

        /// <summary>
        /// Removes the mailbox from the lists.
        /// </summary>
        bool RemoveResourceMailboxFromList(int mailboxId, IEnumerable<ExchangeRecipientDto> lists);

        #endregion
    }
}
