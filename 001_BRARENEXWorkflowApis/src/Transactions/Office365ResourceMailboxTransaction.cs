/*
 * Creates resource mailboxes in the organisation's tenant from ExchangeStandIn.Instance and then
 * records them in exchange_recipients and o365_mailbox_email_addresses. Reads join the table row
 * with properties fetched through the injected IOffice365MailboxTransaction. Almost every other
 * member passes straight on to ExchangeResourceMailboxTransaction and turns its integer result
 * into a bool by comparing it with 0. Member lists go in through Recipients, where a null list
 * becomes an empty one. List results come back through Listed, where null becomes an empty list.
 * The static fragments MailboxColumns and Resources of that class build the SQL for the single and
 * paged reads.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using BRARENEX.Common.Provisioning.Dtos.Exchange;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Repositories.Interfaces;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;
    using ExchangeMailboxForwardingDto = BRARENEX.Workflow.Apis.Models.Exchange.ExchangeMailboxForwardingDto;
    using Mailboxes = ExchangeResourceMailboxTransaction;

    /// <summary>
    /// Office 365 resource mailboxes: rows of exchange_recipients (room and equipment mailboxes without an Exchange
    /// server) of an organisation whose Exchange Online is the organisation's tenant of the Exchange stand-in; the
    /// calls on a mailbox are the Exchange resource mailbox transaction's.
    /// </summary>
    public class Office365ResourceMailboxTransaction : ServicesBaseTransaction, IOffice365ResourceMailboxTransaction
    {
        /// <summary>
        /// This is a separate instance from the one inside the injected mailbox transaction. The
        /// Mailboxes alias also supplies the SQL fragments used below.
        /// </summary>
        private readonly Mailboxes _exchange = new Mailboxes();
        /// <summary>
        /// Only GetOffice365ReourceMailboxById uses this, and only after a row has been found.
        /// </summary>
        private readonly IOffice365MailboxTransaction _mailboxTransaction;

        /// <summary>
        /// The transaction over the mailbox properties that the reads share.
        /// </summary>
        public Office365ResourceMailboxTransaction(IOffice365MailboxTransaction mailboxTransaction)
        {
            // It is stored as given, with no null check.
            _mailboxTransaction = mailboxTransaction;
        }

        #region Mailboxes

        /// <inheritdoc />
        public int AddExchangeResourceMailbox(MailboxDto mailbox, ExchangeGlobalSettingsDto globalSettings, bool createAccount)
        {
            // Any recipient type other than EquipmentMailbox, compared without regard to case and
            // including null, becomes RoomMailbox. For example, "equipmentmailbox" gives
            // EquipmentMailbox and "Room" gives RoomMailbox.
            var type = "EquipmentMailbox".Equals(mailbox.RecipientType, StringComparison.OrdinalIgnoreCase) ? RecipientType.EquipmentMailbox : RecipientType.RoomMailbox;
            // SamAccountName is used both as the alias for every tenant call and as the stored
            // sam_account_name.
            var alias = mailbox.SamAccountName;
            try
            {
                // An account is added only when it is requested, the alias is not blank and no
                // account with that alias exists, so repeating the call reuses the existing
                // account.
                if (createAccount && !string.IsNullOrWhiteSpace(alias) && ExchangeStandIn.Instance.FindAccount(alias) == null)
                {
                    // The account is tied to the mailbox's organisation and display name.
                    ExchangeStandIn.Instance.AddAccount(mailbox.OrganizationId, alias, mailbox.DisplayName);
                }

                // All Exchange work comes before any insert, so an ExchangeException raised up to
                // the Set call returns -1 with no row written.
                var tenant = ExchangeStandIn.Instance.Tenant(mailbox.OrganizationId);
                // The recipient returned here supplies the display name and primary SMTP address
                // that get stored.
                var recipient = tenant.NewRecipient(type, alias, mailbox.DisplayName);
                // An empty permission list is sent as null, the same as a missing one. A null
                // globalSettings sends a null ActiveSync policy.
                tenant.Set(alias, new { globalSettings?.ActiveSyncMailboxPolicy, MailboxPermissions = mailbox.MailboxPermissions?.Count > 0 ? mailbox.MailboxPermissions : null });
                // recipient_type is stored as the enum name, for example RoomMailbox. The insert
                // returns the new recipient_id.
                var mailboxId = Db.ExecuteScalar<int>(
                    "insert into exchange_recipients (organization_id, recipient_type, sam_account_name, display_name, email_address) " +
                    "values (@OrganizationId, @type, @alias, @DisplayName, @address) returning recipient_id",
                    new { mailbox.OrganizationId, type = type.ToString(), alias, recipient.DisplayName, address = recipient.PrimarySmtpAddress });
                // The primary address is recorded at creation, so the address list starts with
                // that address marked primary.
                Db.Execute("insert into o365_mailbox_email_addresses (recipient_id, email_address, is_primary) values (@mailboxId, @address, true)", new { mailboxId, address = recipient.PrimarySmtpAddress });
                // The new recipient_id doubles as the mailbox id for every other call in this
                // class.
                return mailboxId;
            }
            catch (ExchangeException)
            {
                // -1 reports an Exchange failure. Other exceptions, including database errors,
                // pass to the caller.
                return -1;
            }
        }

        /// <inheritdoc />
        public O365ResourceMailboxDto GetOffice365ReourceMailboxById(int mailboxId)
        {
            // The recipient_id condition is appended to Resources. An unknown id gives null, and
            // the Exchange read is then skipped.
            var mailbox = Db.QueryFirstOrDefault<O365ResourceMailboxDto>("select " + Mailboxes.MailboxColumns + Mailboxes.Resources + " and recipient_id = @mailboxId", new { mailboxId });
            // This reads the user and global settings from the tenant for the same mailbox id.
            var settings = mailbox == null ? null : _mailboxTransaction.GetOffice365MailboxUserGeneralPropertiesById(mailboxId);
            // When settings come back, the global settings always replace the row's.
            if (settings != null)
            {
                mailbox.GlobalSettings = settings.GlobalSettings;
                // Permissions from Exchange win only when Exchange returns a list; otherwise the
                // row's value is kept.
                mailbox.MailboxPermissions = settings.MailboxPermissions ?? mailbox.MailboxPermissions;
            }

            return mailbox;
        }

        /// <inheritdoc />
        public IEnumerable<O365ResourceMailboxDto> GetAllOfficeResourceMailboxes(O365ResourceMailboxSearchEntity search, out int count)
        {
            // A null search becomes a default entity, so its null filters match every resource
            // mailbox.
            search = search ?? new O365ResourceMailboxSearchEntity();
            // Each filter is skipped when its parameter is null; the casts give PostgreSQL a type
            // for a null parameter. SearchText is matched without regard to case anywhere in the
            // space-joined alias, display name and address. For example, alias "room" with display
            // name "1st floor" matches "room 1". Rows are keyed by recipient_id.
            var page = QueryPage<O365ResourceMailboxDto>(
                Mailboxes.MailboxColumns,
                Mailboxes.Resources + " and (@OrganizationId::integer is null or organization_id = @OrganizationId) " +
                "and (@SearchText::text is null or concat_ws(' ', sam_account_name, display_name, email_address) ilike '%' || @SearchText || '%')",
                "recipient_id", search, new { search.OrganizationId, search.SearchText });
            // count comes from the page's TotalRecords, not from the number of items returned.
            count = page.TotalRecords;
            return page.Items;
        }

        /// <inheritdoc />
        public bool ValidateResourceMailbox(int mailboxId) => _exchange.GetExchangResourceMailbox(mailboxId) != null;

        /// <inheritdoc />
        public bool DeleteOffice365ResourceMailbox(int mailboxId) => _exchange.DeleteResourceMailboxOnExchange(mailboxId) == 0;

        #endregion

        #region Archive, properties, statistics

        /// <inheritdoc />
        public bool AddArchiveResourceMailbox(CreateArchiveMailboxDto archive) => _exchange.CreateResourceArchiveMailbox(Mapper.Map<MailboxArchiveDto>(archive)) == 0;

        /// <inheritdoc />
        public ArchiveMailboxDto GetArchiveResourceMailboxByMailboxId(int mailboxId) => _exchange.Read(mailboxId, (tenant, alias) => tenant.Read<ArchiveMailboxDto>(alias));

        /// <inheritdoc />
        public void UpdateArchiveResourceMailboxStatus(UpdateArchiveMailboxStatusDto status) => _exchange.UpdateResourceArchiveMailboxStatusSettings(status);

        /// <inheritdoc />
        public void UpdateArchiveDatabaseSilent(int mailboxId, string archiveDatabase) =>
            _exchange.OnMailbox(mailboxId, (tenant, alias) => tenant.Set(alias, new { ArchiveDatabase = archiveDatabase }));

        /// <inheritdoc />
        public bool UpdateExchResourceMailboxGeneralProperties(ExchangeUserEntity user)
        {
            // Permissions are sent only when the general update returned 0 and GlobalSettings asks
            // for an ActiveSync update. With null settings or the flag unset, the result is just
            // that of the general update.
            return _exchange.UpdateResourceExchangeMailbox(user, user.MailboxId) == 0
                && (user.GlobalSettings?.UpdateActiveSyncMailbox != true || _exchange.OnMailbox(user.MailboxId, (tenant, alias) => tenant.Set(alias, new { user.MailboxPermissions })) == 0);
        }

        /// <inheritdoc />
        public void UpdateOffice365ResourceMailboxGlobalSettings(ExchangeGlobalSettingsDto globalSettings) =>
            _exchange.OnMailbox(globalSettings.ExchangeMailboxId, (tenant, alias) => tenant.Set(alias, new { globalSettings.ActiveSyncMailboxPolicy }));

        /// <inheritdoc />
        public string GetOrganizationalUnitPathById(int organizationalUnitId)
        {
            // Returns null for an unknown unit id.
            return Db.QueryFirstOrDefault<string>("select ou_path from organizational_units where organizational_unit_id = @organizationalUnitId", new { organizationalUnitId });
        }

        /// <inheritdoc />
        public ExchangeMailboxStatisticsDto GetResourceMailboxStatistics(int mailboxId) => _exchange.Read(mailboxId, (tenant, alias) => tenant.Read<ExchangeMailboxStatisticsDto>(alias));

        /// <inheritdoc />
        public bool UpdateOffice365ResourceMaiboxPolicySettings(ResourceMailboxGlobalPolicySettingsEntity policy) => _exchange.UpdateResourceMaiboxPolicySettings(policy, policy.MailboxId) == 0;

        /// <inheritdoc />
        public ResourceMailboxPropertiesDto GetOffice365ResourceMaiboxPolicySettingsById(int mailboxId) => _exchange.GetResourceMaiboxPolicySettings(mailboxId);

        #endregion

        #region Senders, permissions, forwarding

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetUserSendOnBehalfUsers(int mailboxId) => Listed(_exchange.GetResourceMailboxSendOnBehalfUsers(mailboxId));

        /// <inheritdoc />
        public bool AddResourceMailboxSendOnBehalfUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddResourceMailboxSendOnBehalfUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public bool RemoveResourceMailboxSendOnBehalfUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveResourceMailboxSendOnBehalfUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetOffice365ResourceMailboxAcceptedSenders(int mailboxId) => Listed(_exchange.GetResourceMailboxAcceptedSenders(mailboxId));

        /// <inheritdoc />
        public bool AddResourceMailboxAcceptedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddResourceMailboxAcceptedSenders(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public bool RemoveResourceMailboxAcceptedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveResourceMailboxAcceptedSenders(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetOffice365ResourceMailboxRejectedSenders(int mailboxId) => Listed(_exchange.GetResourceMailboxRejectedSenders(mailboxId));

        /// <inheritdoc />
        public bool AddResourceMailboxRejectedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddResourceMailboxRejectedSenders(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public bool RemoveResourceMailboxRejectedSenders(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveResourceMailboxRejectedSenders(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetUserFullAccessPermissions(int mailboxId) => Listed(_exchange.GetFullAccessPermissionUsers(mailboxId));

        /// <inheritdoc />
        public bool AddResourceMailboxFullAccessPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members) => _exchange.AddUserFullAccessPermission(Recipients(members), 0, mailboxId) == 0;

        /// <inheritdoc />
        public bool RemoveResourceMailboxFullAccessPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members) => _exchange.RemoveUserFullAccessPermission(Recipients(members), 0, mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetUserSendAsPermissions(int mailboxId) => Listed(_exchange.GetSendAsPermissionUsers(mailboxId));

        /// <inheritdoc />
        public bool AddResourceMailboxSendAsPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members) => _exchange.AddUserSendAsPermission(Recipients(members), 0, mailboxId) == 0;

        /// <inheritdoc />
        public bool RemoveResourceMailboxSendAsPermission(int mailboxId, IEnumerable<ExchangeRecipientEntity> members) => _exchange.RemoveUserSendAsPermission(Recipients(members), 0, mailboxId) == 0;

        /// <inheritdoc />
        public ExchangeMailboxForwardingDto GetUserForwardingAddress(int mailboxId) => _exchange.GetUserForwardingAddress(mailboxId);

        /// <inheritdoc />
        public bool UpdateUserForwardingAddress(ExchangeUserEntity forwarding, int mailboxId)
        {
            // Only the forwarding address and the deliver-and-forward flag are copied. The target
            // type is written out in full because a Models DTO with the same name is imported
            // through the alias.
            var target = new BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeMailboxForwardingDto { ForwardingAddress = forwarding.ForwardingAddress, DeliverToMailboxAndForward = forwarding.DeliverToMailboxAndForward };
            // As with the permission calls, 0 is passed beside mailboxId, and only a 0 result
            // returns true.
            return _exchange.UpdateUserForwardingAddress(target, 0, mailboxId) == 0;
        }

        #endregion

        #region Booking lists and memberships

        /// <inheritdoc />
        public bool AddResourceMailboxDelegates(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddDelegatesForResourceMailbox(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetDelegatesForResourceMailbox(int mailboxId) => Listed(_exchange.GetDelegatesForResourceMailbox(mailboxId));

        /// <inheritdoc />
        public bool RemoveResourceMailboxDelegates(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveDelegatesForResourceMailbox(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public bool AddResourceMailboxBookInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddResourceMailboxBookInPolicyRequest(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetResourceMailboxBookInPolicyUsers(int mailboxId) => Listed(_exchange.GetResourceBookInPolicyUsers(mailboxId));

        /// <inheritdoc />
        public bool RemoveResourceMailboxBookInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveResourceMailboxBookInPolicyUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public bool AddResourceMailboxRequestInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddResourceMailboxRequestInPolicyUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetResourceMailboxRequestInPolicyUsers(int mailboxId) => Listed(_exchange.GetResourceRequestInPolicyUsers(mailboxId));

        /// <inheritdoc />
        public bool RemoveResourceMailboxRequestInPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveResourceMailboxRequestInPolicyUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public bool AddResourceMailboxRequestOutPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.AddResourceMailboxOutPolicyUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetResourceMailboxOutPolicyUsers(int mailboxId) => Listed(_exchange.GetResourceMailboxOutPolicyUsers(mailboxId));

        /// <inheritdoc />
        public bool RemoveResourceMailboxOutPolicyUsers(int mailboxId, IEnumerable<ExchangeRecipientDto> members) => _exchange.RemoveResourceMailboxOutPolicyUsers(Recipients(members), mailboxId) == 0;

        /// <inheritdoc />
        public IEnumerable<ExchangeRecipientDto> GetMembershipsOfMailbox(int mailboxId) => Listed(_exchange.GetMemberships(mailboxId, 0));

        /// <inheritdoc />
        public bool AddResourceMailboxToList(int mailboxId, IEnumerable<ExchangeRecipientDto> lists) => _exchange.AddDistributionListUserMemberships(Recipients(lists), 0, mailboxId) == 0;

        /// <inheritdoc />
        public bool RemoveResourceMailboxFromList(int mailboxId, IEnumerable<ExchangeRecipientDto> lists) => _exchange.RemoveDistributionListUserMemberships(Recipients(lists), 0, mailboxId) == 0;

        #endregion

        /// <summary>
        /// The recipients by the first of their address, user name, name or display name.
        /// </summary>
        private static ExchangeResourceDelegatesDto Recipients(IEnumerable<ExchangeRecipientDto> members) => new ExchangeResourceDelegatesDto
        {
            RecipientName = (members ?? Enumerable.Empty<ExchangeRecipientDto>()).Select(m => m.EmailAddress ?? m.UserName ?? m.Name ?? m.DisplayName).ToList()
        };

        /// <summary>
        /// The list, empty when the mailbox is unknown.
        /// </summary>
        private static IEnumerable<ExchangeRecipientDto> Listed(List<ExchangeRecipientDto> list) => list ?? new List<ExchangeRecipientDto>();
    }
}
