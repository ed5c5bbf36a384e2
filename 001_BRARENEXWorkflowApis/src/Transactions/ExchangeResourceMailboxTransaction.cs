/*
 * Room and equipment mailboxes exist both as exchange_recipients rows and as recipients in the
 * organisation's tenant. Nearly every operation goes through OnMailbox or Read. These load the row
 * by mailbox id, take its organisation's tenant and its sam_account_name as the alias, and run one
 * tenant call. OnMailbox turns a failure into a negated status code; Read turns it into null.
 * Methods that also store data run the tenant call first and pass its result into the SQL guard
 * "@result = 0", so a row changes only after the tenant accepted the change. The list operations
 * differ only in the list name and the code returned for a missing entry.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;
    using BRARENEX.Common.Constants;
    using BRARENEX.Common.Provisioning.Dtos.Exchange;
    using BRARENEX.Common.Provisioning.Dtos.User;
    using BRARENEX.Provisioning.Endpoints.Exchange;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;
    using ExchangeMailboxForwardingDto = BRARENEX.Workflow.Apis.Models.Exchange.ExchangeMailboxForwardingDto;
    using ExchangeRecipientListDto = BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeRecipientListDto;
    using Status = BRARENEX.Provisioning.Endpoints.Exchange.ExchangeUserMailboxProvisioningStatus;

    /// <summary>
    /// Resource mailboxes: their records in exchange_recipients and their state in the organisation's Exchange.
    /// </summary>
    public class ExchangeResourceMailboxTransaction : ServicesBaseTransaction, IExchangeResourceMailboxTransaction
    {
        /// <summary>
        /// The columns of a mailbox record (ExgMailboxDto).
        /// </summary>
        internal const string MailboxColumns = "recipient_id as mailbox_id, organization_id, exg_server_id, sam_account_name, display_name, email_address, recipient_type, is_disabled";

        /// <summary>
        /// Begins with a space and "from" so it can follow MailboxColumns directly. Because it
        /// already holds the WHERE clause, every added condition must start with "and". Only room
        /// and equipment rows match, so the id of any other recipient type is treated as unknown.
        /// </summary>
        internal const string Resources = " from exchange_recipients r where recipient_type in ('RoomMailbox', 'EquipmentMailbox')";
        /// <summary>
        /// Default for all three codes of OnMailbox and the not-on-list code for rejected senders.
        /// Like every code here, it is returned negated.
        /// </summary>
        private const int Failed = (int)Status.FailToUpdateAssociatedEmailAddress;
        /// <summary>
        /// Characters IsValidExchangeMailbox refuses anywhere in an account name.
        /// </summary>
        private static readonly char[] InvalidAccountCharacters = "\"/\\[]:;|=,+*?<>@".ToCharArray();

        #region Mailboxes

        /// <inheritdoc />
        public bool IsValidExchangeMailbox(string samAccountName)
        {
            // A name is valid only with at most 20 characters, no leading or trailing whitespace
            // and none of the refused characters. "room 1" passes, while " room1" and "room@1"
            // fail. A null name throws rather than returning false.
            return samAccountName.Length <= 20 && samAccountName.Trim() == samAccountName && samAccountName.IndexOfAny(InvalidAccountCharacters) < 0;
        }

        /// <inheritdoc />
        public bool IsUserExist(string samAccountName)
        {
            // The lookup runs on ExchangeStandIn.Instance itself, not on one organisation's
            // tenant, and takes no organization id.
            return ExchangeStandIn.Instance.FindAccount(samAccountName) != null;
        }

        /// <inheritdoc />
        public int AddExchangeResourceMailbox(ExchangeResourceMailboxDto input, UserExchangeServerDto exchangeServer)
        {
            // The server role must belong to the same organisation as the mailbox. Otherwise the
            // method returns -11 before the licence is read.
            if (!Db.ExecuteScalar<bool>("select exists (select 1 from exchange_server_roles where server_role_id = @ExgServerId and organization_id = @OrganizationId)", exchangeServer))
            {
                return -11;
            }

            // Reads the organisation's licence: its edition, limit and whether its expiry has
            // passed. "used" counts every recipient of the organisation whose type ends in
            // "Mailbox", not only room and equipment mailboxes.
            var licence = Db.QueryFirstOrDefault<dynamic>(
                "select edition_name, mailbox_limit, expiry_date < now() as expired, (select count(*) from exchange_recipients r where r.organization_id = l.organization_id and r.recipient_type like '%Mailbox') as used " +
                "from exchange_licenses l where organization_id = @OrganizationId", exchangeServer);
            // The checks run in a fixed order and the first failure decides the code: no licence
            // or no edition gives -5, expired -4, no limit -7, limit reached -6.
            if (licence == null || licence.edition_name == null)
            {
                return -5;
            }

            if (licence.expired)
            {
                return -4;
            }

            if (licence.mailbox_limit == null)
            {
                return -7;
            }

            // With a limit of 10 and 10 mailboxes counted, the result is -6. With 9 counted,
            // creation goes ahead and the count becomes 10.
            if (licence.used >= licence.mailbox_limit)
            {
                return -6;
            }

            // Any other value, including null, becomes a room mailbox; "equipmentmailbox" still
            // matches because the comparison ignores case.
            var type = "EquipmentMailbox".Equals(input.RecipientType, StringComparison.OrdinalIgnoreCase) ? RecipientType.EquipmentMailbox : RecipientType.RoomMailbox;
            try
            {
                // The tenant creates the recipient first. The row stores the display name and
                // primary SMTP address the tenant returns, not the ones sent in.
                var recipient = Tenant(exchangeServer.OrganizationId).NewRecipient(type, exchangeServer.SamAccountName, exchangeServer.DisplayName);
                // On success the method returns the new recipient_id instead of a status code.
                return Db.ExecuteScalar<int>(
                    "insert into exchange_recipients (organization_id, recipient_type, sam_account_name, display_name, email_address, exg_server_id) " +
                    "values (@OrganizationId, @type, @SamAccountName, @DisplayName, @address, @ExgServerId) returning recipient_id",
                    new { exchangeServer.OrganizationId, type = type.ToString(), exchangeServer.SamAccountName, recipient.DisplayName, address = recipient.PrimarySmtpAddress, exchangeServer.ExgServerId });
            }
            catch (ExchangeException)
            {
                // A refused creation writes no row.
                return -1;
            }
        }

        /// <inheritdoc />
        public ExchangeResourceMailboxDto GetExchangResourceMailbox(int mailboxId)
        {
            // Null for an unknown id or a row of another recipient type; OnMailbox and Read build
            // on this.
            return Db.QueryFirstOrDefault<ExchangeResourceMailboxDto>("select " + MailboxColumns + Resources + " and recipient_id = @mailboxId", new { mailboxId });
        }

        /// <inheritdoc />
        public List<ExchangeResourceMailboxDto> GetAllExchangeResourceMailboxs(ExchangeResourceMailboxSearchDto search, int loginUserId)
        {
            // A null search becomes an empty one, so the method still lists accessible mailboxes.
            search = search ?? new ExchangeResourceMailboxSearchDto();
            // count(*) over () puts the total number of matches, counted before limit and offset,
            // on every returned row. The offset is (CurrentPage − 1) × PageSize, clamped at 0:
            // page 3 of size 20 skips 40 rows, and page 0 or 1 skips none. The casts type null
            // filters so they can be skipped.
            return Db.Query<ExchangeResourceMailboxDto>(
                "select " + MailboxColumns + ", count(*) over () as total_records" + Resources + " and can_access_organization(organization_id, @loginUserId) " +
                "and (@OrganizationId::integer is null or organization_id = @OrganizationId) " +
                "and (@SearchText::text is null or concat_ws(' ', sam_account_name, display_name, email_address) ilike '%' || @SearchText || '%') " +
                "order by recipient_id limit @PageSize offset @Offset",
                new { loginUserId, search.OrganizationId, search.SearchText, search.PageSize, Offset = Math.Max(search.CurrentPage - 1, 0) * search.PageSize });
        }

        /// <inheritdoc />
        public int UpdateEnableDisableExchangeResourceMailbox(int mailboxId, ExgMailboxEnableDisableDto input)
        {
            // The tenant receives Enabled, the inverse of IsDisabled.
            var result = OnMailbox(mailboxId, (tenant, alias) => tenant.Set(alias, new { Enabled = !input.IsDisabled }));
            // When the tenant call failed, result is nonzero and no row matches, so is_disabled
            // changes only after the tenant changed.
            Db.Execute("update exchange_recipients set is_disabled = @IsDisabled where recipient_id = @mailboxId and @result = 0", new { input.IsDisabled, mailboxId, result });
            return result;
        }

        /// <inheritdoc />
        public int DeleteResourceMailboxOnExchange(int mailboxId)
        {
            var result = OnMailbox(mailboxId, (tenant, alias) => tenant.Remove(alias));
            // A row whose alias the tenant no longer knows returns -NoExgMailboxRecordFound
            // instead of -UserNotFound. The method returns before the delete, so the row is kept.
            if (result == -(int)Status.UserNotFound)
            {
                return -(int)Status.NoExgMailboxRecordFound;
            }

            // The row is removed only after the tenant removal succeeded; any other failure also
            // keeps it.
            Db.Execute("delete from exchange_recipients where recipient_id = @mailboxId and @result = 0", new { mailboxId, result });
            return result;
        }

        #endregion

        #region Archive

        /// <inheritdoc />
        public int CreateResourceArchiveMailbox(MailboxArchiveDto archive)
        {
            // Enables the archive and then sets its name and quota. A Duplicate refusal gives
            // -AlreadyExist, any other unlisted refusal gives -FailToCreate.
            return OnMailbox(archive.MailboxId, (tenant, alias) =>
            {
                tenant.SetArchive(alias, true);
                tenant.Set(alias, new { archive.ArchiveName, archive.ArchiveQuota });
            }, duplicate: (int)Status.AlreadyExist, failure: (int)Status.FailToCreate);
        }

        /// <inheritdoc />
        public MailboxArchiveResponseDto GetArchiveResourceMailboxSettings(int mailboxId)
        {
            // Null both for an unknown mailbox and for a refused read.
            return Read(mailboxId, (tenant, alias) => tenant.Read<MailboxArchiveResponseDto>(alias));
        }

        /// <inheritdoc />
        public int UpdateResourceArchiveMailboxSettings(MailboxArchiveDto archive)
        {
            return OnMailbox(archive.MailboxId, (tenant, alias) =>
            {
                // The archive must already be enabled. The thrown InvalidOperation error reaches
                // OnMailbox's default branch and returns -FailToUpdateArchivePlan.
                if (!tenant.Get(alias).ArchiveEnabled)
                {
                    throw new ExchangeException(ExchangeError.InvalidOperation, "The archive is disabled.");
                }

                tenant.Set(alias, new { archive.ArchiveName, archive.ArchiveQuota });
            }, failure: (int)Status.FailToUpdateArchivePlan);
        }

        /// <inheritdoc />
        public int UpdateResourceArchiveMailboxStatusSettings(UpdateArchiveMailboxStatusDto status)
        {
            // Enables the archive when IsDisabledArchiveMailbox is false and disables it
            // otherwise. A Duplicate refusal gives -FailToEnableArchivePlan, any other unlisted
            // refusal gives -FailToDisableArchivePlan.
            return OnMailbox(status.ExchangeMailboxId, (tenant, alias) => tenant.SetArchive(alias, !status.IsDisabledArchiveMailbox),
                duplicate: (int)Status.FailToEnableArchivePlan, failure: (int)Status.FailToDisableArchivePlan);
        }

        #endregion

        #region Properties and addresses

        /// <inheritdoc />
        public int UpdateResourceExchangeMailbox(UpdateUserGeneralPropertiesDto input, int mailboxId)
        {
            // The pattern "is int state" fails on null, when there is no such mailbox or no state.
            // The check is then skipped and OnMailbox reports the missing record. Only a known
            // state other than Active returns -4.
            if (Db.ExecuteScalar<int?>("select o.state_id from organizations o join exchange_recipients r on r.organization_id = o.organization_id where r.recipient_id = @mailboxId", new { mailboxId })
                is int state && state != (int)Enums.OrganizationStates.Active)
            {
                return -4;
            }

            var result = OnMailbox(mailboxId, (tenant, alias) => tenant.Set(alias, new { input.DisplayName, input.Department, input.Office, input.Notes }));
            // Only the display name and server id are stored locally, each kept by coalesce when
            // null. The update runs only when the tenant call returned 0.
            Db.Execute(
                "update exchange_recipients set display_name = coalesce(@DisplayName, display_name), exg_server_id = coalesce(@ExgServerId, exg_server_id) where recipient_id = @mailboxId and @result = 0",
                new { input.DisplayName, input.ExgServerId, mailboxId, result });
            return result;
        }

        /// <inheritdoc />
        public ExchangeResourceGeneralPropertiesDto GetExchangeResourceMailboxGeneralProperties(int mailboxId)
        {
            var properties = Read(mailboxId, (tenant, alias) => tenant.Read<ExchangeResourceGeneralPropertiesDto>(alias));
            if (properties != null)
            {
                // Read returned a value, so the row existed a moment earlier. The server id comes
                // from the database, since the tenant read does not supply it.
                properties.ExgServerId = GetExchangResourceMailbox(mailboxId).ExgServerId;
            }

            return properties;
        }

        /// <inheritdoc />
        public ExchangeResourceMailboxAdvancedPropertiesDto GetExchangeResourceMailboxAdvancedProperties(int mailboxId)
        {
            return Read(mailboxId, (tenant, alias) => tenant.Read<ExchangeResourceMailboxAdvancedPropertiesDto>(alias));
        }

        /// <inheritdoc />
        public UpdateUserAdvancedPropertiesResponseModel UpdateResourceExchangeMailboxAdvancedProperties(UserMailboxAdvancedPropertiesDto input, int mailboxId)
        {
            var result = OnMailbox(mailboxId, (tenant, alias) => tenant.Set(alias, input));
            // Every nonzero code, whatever its cause, reports the same not-found message.
            return new UpdateUserAdvancedPropertiesResponseModel { IsSuccessful = result == 0, ReturnMesage = result == 0 ? string.Empty : BRARENEX.Common.Resources.Messages.ExgMbxNotFound };
        }

        /// <inheritdoc />
        public int AddResourceMailboxEmailAddresses(AddUserMailboxEmailAddressDto input, int mailboxId)
        {
            // A duplicate address returns -31. An address outside the accepted domains returns -35
            // through OnMailbox.
            return OnMailbox(mailboxId, (tenant, alias) => tenant.AddAddress(alias, input.EmailAddress), duplicate: 31);
        }

        /// <inheritdoc />
        public int DeleteResourceMailboxEMailAddresses(DeleteUserMailboxEmailAddressDto input, int mailboxId)
        {
            // An address the mailbox does not have returns -36.
            return OnMailbox(mailboxId, (tenant, alias) => tenant.RemoveAddress(alias, input.EmailAddress), notInList: 36);
        }

        /// <inheritdoc />
        public int SetPrimaryResourceMailboxEmailAddress(SetPrimaryEmailAddressDto input, int mailboxId)
        {
            var result = OnMailbox(mailboxId, (tenant, alias) => tenant.SetPrimaryAddress(alias, input.EmailAddress), notInList: 37);
            // The stored email_address follows the new primary address only when the tenant
            // accepted it.
            Db.Execute("update exchange_recipients set email_address = @EmailAddress where recipient_id = @mailboxId and @result = 0", new { input.EmailAddress, mailboxId, result });
            return result;
        }

        #endregion

        #region Senders, permissions, forwarding, statistics, memberships

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetResourceMailboxSendOnBehalfUsers(int mailboxId) => GetList(mailboxId, ExchangeLists.GrantSendOnBehalfTo);

        /// <inheritdoc />
        public int AddResourceMailboxSendOnBehalfUsers(ExchangeRecipientListDto recipients, int mailboxId) => AddToList(mailboxId, ExchangeLists.GrantSendOnBehalfTo, recipients);

        /// <inheritdoc />
        public int RemoveResourceMailboxSendOnBehalfUsers(ExchangeRecipientListDto recipients, int mailboxId) => RemoveFromList(mailboxId, ExchangeLists.GrantSendOnBehalfTo, recipients, 40);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetResourceMailboxAcceptedSenders(int mailboxId) => GetList(mailboxId, ExchangeLists.AcceptMessagesOnlyFrom);

        /// <inheritdoc />
        public int AddResourceMailboxAcceptedSenders(ExchangeRecipientListDto recipients, int mailboxId) => AddToList(mailboxId, ExchangeLists.AcceptMessagesOnlyFrom, recipients);

        /// <inheritdoc />
        public int RemoveResourceMailboxAcceptedSenders(ExchangeRecipientListDto recipients, int mailboxId) => RemoveFromList(mailboxId, ExchangeLists.AcceptMessagesOnlyFrom, recipients, 41);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetResourceMailboxRejectedSenders(int mailboxId) => GetList(mailboxId, ExchangeLists.RejectMessagesFrom);

        /// <inheritdoc />
        public int AddResourceMailboxRejectedSenders(ExchangeRecipientListDto recipients, int mailboxId) => AddToList(mailboxId, ExchangeLists.RejectMessagesFrom, recipients);

        /// <inheritdoc />
        public int RemoveResourceMailboxRejectedSenders(ExchangeRecipientListDto recipients, int mailboxId) => RemoveFromList(mailboxId, ExchangeLists.RejectMessagesFrom, recipients, Failed);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetFullAccessPermissionUsers(int mailboxId) => GetList(mailboxId, ExchangeLists.FullAccess);

        /// <inheritdoc />
        public int AddUserFullAccessPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId) => AddToList(mailboxId, ExchangeLists.FullAccess, recipients);

        /// <inheritdoc />
        public int RemoveUserFullAccessPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId) =>
            RemoveFromList(mailboxId, ExchangeLists.FullAccess, recipients, (int)Status.DoesNotExist);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetSendAsPermissionUsers(int mailboxId) => GetList(mailboxId, ExchangeLists.SendAs);

        /// <inheritdoc />
        public int AddUserSendAsPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId) => AddToList(mailboxId, ExchangeLists.SendAs, recipients);

        /// <inheritdoc />
        public int RemoveUserSendAsPermission(ExchangeRecipientListDto recipients, int organizationId, int mailboxId) =>
            RemoveFromList(mailboxId, ExchangeLists.SendAs, recipients, (int)Status.DoesNotExist);

        /// <inheritdoc />
        public ExchangeMailboxForwardingDto GetUserForwardingAddress(int mailboxId)
        {
            return Read(mailboxId, (tenant, alias) => tenant.Read<ExchangeMailboxForwardingDto>(alias));
        }

        /// <inheritdoc />
        public int UpdateUserForwardingAddress(BRARENEX.Common.Provisioning.Dtos.Exchange.ExchangeMailboxForwardingDto forwarding, int organizationId, int mailboxId)
        {
            // The tenant gets the forwarding address and whether mail is still delivered to the
            // mailbox. organizationId is not used; the organisation comes from the mailbox row.
            return OnMailbox(mailboxId, (tenant, alias) => tenant.SetForwarding(alias, forwarding.ForwardingAddress, forwarding.DeliverToMailboxAndForward));
        }

        /// <inheritdoc />
        public object GetResourceMailboxStatistics(int mailboxId)
        {
            // Returns an anonymous object with four statistics, or null when the mailbox is
            // unknown or the read is refused.
            return Read(mailboxId, (tenant, alias) =>
            {
                var mailbox = tenant.Get(alias);
                return new { mailbox.DisplayName, mailbox.ItemCount, mailbox.TotalItemSize, mailbox.LastLogonTime };
            });
        }

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetMemberships(int mailboxId, int loginUserId)
        {
            // The tenant's memberships are mapped to ExchangeRecipientDto by AutoMapper.
            // loginUserId plays no part.
            return Read(mailboxId, (tenant, alias) => Mapper.Map<List<ExchangeRecipientDto>>(tenant.MemberOf(alias)));
        }

        /// <inheritdoc />
        public int AddDistributionListUserMemberships(ExchangeRecipientListDto lists, int organizationId, int mailboxId)
        {
            // Here each named list is the target and the mailbox alias is the member. Lists are
            // handled in order, so a refusal on the third list leaves the first two changed and
            // skips the rest.
            return OnMailbox(mailboxId, (tenant, alias) => Names(lists).ForEach(list => tenant.AddToList(list, ExchangeLists.Members, new[] { alias })));
        }

        /// <inheritdoc />
        public int RemoveDistributionListUserMemberships(ExchangeRecipientListDto lists, int organizationId, int mailboxId)
        {
            // A list that does not hold the mailbox returns -RecipientNotFound.
            return OnMailbox(mailboxId, (tenant, alias) => Names(lists).ForEach(list => tenant.RemoveFromList(list, ExchangeLists.Members, new[] { alias })),
                notInList: (int)Status.RecipientNotFound);
        }

        #endregion

        #region Booking (calendar processing)

        /// <inheritdoc />
        public int AddDelegatesForResourceMailbox(ExchangeResourceDelegatesDto delegates, int mailboxId) => AddToList(mailboxId, ExchangeLists.ResourceDelegates, delegates);

        /// <inheritdoc />
        public int UpdateDelegatesForResourceMailbox(ExchangeResourceDelegatesDto delegates, int mailboxId)
        {
            // SetList receives the full set of names, and a null DTO or null names pass an empty
            // list.
            return OnMailbox(mailboxId, (tenant, alias) => tenant.SetList(alias, ExchangeLists.ResourceDelegates, Names(delegates)));
        }

        /// <inheritdoc />
        public int RemoveDelegatesForResourceMailbox(ExchangeResourceDelegatesDto delegates, int mailboxId) =>
            RemoveFromList(mailboxId, ExchangeLists.ResourceDelegates, delegates, (int)Status.RecipientNotFound);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetDelegatesForResourceMailbox(int mailboxId) => GetList(mailboxId, ExchangeLists.ResourceDelegates);

        /// <inheritdoc />
        public int AddResourceMailboxBookInPolicyRequest(ExchangeResourceDelegatesDto users, int mailboxId) => AddToList(mailboxId, ExchangeLists.BookInPolicy, users);

        /// <inheritdoc />
        public int RemoveResourceMailboxBookInPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId) => RemoveFromList(mailboxId, ExchangeLists.BookInPolicy, users, 51);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetResourceBookInPolicyUsers(int mailboxId) => GetList(mailboxId, ExchangeLists.BookInPolicy);

        /// <inheritdoc />
        public int AddResourceMailboxRequestInPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId) => AddToList(mailboxId, ExchangeLists.RequestInPolicy, users);

        /// <inheritdoc />
        public int RemoveResourceMailboxRequestInPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId) => RemoveFromList(mailboxId, ExchangeLists.RequestInPolicy, users, 53);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetResourceRequestInPolicyUsers(int mailboxId) => GetList(mailboxId, ExchangeLists.RequestInPolicy);

        /// <inheritdoc />
        public int AddResourceMailboxOutPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId) => AddToList(mailboxId, ExchangeLists.RequestOutOfPolicy, users);

        /// <inheritdoc />
        public int RemoveResourceMailboxOutPolicyUsers(ExchangeResourceDelegatesDto users, int mailboxId) => RemoveFromList(mailboxId, ExchangeLists.RequestOutOfPolicy, users, 56);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetResourceMailboxOutPolicyUsers(int mailboxId) => GetList(mailboxId, ExchangeLists.RequestOutOfPolicy);

        /// <inheritdoc />
        public int UpdateResourceMaiboxPolicySettings(ResourceMailboxPropertiesDto input, int mailboxId)
        {
            // The whole DTO is handed to the tenant's Set.
            return OnMailbox(mailboxId, (tenant, alias) => tenant.Set(alias, input));
        }

        /// <inheritdoc />
        public ResourceMailboxPropertiesDto GetResourceMaiboxPolicySettings(int mailboxId)
        {
            return Read(mailboxId, (tenant, alias) => tenant.Read<ResourceMailboxPropertiesDto>(alias));
        }

        #endregion

        /// <summary>
        /// The tenant is fetched again for each call.
        /// </summary>
        private static ExchangeTenant Tenant(int organizationId) => ExchangeStandIn.Instance.Tenant(organizationId);

        /// <summary>
        /// A null DTO or null RecipientName becomes an empty list, so tenant list calls never
        /// receive null.
        /// </summary>
        private static List<string> Names(ExchangeRecipientListDto recipients) => recipients?.RecipientName ?? new List<string>();

        /// <summary>
        /// Adds the names to the mailbox's own list. A name already present returns -AlreadyExist
        /// and an unknown recipient -UserNotFound.
        /// </summary>
        private int AddToList(int mailboxId, string list, ExchangeRecipientListDto recipients) =>
            OnMailbox(mailboxId, (tenant, alias) => tenant.AddToList(alias, list, Names(recipients)));

        /// <summary>
        /// The caller chooses the code for a name not on the list. For example, accepted senders
        /// pass 41, so that case returns -41.
        /// </summary>
        private int RemoveFromList(int mailboxId, string list, ExchangeRecipientListDto recipients, int notInList) =>
            OnMailbox(mailboxId, (tenant, alias) => tenant.RemoveFromList(alias, list, Names(recipients)), notInList);

        /// <summary>
        /// Returns null, not an empty list, for an unknown mailbox or a refused read.
        /// </summary>
        private List<ExchangeRecipientDto> GetList(int mailboxId, string list) =>
            Read(mailboxId, (tenant, alias) => Mapper.Map<List<ExchangeRecipientDto>>(tenant.GetList(alias, list)));

        /// <summary>
        /// Runs the call on the mailbox in its organisation's Exchange: 0, -NoExgMailboxRecord when the record is unknown,
        /// else the refusal as a negated code (an unknown recipient: UserNotFound; already on a list: AlreadyExist;
        /// outside the accepted domains: 35; not on a list, a duplicate, another refusal: the codes given).
        /// </summary>
        internal int OnMailbox(int mailboxId, Action<ExchangeTenant, string> call, int notInList = Failed, int duplicate = Failed, int failure = Failed)
        {
            // Lookup goes through GetExchangResourceMailbox, so only room and equipment rows
            // qualify.
            var mailbox = GetExchangResourceMailbox(mailboxId);
            if (mailbox == null)
            {
                // Returned before any tenant is fetched.
                return -(int)Status.NoExgMailboxRecord;
            }

            try
            {
                // The row's sam_account_name is the alias for every tenant call.
                call(Tenant(mailbox.OrganizationID), mailbox.SamAccountName);
                return 0;
            }
            catch (ExchangeException e)
            {
                // Only ExchangeException is caught. Any other exception from the tenant or the
                // mapping leaves the method.
                switch (e.Error)
                {
                    // NotFound always gives -UserNotFound, whatever codes the caller passed.
                    // DeleteResourceMailboxOnExchange relies on this to spot a mailbox missing
                    // from the tenant.
                    case ExchangeError.NotFound: return -(int)Status.UserNotFound;
                    case ExchangeError.AlreadyInList: return -(int)Status.AlreadyExist;
                    case ExchangeError.DomainNotAccepted: return -35;
                    // With no codes given, NotInList, Duplicate and any other error all return
                    // -Failed.
                    case ExchangeError.NotInList: return -notInList;
                    case ExchangeError.Duplicate: return -duplicate;
                    default: return -failure;
                }
            }
        }

        /// <summary>
        /// The read of the mailbox in its organisation's Exchange; null when the mailbox is unknown.
        /// </summary>
        internal T Read<T>(int mailboxId, Func<ExchangeTenant, string, T> read) where T : class
        {
            // Unlike OnMailbox, Read gives the same null for an unknown record and for a refused
            // read.
            var mailbox = GetExchangResourceMailbox(mailboxId);
            try
            {
                // The tenant is fetched only after the row is found. Only ExchangeException
                // becomes null.
                return mailbox == null ? null : read(Tenant(mailbox.OrganizationID), mailbox.SamAccountName);
            }
            catch (ExchangeException)
            {
                return null;
            }
        }
    }
}
