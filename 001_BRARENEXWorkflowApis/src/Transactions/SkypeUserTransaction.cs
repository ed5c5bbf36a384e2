/*
 * Reads and writes Skype users in skype_users, where staged or bulk-imported rows carry a status
 * until provisioning sets it to 'Success'. Delegate and team links are kept in skype_user_members.
 * Each settings pair goes through Read and Update, which select or update one column group by id
 * and return that group through RETURNING, so a DTO comes back only when the row exists. Bulk
 * import has two steps: CheckBulkSkypeUsersFeasibility flags blank and duplicate names without
 * writing anything, then InsertSkypeBulkUsers writes every row and records duplicates in
 * error_code.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Models.Skype;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Dapper;

    /// <summary>
    /// The Skype users over the skype_users table (staged rows become users once provisioned) and
    /// skype_user_members (delegates and team members).
    /// </summary>
    public class SkypeUserTransaction : ServicesBaseTransaction, ISkypeUserTransaction
    {
        /// <summary>
        /// Full row shape returned by inserts, staging lookups, listings and deletes.
        /// </summary>
        private const string UserColumns = "id, organization_id, sip_domain, puid, username, display_name, dial_plan, voice_policy, pin_policy, client_policy, " +
            "conference_policy, archiving_policy, external_access_policy, location_policy, hosted_voice_mail, line_uri, line_server_uri, registrar_pool, home_server, " +
            "pool_fqdn, aaa_account, enable_voice_mail, ts_collab_pack, user_enabled, status, error_code, ei_power_shell_version";

        /// <summary>
        /// id is aliased to user_id so the profile DTO carries the user's id.
        /// </summary>
        private const string ProfileColumns = "id as user_id, display_name, pool_fqdn";
        private const string TelephonyColumns = "enterprise_voice_enabled, line_uri, pstn_trunk";
        private const string AdvancedColumns = "recording_bot, um_disabled";
        private const string StatusColumns = "user_enabled";
        private const string ForwardingColumns = "enabled_for_e964, forwarding_destination, forwarding_number, forwarding_type";
        private const string PolicyColumns = "archiving_policy, client_policy, client_version_policy, conference_policy as conferencing_policy, external_access_policy, " +
            "hosted_voice_mail as hosted_voicemail_policy, location_policy, mobility_policy, presence_policy, voice_policy";
        /// <summary>
        /// As in ProfileColumns, id comes back as user_id.
        /// </summary>
        private const string PinColumns = "id as user_id, pin_policy_status, directory_server";

        #region Users

        /// <inheritdoc />
        public SkypeUserDto AddSkypeUser(SkypeUserDto input)
        {
            // Columns left out of the list, such as status, user_enabled and error_code, take
            // their column defaults. RETURNING hands back the stored row, including the new id.
            return Db.QueryFirstOrDefault<SkypeUserDto>(
                "insert into skype_users (organization_id, sip_domain, puid, username, display_name, dial_plan, voice_policy, pin_policy, client_policy, conference_policy, " +
                "archiving_policy, external_access_policy, location_policy, hosted_voice_mail, line_uri, line_server_uri, registrar_pool, home_server, pool_fqdn, aaa_account, " +
                "enable_voice_mail, ts_collab_pack) values (@OrganizationId, @SipDomain, @Puid, @Username, @DisplayName, @DialPlan, @VoicePolicy, @PinPolicy, @ClientPolicy, " +
                "@ConferencePolicy, @ArchivingPolicy, @ExternalAccessPolicy, @LocationPolicy, @HostedVoiceMail, @LineUri, @LineServerUri, @RegistrarPool, @HomeServer, " +
                "@PoolFqdn, @AaaAccount, @EnableVoiceMail, @TSCollabPack) returning " + UserColumns, input);
        }

        /// <inheritdoc />
        public IEnumerable<SkypeUserDto> ListSkypeUsersOnStagingDB(int organizationId, string username, int? puid)
        {
            // Usernames match ignoring case, and a null puid counts as 0, so null and 0 match each
            // other. Rows already at 'Success' are left out, and the newest staging row comes
            // first.
            return Db.Query<SkypeUserDto>(
                "select " + UserColumns + " from skype_users where organization_id = @organizationId and lower(username) = lower(@username) " +
                "and coalesce(puid, 0) = coalesce(@puid, 0) and status <> 'Success' order by id desc", new { organizationId, username, puid });
        }

        /// <inheritdoc />
        public SkypeUserDto UpdateSkypeUserStatus(int userId, int stagingUserId)
        {
            return Db.QueryFirstOrDefault<SkypeUserDto>(
                "update skype_users set status = 'Success', user_enabled = true, error_code = null where id = @userId and id = @stagingUserId returning " + UserColumns,
                new { userId, stagingUserId });
        }

        /// <inheritdoc />
        public IEnumerable<SkypeUserDto> ListSkypeUsers(SkypeUserSearchDto search)
        {
            // A null search becomes an empty DTO, and each filter is skipped when its parameter is
            // null. Username matches any part of the name ignoring case, so "ann" finds "Joanna".
            // The ::integer and ::text casts let PostgreSQL type a parameter that may be null.
            return Db.Query<SkypeUserDto>(
                "select " + UserColumns + " from skype_users where (@OrganizationId::integer is null or organization_id = @OrganizationId) " +
                "and (@Username::text is null or username ilike '%' || @Username || '%') order by id", search ?? new SkypeUserSearchDto());
        }

        /// <inheritdoc />
        public SkypeUserResourceDto GetSkypeUserResource(int skypeUserId)
        {
            // The list holds one user, or none when the id is unknown.
            return new SkypeUserResourceDto
            {
                OnPremSkypeUsers = Db.Query<SkypeUserDto>("select " + UserColumns + " from skype_users where id = @skypeUserId", new { skypeUserId })
            };
        }

        /// <inheritdoc />
        public SkypeUserDto DeleteSkypeUser(int skypeUserId)
        {
            // Returns the removed row, or null when nothing matched.
            return Db.QueryFirstOrDefault<SkypeUserDto>("delete from skype_users where id = @skypeUserId returning " + UserColumns, new { skypeUserId });
        }

        #endregion

        #region Settings

        /// <inheritdoc />
        public SkypeUserDto ChangeSkypeUserPassword(int userId, SkypeUserChangePasswordDto passwordDto)
        {
            return Update<SkypeUserDto>(userId, "password_changed_date = now()", UserColumns, null);
        }

        /// <inheritdoc />
        public SkypeUserGeneralProfileDto UpdateSkypeUserGeneralProfile(int userId, SkypeUserGeneralProfileDto profile)
        {
            return Update<SkypeUserGeneralProfileDto>(userId, "display_name = @DisplayName, pool_fqdn = @PoolFqdn", ProfileColumns, profile);
        }

        /// <inheritdoc />
        public SkypeUserGeneralProfileDto GetSkypeUserGeneralProfile(int userId)
        {
            return Read<SkypeUserGeneralProfileDto>(userId, ProfileColumns);
        }

        /// <inheritdoc />
        public SkypeUserTelephonySettingsDto UpdateSkypeUserTelephonySettings(int userId, SkypeUserTelephonySettingsDto settings)
        {
            return Update<SkypeUserTelephonySettingsDto>(userId, "enterprise_voice_enabled = @EnterpriseVoiceEnabled, line_uri = @LineUri, pstn_trunk = @PSTNTrunk", TelephonyColumns, settings);
        }

        /// <inheritdoc />
        public SkypeUserAdvancedPropertiesDto GetSkypeUserAdvancedProperties(int userId)
        {
            return Read<SkypeUserAdvancedPropertiesDto>(userId, AdvancedColumns);
        }

        /// <inheritdoc />
        public SkypeUserAdvancedPropertiesDto UpdateSkypeUserAdvancedProperties(int userId, SkypeUserAdvancedPropertiesDto properties)
        {
            return Update<SkypeUserAdvancedPropertiesDto>(userId, "recording_bot = @RecordingBot, um_disabled = @UMDisabled", AdvancedColumns, properties);
        }

        /// <inheritdoc />
        public SkypeUserStatusDto UpdateSkypeUserStatus(int userId, SkypeUserStatusDto status)
        {
            return Update<SkypeUserStatusDto>(userId, "user_enabled = @UserEnabled", StatusColumns, status);
        }

        /// <inheritdoc />
        public SkypeUserForwardingSettingsDto UpdateSkypeUserForwardingSettings(int userId, SkypeUserForwardingSettingsDto settings)
        {
            return Update<SkypeUserForwardingSettingsDto>(userId,
                "enabled_for_e964 = @EnabledForE964, forwarding_destination = @ForwardingDestination, forwarding_number = @ForwardingNumber, forwarding_type = @ForwardingType",
                ForwardingColumns, settings);
        }

        /// <inheritdoc />
        public SkypeUserForwardingSettingsDto GetSkypeUserForwardingSettings(int userId)
        {
            return Read<SkypeUserForwardingSettingsDto>(userId, ForwardingColumns);
        }

        /// <inheritdoc />
        public SkypeUserPolicySettingsDto UpdateSkypeUserPolicySettings(int userId, SkypeUserPolicySettingsDto settings)
        {
            return Update<SkypeUserPolicySettingsDto>(userId,
                "archiving_policy = @ArchivingPolicy, client_policy = @ClientPolicy, client_version_policy = @ClientVersionPolicy, conference_policy = @ConferencingPolicy, " +
                "external_access_policy = @ExternalAccessPolicy, hosted_voice_mail = @HostedVoicemailPolicy, location_policy = @LocationPolicy, mobility_policy = @MobilityPolicy, " +
                "presence_policy = @PresencePolicy, voice_policy = @VoicePolicy", PolicyColumns, settings);
        }

        /// <inheritdoc />
        public SkypeUserPinPolicySettingsDto GetSkypeUserPinPolicySettings(int skypeUserId)
        {
            return Read<SkypeUserPinPolicySettingsDto>(skypeUserId, PinColumns);
        }

        /// <inheritdoc />
        public SkypeUserPinPolicySettingsDto UpdateSkypeUserPinPolicySettings(SkypeUserPinPolicySettingsDto settings)
        {
            // The row to update is chosen by the DTO's own UserId rather than by a separate
            // argument.
            return Update<SkypeUserPinPolicySettingsDto>(settings.UserId, "pin_policy_status = @PinPolicyStatus, directory_server = @DirectoryServer", PinColumns, settings);
        }

        #endregion

        #region Bulk import

        /// <inheritdoc />
        public SkypeBulkUsersFeasibilityDto CheckBulkSkypeUsersFeasibility(SkypeBulkUsersFeasibilityDto input)
        {
            // Every stored username goes into a set that ignores case. The same set also collects
            // the names already seen in this file.
            var taken = new HashSet<string>(Db.Query<string>("select username from skype_users"), StringComparer.OrdinalIgnoreCase);
            var rows = JsonFormatter.JsonDeserialize(input.Source);
            foreach (var row in rows)
            {
                // Add returns false for a name already in the set, so both clashes with stored
                // users and repeats within the file are flagged. With no stored users, rows "Ann"
                // then "ann" give null and then the duplicate code. Blank names get
                // "MissingUserName" and are never added to the set.
                row.ErrorCode = string.IsNullOrWhiteSpace(row.SAMAccount) ? "MissingUserName"
                    : !taken.Add(row.SAMAccount) ? CommonConstants.BULK_USER_DUPLICATE_USER : null;
                row.Feasible = row.ErrorCode == null;
            }

            return new SkypeBulkUsersFeasibilityDto
            {
                UserErrorsOnly = input.UserErrorsOnly,
                SkypeUserBulks = rows.Where(r => !input.UserErrorsOnly || r.Feasible == false).ToList()
            };
        }

        /// <inheritdoc />
        public IList<LocationDto> ListLocationPolicies(Func<LocationDto, bool> filter)
        {
            // All policies are fetched, and the filter runs in memory.
            return Db.Query<LocationDto>("select location_policy_name from skype_location_policies").Where(filter).ToList();
        }

        /// <inheritdoc />
        public IEnumerable<SkypeBulkUsersResultDto> InsertSkypeBulkUsers(int organizationId, string usersJson, string frontEndFqdn)
        {
            // Every row is inserted, duplicates included. A row whose name, ignoring case, already
            // exists in the organization gets the duplicate code in error_code; otherwise
            // error_code is null. Rows go in one statement at a time, so a name repeated within
            // the batch is flagged on its second occurrence. An empty or null RegistrarPool falls
            // back to frontEndFqdn through nullif and coalesce, and pool_fqdn is always
            // frontEndFqdn. ToList runs all the inserts now; a lazy sequence would repeat them on
            // every enumeration.
            return JsonFormatter.JsonDeserialize(usersJson).Select(row => Db.QueryFirstOrDefault<SkypeBulkUsersResultDto>(
                "insert into skype_users (organization_id, username, puid, registrar_pool, line_uri, pool_fqdn, error_code) " +
                "select @organizationId, @SAMAccount, @Puid, coalesce(nullif(@RegistrarPool, ''), @frontEndFqdn), @LineUri, @frontEndFqdn, case when exists (select 1 from skype_users " +
                "where organization_id = @organizationId and lower(username) = lower(@SAMAccount)) then @duplicate end returning id, username, error_code",
                new { organizationId, row.SAMAccount, row.Puid, row.RegistrarPool, row.LineUri, frontEndFqdn, duplicate = CommonConstants.BULK_USER_DUPLICATE_USER })).ToList();
        }

        /// <inheritdoc />
        public ServerResourceDto ReassignServer(string homeServer, string pool)
        {
            // An empty pool falls back to the FRONTEND role name, so any resource with a front-end
            // role then matches.
            pool = string.IsNullOrEmpty(pool) ? ServerRoleTypes.FRONTEND.ToString() : pool;
            // Keeps resources whose primary FQDN equals the pool or that have a server role
            // starting with it. Sorting descending on the home-server test puts that resource
            // first, and the stable sort keeps the rest in their order. Returns null when nothing
            // matches.
            return ServerResourcesReportTransaction.Resources(Db, "true", null)
                .Where(r => string.Equals(r.PrimaryFQDN, pool, StringComparison.OrdinalIgnoreCase)
                    || r.ServersList.Any(s => s.RoleList.Any(role => role.RoleName.StartsWith(pool, StringComparison.OrdinalIgnoreCase))))
                .OrderByDescending(r => string.Equals(r.PrimaryFQDN, homeServer, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
        }

        /// <inheritdoc />
        public string UpdateUsersTable(int stagingUserId, string status)
        {
            // user_enabled becomes true only for status 'Success'. Returns the new status, or null
            // when the staging id is unknown.
            return Db.QueryFirstOrDefault<string>("update skype_users set status = @status, user_enabled = (@status = 'Success') where id = @stagingUserId returning status", new { stagingUserId, status });
        }

        #endregion

        #region Delegates and team members

        /// <inheritdoc />
        public SkypeUserDelegateDto AddSkypeUserDelegate(SkypeUserDelegateDto dto)
        {
            return Member(dto, dto.SkypeUserId, dto.DelegateUserId, "delegate", true);
        }

        /// <inheritdoc />
        public SkypeUserDelegateDto RemoveSkypeUserDelegate(SkypeUserDelegateDto dto)
        {
            return Member(dto, dto.SkypeUserId, dto.DelegateUserId, "delegate", false);
        }

        /// <inheritdoc />
        public SkypeUserTeamDto AddSkypeUserTeamMember(SkypeUserTeamDto dto)
        {
            return Member(dto, dto.SkypeUserId, dto.TeamMemberUserId, "team", true);
        }

        /// <inheritdoc />
        public SkypeUserTeamDto RemoveSkypeUserTeamMember(SkypeUserTeamDto dto)
        {
            return Member(dto, dto.SkypeUserId, dto.TeamMemberUserId, "team", false);
        }

        #endregion

        /// <summary>
        /// Delegates and team members share one table and are told apart by memberType. The insert
        /// ignores a link that already exists, and the delete may match nothing; in either case no
        /// row changes. So the dto comes back only when a link was actually added or removed, and
        /// default otherwise.
        /// </summary>
        private T Member<T>(T dto, int skypeUserId, int memberUserId, string memberType, bool add)
        {
            var changed = Db.Execute(add
                ? "insert into skype_user_members (skype_user_id, member_user_id, member_type) values (@skypeUserId, @memberUserId, @memberType) on conflict do nothing"
                : "delete from skype_user_members where skype_user_id = @skypeUserId and member_user_id = @memberUserId and member_type = @memberType",
                new { skypeUserId, memberUserId, memberType });
            return changed > 0 ? dto : default(T);
        }

        private T Read<T>(int userId, string columns)
        {
            // Returns default when no user has that id.
            return Db.QueryFirstOrDefault<T>("select " + columns + " from skype_users where id = @userId", new { userId });
        }

        private T Update<T>(int userId, string set, string columns, object values)
        {
            // The DTO's properties become the named parameters used by the set fragment; a null
            // DTO adds none.
            var parameters = new DynamicParameters(values);
            // The separate name keeps the row id from clashing with a DTO property such as UserId.
            parameters.Add("UserIdToUpdate", userId);
            // set and columns come only from this class's fixed strings. The returned column group
            // is mapped to T, or default when the id matches no row.
            return Db.QueryFirstOrDefault<T>("update skype_users set " + set + " where id = @UserIdToUpdate returning " + columns, parameters);
        }
    }
}
