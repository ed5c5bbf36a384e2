/*
 * Creates, reads, updates and deletes panel users and their companion rows in user_roles,
 * user_onboarding, user_devices and tokens, using Dapper over the shared Db connection. Shared SQL
 * fragments keep user detail, login lookups and subscriber listings mapped to the same columns.
 * Some methods build on others: GetUserAccountTypeInfo reads GetUserDCAccountInfo,
 * GetUserSuperordinateById and GetOriginalUserById both go through GetDetailsById, and UserInfo
 * uses the inherited CallerId. GetUserById creates its own UserRoleTransaction to attach roles.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Http;
    using BRARENEX.Workflow.Apis.Models;
    using BRARENEX.Workflow.Apis.Models.Features;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Dapper;

    /// <summary>
    /// The panel users over the users table and its companions (user_roles, user_onboarding, user_devices).
    /// </summary>
    public partial class UserTransaction : ServicesBaseTransaction, IUserTransaction
    {
        /// <summary>
        /// Column list mapped to UserDetailDto; AddUser and GetDetailsById both use it, so a new
        /// user comes back in the same shape as a fetched one.
        /// </summary>
        private const string DetailColumns = "user_id, user_name, email, role_id, org_id, status_id, is_defaulter, is_microsoft_user";

        /// <summary>
        /// Callers put their own select list in front of this fragment. A name match ranks above an
        /// email match and ties go to the lowest user_id; if "ann" is user 7's email and user 9's
        /// name, user 9 is returned.
        /// </summary>
        private const string ByNameOrEmail = "from users where lower(user_name) = lower(@userNameOrEmail) or lower(email) = lower(@userNameOrEmail) " +
            "order by lower(user_name) = lower(@userNameOrEmail) desc, user_id limit 1";

        /// <summary>
        /// The trailing space lets callers append a where clause directly. Left joins keep users
        /// who have no organisation or time zone, and org_id 0 is reported as a null
        /// organization_id.
        /// </summary>
        private const string SubscriberDetail = "select u.user_id, nullif(u.org_id, 0) as organization_id, o.organization_name, o.white_label, u.user_name, " +
            "u.first_name, u.last_name, u.email, u.city, u.phone, u.created_date as registration_date, u.time_zone_id, tz.time_zone_value, " +
            "u.is_test_account, u.status_id, u.is_demo, u.notes, u.currency_id, u.data_center_id, u.is_go_portal_user, u.is_microsoft_user, " +
            "u.microsoft_tenent_id, u.source, u.external_user_id from users u left join organizations o on o.organization_id = u.org_id " +
            "left join time_zones tz on tz.time_zone_id = u.time_zone_id ";

        /// <inheritdoc />
        public UserDetailDto AddUser(AddUserDto input, int apiUserId)
        {
            // One statement inserts the user and, in a second CTE, a user_roles row with the same
            // role. Owner, load balancer and time zone are copied from the API user; the left join
            // from (select 1) still inserts when apiUserId matches no user, leaving those three
            // null. A null organisation is stored as 0.
            return Db.QueryFirstOrDefault<UserDetailDto>(
                "with u as (insert into users (user_name, email, password_hash, first_name, last_name, role_id, org_id, partner_id, subscriber_per_id, " +
                "owner_id, load_balancer_id, time_zone_id) select @UserName, @Email, @passwordHash, @FirstName, @LastName, @RoleId, coalesce(@OrganizationId, 0), " +
                "@PartnerId, @SubscriberPerId, a.user_id, a.load_balancer_id, a.time_zone_id from (select 1) one left join users a on a.user_id = @apiUserId " +
                "returning *), r as (insert into user_roles (user_id, role_id) select user_id, role_id from u) select " + DetailColumns + " from u",
                new
                {
                    input.UserName,
                    input.Email,
                    passwordHash = TokenTransaction.HashPassword(input.Password),
                    input.FirstName,
                    input.LastName,
                    input.RoleId,
                    input.User_OrganizationDto?.OrganizationId,
                    input.PartnerId,
                    input.Config?.SubscriberPerId,
                    apiUserId
                });
        }

        /// <inheritdoc />
        public bool? CanManageUser(int userId, int apiUserId)
        {
            // Null when userId matches no user; otherwise the value of can_manage_user.
            return Db.QueryFirstOrDefault<bool?>("select can_manage_user(user_id, @apiUserId) from users where user_id = @userId", new { userId, apiUserId });
        }

        /// <inheritdoc />
        public void OnBoardingWorkflow(int[] users, int actingUserId, int apiUserId, UserTypeSelectedDto selectedUserType)
        {
            // The first statement adds an onboarding row per id and keeps any row that already
            // exists. The second makes each listed user the lead of their organisation, but only
            // where no lead is set yet.
            Db.Execute(
                "insert into user_onboarding (user_id, selected_user_type, acting_user_id, api_user_id) " +
                "select unnest(@users), @SelectedUserType, @actingUserId, @apiUserId on conflict (user_id) do nothing; " +
                "update organizations o set lead_user_id = u.user_id from users u " +
                "where u.user_id = any(@users) and o.organization_id = u.org_id and o.lead_user_id is null",
                new { users, selectedUserType.SelectedUserType, actingUserId, apiUserId });
        }

        /// <inheritdoc />
        public bool CheckForMicrosoftTenantIdExists(string microsoftTenentId)
        {
            return Db.ExecuteScalar<bool>("select exists (select 1 from users where microsoft_tenent_id = @microsoftTenentId)", new { microsoftTenentId });
        }

        /// <inheritdoc />
        public UserDetailDto GetDetailsById(int userId)
        {
            // Null when no user has this id.
            return Db.QueryFirstOrDefault<UserDetailDto>("select " + DetailColumns + " from users where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public Task<HCOrganizationUserDetailsDto> UpdateMicrosoftProfile(UpdateMicrosoftUserProfileRequest request)
        {
            // The request object itself supplies the parameters, so its property names must match
            // the placeholders. A null RoleId keeps the current role, while every other listed
            // column is overwritten, even with null.
            var updated = Db.Execute(
                "update users set first_name = @FirstName, last_name = @LastName, email = @Email, phone = @Phone, is_test_account = @IsTestAccount, " +
                "status_id = @StatusId, notes = @Notes, city = @City, time_zone_id = @TimeZoneId, data_center_id = @DataCenterId, currency_id = @CurrencyId, " +
                "dedicated_site = @DedicatedSite, is_demo = @IsDemo, role_id = coalesce(@RoleId, role_id), microsoft_tenent_id = @MicrosoftTenentId, " +
                "external_user_id = @ExternalUserId, modified_by = @ModifiedBy, modified_date = now() where user_id = @UserId",
                request);
            // Success means exactly one row changed, so an unknown UserId reports failure; the
            // task is already complete on return.
            return Task.FromResult(new HCOrganizationUserDetailsDto { IsSuccess = updated == 1 });
        }

        /// <inheritdoc />
        public UserSubscriber GetUserById(int userId, bool addRole = false)
        {
            var detail = Db.QueryFirstOrDefault<UserSubscriberDetailDto>(SubscriberDetail + "where u.user_id = @userId", new { userId });
            // A missing user returns null before any role query runs.
            if (detail == null)
            {
                return null;
            }

            return new UserSubscriber
            {
                Email = detail.Email,
                UserDetail = detail,
                Roles = addRole ? new UserRoleTransaction().GetUserRoles(userId) : null
            };
        }

        /// <inheritdoc />
        public UserCredentialDto GetUserCredentials(int userId)
        {
            return Db.QueryFirstOrDefault<UserCredentialDto>("select authy_id from users where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public User_FeatureDto GetUserFeatureById(int userId)
        {
            return Db.QueryFirstOrDefault<User_FeatureDto>("select feature_is_active from users where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public UserLoginInfo GetUserInfoById(string userNameOrEmail)
        {
            // Never returns null: an unknown name or email gives a default UserLoginInfo.
            return Db.QueryFirstOrDefault<UserLoginInfo>("select user_id, role_id, is_finance_admin " + ByNameOrEmail, new { userNameOrEmail }) ?? new UserLoginInfo();
        }

        /// <inheritdoc />
        public bool IsLoginNameAvailable(string userName)
        {
            // A blank or whitespace name is reported unavailable without a query. The comparison
            // ignores case, so "Ann" is taken when "ann" exists.
            return !string.IsNullOrWhiteSpace(userName)
                && Db.ExecuteScalar<bool>("select not exists (select 1 from users where lower(user_name) = lower(@userName))", new { userName });
        }

        /// <inheritdoc />
        public UserSearchDetailDto SearchUserDetail(string userNameOrEmail)
        {
            // is_active_user is true only when status_id equals CommonConstants.ActiveSubscriber;
            // the result is null when nothing matches.
            return Db.QueryFirstOrDefault<UserSearchDetailDto>(
                "select user_id, role_id, status_id, status_id = @active as is_active_user, first_name, last_name, email " + ByNameOrEmail,
                new { userNameOrEmail, active = CommonConstants.ActiveSubscriber });
        }

        /// <inheritdoc />
        public UserProfileDto GetUserProfile(int userId)
        {
            // org_id 0 comes back as a null organization_id.
            return Db.QueryFirstOrDefault<UserProfileDto>(
                "select role_id, nullif(org_id, 0) as organization_id, user_name, first_name, last_name, email, phone, city, time_zone_id, is_test_account, is_demo " +
                "from users where user_id = @userId",
                new { userId });
        }

        /// <inheritdoc />
        public List<UserSubscriberDetailDto> GetAllUsers(List<int> userIds, int apiUserId)
        {
            // A null or empty list returns every user the API user can manage, ordered by user_id.
            // Otherwise only the listed ids come back, in list order: ids [5, 2] give user 5, then
            // user 2.
            return Db.Query<UserSubscriberDetailDto>(
                SubscriberDetail + "where can_manage_user(u.user_id, @apiUserId) and (cardinality(@ids) = 0 or u.user_id = any(@ids)) " +
                "order by array_position(@ids, u.user_id), u.user_id",
                new { apiUserId, ids = userIds?.ToArray() ?? new int[0] });
        }

        /// <inheritdoc />
        public UserStatsDto GetClientStats(string statsType, int apiUserId)
        {
            // Counts only client-role users the API user can manage. total includes every status,
            // so it can exceed active plus disabled.
            return Db.QueryFirstOrDefault<UserStatsDto>(
                "select @statsType as stats_type, count(*)::int as total, (count(*) filter (where u.status_id = @active))::int as active, " +
                "(count(*) filter (where u.status_id = @disabled))::int as disabled from users u join roles r on r.role_id = u.role_id " +
                "where r.flag = 'client' and can_manage_user(u.user_id, @apiUserId)",
                new { statsType, apiUserId, active = Constants.EnableSubscriber, disabled = Constants.DisableSubscriber });
        }

        /// <inheritdoc />
        public void UpdateUser(int userId, UserUpdateDto input, int modifiedBy)
        {
            // Merges the input's properties with userId and modifiedBy into one parameter set; the
            // placeholders need both sources.
            var parameters = new DynamicParameters(input);
            parameters.AddDynamicParams(new { userId, modifiedBy });
            // A null UserName or OrganizationId keeps the stored value, while names, contact
            // fields and flags are overwritten even with null.
            Db.Execute(
                "update users set user_name = coalesce(@UserName, user_name), first_name = @FirstName, last_name = @LastName, email = @Email, phone = @Phone, " +
                "city = @City, time_zone_id = @TimeZoneId, is_test_account = @IsTestAccount, is_demo = @IsDemo, org_id = coalesce(@OrganizationId, org_id), " +
                "modified_by = @modifiedBy, modified_date = now() where user_id = @userId",
                parameters);
        }

        /// <inheritdoc />
        public void UpdateUserStatus(int userId, int statusId, string notes, int planPriceLevelNo, bool sudoerWhitelist, int modifiedBy)
        {
            Db.Execute(
                "update users set status_id = @statusId, notes = @notes, plan_price_level_no = @planPriceLevelNo, sudoer_whitelist = @sudoerWhitelist, " +
                "modified_by = @modifiedBy, modified_date = now() where user_id = @userId",
                new { userId, statusId, notes, planPriceLevelNo, sudoerWhitelist, modifiedBy });
        }

        /// <inheritdoc />
        public void ChangePassword(int userId, string password)
        {
            // Only the hash from TokenTransaction.HashPassword is stored; an unknown userId
            // changes nothing.
            Db.Execute("update users set password_hash = @hash where user_id = @userId", new { userId, hash = TokenTransaction.HashPassword(password) });
        }

        /// <inheritdoc />
        public void DeleteUser(int userId, bool advanceDelete, int deletedStatusId)
        {
            // advanceDelete removes the row. Otherwise the status is set to deletedStatusId and
            // the user's tokens are revoked in the same command.
            Db.Execute(
                advanceDelete
                    ? "delete from users where user_id = @userId"
                    : "update users set status_id = @deletedStatusId where user_id = @userId; update tokens set is_revoked = true where user_id = @userId",
                new { userId, deletedStatusId });
        }

        /// <inheritdoc />
        public ErrorDetail UpdateUserDeviceId(int userId, string deviceId, bool is2FAOn)
        {
            // A missing device id is rejected with code 400 before anything is written.
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                return new ErrorDetail { Message = "A device id is required.", ErrorCode = (int)HttpStatusCode.BadRequest };
            }

            // Registering the same device again updates only its 2FA flag, so each user and device
            // pair keeps one row.
            Db.Execute(
                "insert into user_devices (user_id, device_id, is_2fa_on) values (@userId, @deviceId, @is2FAOn) " +
                "on conflict (user_id, device_id) do update set is_2fa_on = excluded.is_2fa_on",
                new { userId, deviceId, is2FAOn });
            return new ErrorDetail { Message = "The device is saved.", ErrorCode = (int)HttpStatusCode.Accepted };
        }

        /// <inheritdoc />
        public ErrorDetail DeleteUserDeviceId(int userId, string deviceId)
        {
            // Code 202 when at least one row was deleted, 404 when none matched.
            return Db.Execute("delete from user_devices where user_id = @userId and device_id = @deviceId", new { userId, deviceId }) > 0
                ? new ErrorDetail { Message = "The device is deleted.", ErrorCode = (int)HttpStatusCode.Accepted }
                : new ErrorDetail { Message = "The device was not found.", ErrorCode = (int)HttpStatusCode.NotFound };
        }

        /// <inheritdoc />
        public List<UserDeviceDto> GetUserDevicesById(int userId)
        {
            // Every device carries the owning user's time zone value, which is null when the user
            // has none; devices are listed by id.
            return Db.Query<UserDeviceDto>(
                "select d.id, d.device_id, d.is_2fa_on, d.created_date, tz.time_zone_value from user_devices d join users u on u.user_id = d.user_id " +
                "left join time_zones tz on tz.time_zone_id = u.time_zone_id where d.user_id = @userId order by d.id",
                new { userId });
        }

        #region Websites

        /// <inheritdoc />
        public DcCustomer GetUserDCAccountInfo(int userId)
        {
            // account_type_id is 1 for an 'admin' flag or a role named Reseller and 2 otherwise;
            // only 'admin' sets is_root. A null owner_id is reported as 0.
            return Db.QueryFirstOrDefault<DcCustomer>(
                "select u.user_id as id, case when r.flag = 'admin' or r.role_name = 'Reseller' then 1 else 2 end as account_type_id, r.flag = 'admin' as is_root, " +
                "coalesce(u.owner_id, 0) as owner_id, u.first_name, u.last_name, u.email as contact_email from users u join roles r on r.role_id = u.role_id where u.user_id = @userId",
                new { userId });
        }

        /// <inheritdoc />
        public UserV GetUser(int userId)
        {
            return Db.QueryFirstOrDefault<UserV>(
                "select user_id, coalesce(owner_id, 0) as owner_id, first_name, last_name, email as contact_email from users where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public void InsertDomainInfotoCMD(duUser domain)
        {
            Db.Execute(
                "insert into domain_infos (domain_name, owner_billing_cycle, owner_company, owner_email, owner_phone, created_on_utc, by_user_id) " +
                "values (@DomainName, @OwnerBillingCycle, @OwnerCompany, @OwnerEmail, @OwnerPhone, @CrateOnUtc, @ByUserId)",
                domain);
        }

        /// <inheritdoc />
        public byte GetUserAccountTypeInfo(int userId, int ownerId)
        {
            // Gives 0 when the user is not found.
            return GetUserDCAccountInfo(userId)?.AccountTypeId ?? 0;
        }

        /// <inheritdoc />
        public int GetCListUltimateParent(int userId, int ownerId, short accountType)
        {
            // Follows owner_id upwards until it reaches a user with no owner and returns that id:
            // if 12 is owned by 7 and 7 has no owner, the result is 7. A user without an owner
            // returns itself, and an unknown user yields 0.
            return Db.ExecuteScalar<int>(
                "with recursive up as (select user_id, owner_id from users where user_id = @userId " +
                "union all select u.user_id, u.owner_id from users u join up on u.user_id = up.owner_id) select user_id from up where owner_id is null limit 1",
                new { userId });
        }

        #endregion
    

        #region Billing and marketplace

        /// <inheritdoc />
        public bool ValidateUserIsSubAdmin(int userId)
        {
            // Here "sub admin" means a role with the 'admin' flag.
            return Db.ExecuteScalar<bool>("select exists (select 1 from users u join roles r on r.role_id = u.role_id where u.user_id = @userId and r.flag = 'admin')", new { userId });
        }

        /// <inheritdoc />
        public string GetFullNameByUserId(int userId)
        {
            // concat treats a null part as empty and trim removes the leftover space, so "Ann"
            // with a null last name gives "Ann". The result is null for an unknown user.
            return Db.ExecuteScalar<string>("select trim(concat(first_name, ' ', last_name)) from users where user_id = @userId", new { userId });
        }

        /// <inheritdoc />
        public UserDetailDto UserInfo()
        {
            // Depends on CallerId, which the base class has already set.
            return GetDetailsById(CallerId);
        }

        /// <inheritdoc />
        public TransactionResult<int> CreateCustomerOriginalAuthUser(string email)
        {
            // Matches email case-insensitively and takes the lowest user_id; the failure message
            // repeats the email.
            var userId = Db.ExecuteScalar<int?>("select user_id from users where lower(email) = lower(@email) order by user_id limit 1", new { email });
            return userId.HasValue ? TransactionResult<int>.Ok(userId.Value) : TransactionResult<int>.Fail("No user has the e-mail address " + email + ".");
        }

        /// <inheritdoc />
        public TransactionResult<UserDetailDto> GetOriginalUserById(int userId)
        {
            var user = GetDetailsById(userId);
            return user != null ? TransactionResult<UserDetailDto>.Ok(user) : TransactionResult<UserDetailDto>.Fail("The user was not found.");
        }

        /// <inheritdoc />
        public TransactionResult<UserDetailDto> GetUserSuperordinateById(int userId, string domainName)
        {
            // Resolves the owner, or the user itself when no owner is set. An unknown userId falls
            // back to itself and then fails in GetOriginalUserById.
            return GetOriginalUserById(Db.ExecuteScalar<int?>("select coalesce(owner_id, user_id) from users where user_id = @userId", new { userId }) ?? userId);
        }

        #endregion
    }
}
