namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BRARENEX.Workflow.Apis.Http;
    using BRARENEX.Workflow.Apis.Models;
    using BRARENEX.Workflow.Apis.Models.Features;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The panel users: create, read, search, update, state, devices and onboarding.
    /// </summary>
    public partial interface IUserTransaction
    {
        /// <summary>
        /// Creates the user with its role, owned by the API user and on its load balancer.
        /// </summary>
        UserDetailDto AddUser(AddUserDto input, int apiUserId);

        /// <summary>
        /// Whether the API user may manage the user (the user itself, its owner or an administrator); null when the user is unknown.
        /// </summary>
        bool? CanManageUser(int userId, int apiUserId);

        /// <summary>
        /// Records the onboarding of the users and makes each the lead of its organisation when it has none.
        /// </summary>
        void OnBoardingWorkflow(int[] users, int actingUserId, int apiUserId, UserTypeSelectedDto selectedUserType);

        /// <summary>
        /// Whether a user has this Microsoft tenant id.
        /// </summary>
        bool CheckForMicrosoftTenantIdExists(string microsoftTenentId);

        /// <summary>
        /// The user, or null when it is unknown.
        /// </summary>
        UserDetailDto GetDetailsById(int userId);

        /// <summary>
        /// Writes a Microsoft user's profile; IsSuccess tells whether the user was found.
        /// </summary>
        Task<HCOrganizationUserDetailsDto> UpdateMicrosoftProfile(UpdateMicrosoftUserProfileRequest request);

        /// <summary>
        /// The user's details, with its roles when asked for; null when it is unknown.
        /// </summary>
        UserSubscriber GetUserById(int userId, bool addRole = false);

        /// <summary>
        /// The user's second-factor credential.
        /// </summary>
        UserCredentialDto GetUserCredentials(int userId);

        /// <summary>
        /// Whether the user's feature is on.
        /// </summary>
        User_FeatureDto GetUserFeatureById(int userId);

        /// <summary>
        /// The user with this login name or e-mail; empty (no role, not a finance admin) when there is none.
        /// </summary>
        UserLoginInfo GetUserInfoById(string userNameOrEmail);

        /// <summary>
        /// Whether no user has this login name (case ignored); a blank name is not available.
        /// </summary>
        bool IsLoginNameAvailable(string userName);

        /// <summary>
        /// The user with this login name or e-mail, or null.
        /// </summary>
        UserSearchDetailDto SearchUserDetail(string userNameOrEmail);

        /// <summary>
        /// The user's general profile, or null when it is unknown.
        /// </summary>
        UserProfileDto GetUserProfile(int userId);

        /// <summary>
        /// The users that the API user may manage, among the ids when some are given (in their order).
        /// </summary>
        List<UserSubscriberDetailDto> GetAllUsers(List<int> userIds, int apiUserId);

        /// <summary>
        /// The counts by status of the client users that the API user may manage.
        /// </summary>
        UserStatsDto GetClientStats(string statsType, int apiUserId);

        /// <summary>
        /// Writes the user's general profile.
        /// </summary>
        void UpdateUser(int userId, UserUpdateDto input, int modifiedBy);

        /// <summary>
        /// Sets the user's status, notes, plan price level and sudoers whitelist flag.
        /// </summary>
        void UpdateUserStatus(int userId, int statusId, string notes, int planPriceLevelNo, bool sudoerWhitelist, int modifiedBy);

        /// <summary>
        /// Sets the user's password.
        /// </summary>
        void ChangePassword(int userId, string password);

        /// <summary>
        /// Deletes the user with all its records, or archives it (status deleted, tokens revoked).
        /// </summary>
        void DeleteUser(int userId, bool advanceDelete, int deletedStatusId);

        /// <summary>
        /// Adds or updates the user's device and its 2FA flag; ErrorCode 202 when done.
        /// </summary>
        ErrorDetail UpdateUserDeviceId(int userId, string deviceId, bool is2FAOn);

        /// <summary>
        /// Deletes the user's device; ErrorCode 202 when done, 404 when unknown.
        /// </summary>
        ErrorDetail DeleteUserDeviceId(int userId, string deviceId);

        /// <summary>
        /// The user's devices, with the user's time zone.
        /// </summary>
        List<UserDeviceDto> GetUserDevicesById(int userId);

        #region Websites

        /// <summary>
        /// The user's account (a provider when its role is an administrator's or a reseller's; root when an administrator's), or null.
        /// </summary>
        DcCustomer GetUserDCAccountInfo(int userId);

        /// <summary>
        /// The user's name, contact and owner, or null.
        /// </summary>
        UserV GetUser(int userId);

        /// <summary>
        /// Records a domain for the customer database.
        /// </summary>
        void InsertDomainInfotoCMD(duUser domain);

        /// <summary>
        /// The user's account type.
        /// </summary>
        byte GetUserAccountTypeInfo(int userId, int ownerId);

        /// <summary>
        /// The topmost owner above the user (the user itself when it has none).
        /// </summary>
        int GetCListUltimateParent(int userId, int ownerId, short accountType);

        #endregion
    

        #region Billing and marketplace

        /// <summary>
        /// Whether the user has an administrator's role (the administrator or a sub-administrator).
        /// </summary>
        bool ValidateUserIsSubAdmin(int userId);

        /// <summary>
        /// The user's first and last name.
        /// </summary>
        string GetFullNameByUserId(int userId);

        /// <summary>
        /// The caller of the request being served, or null.
        /// </summary>
        UserDetailDto UserInfo();

        /// <summary>
        /// The id of the user with this e-mail address; a failure when no user has it.
        /// </summary>
        TransactionResult<int> CreateCustomerOriginalAuthUser(string email);

        /// <summary>
        /// The user; a failure when it is unknown.
        /// </summary>
        TransactionResult<UserDetailDto> GetOriginalUserById(int userId);

        /// <summary>
        /// The user that owns the user (the user itself when none does); a failure when it is unknown.
        /// </summary>
        TransactionResult<UserDetailDto> GetUserSuperordinateById(int userId, string domainName);

        #endregion
    }
}
