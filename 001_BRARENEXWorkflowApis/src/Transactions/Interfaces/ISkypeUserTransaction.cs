namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;
    using BRARENEX.Workflow.Apis.Models.Skype;

    /// <summary>
    /// The Skype users of the organisations: their rows (staged, then provisioned), settings, bulk imports,
    /// delegates and team members. A setting's update answers null when the user is unknown.
    /// </summary>
    public interface ISkypeUserTransaction
    {
        /// <summary>
        /// Stages a new user; the row.
        /// </summary>
        SkypeUserDto AddSkypeUser(SkypeUserDto input);

        /// <summary>
        /// The staged rows (not yet provisioned) of a user name (and puid) in the organisation, latest first.
        /// </summary>
        IEnumerable<SkypeUserDto> ListSkypeUsersOnStagingDB(int organizationId, string username, int? puid);

        /// <summary>
        /// Marks the user provisioned on the server from its staged row; the user.
        /// </summary>
        SkypeUserDto UpdateSkypeUserStatus(int userId, int stagingUserId);

        IEnumerable<SkypeUserDto> ListSkypeUsers(SkypeUserSearchDto search);

        /// <summary>
        /// The user with the id (none when unknown).
        /// </summary>
        SkypeUserResourceDto GetSkypeUserResource(int skypeUserId);

        SkypeUserDto DeleteSkypeUser(int skypeUserId);

        /// <summary>
        /// Records the password change (the password itself stays on the server).
        /// </summary>
        SkypeUserDto ChangeSkypeUserPassword(int userId, SkypeUserChangePasswordDto passwordDto);

        SkypeUserGeneralProfileDto UpdateSkypeUserGeneralProfile(int userId, SkypeUserGeneralProfileDto profile);

        SkypeUserGeneralProfileDto GetSkypeUserGeneralProfile(int userId);

        SkypeUserTelephonySettingsDto UpdateSkypeUserTelephonySettings(int userId, SkypeUserTelephonySettingsDto settings);

        SkypeUserAdvancedPropertiesDto GetSkypeUserAdvancedProperties(int userId);

        SkypeUserAdvancedPropertiesDto UpdateSkypeUserAdvancedProperties(int userId, SkypeUserAdvancedPropertiesDto properties);

        SkypeUserStatusDto UpdateSkypeUserStatus(int userId, SkypeUserStatusDto status);

        SkypeUserForwardingSettingsDto UpdateSkypeUserForwardingSettings(int userId, SkypeUserForwardingSettingsDto settings);

        SkypeUserForwardingSettingsDto GetSkypeUserForwardingSettings(int userId);

        SkypeUserPolicySettingsDto UpdateSkypeUserPolicySettings(int userId, SkypeUserPolicySettingsDto settings);

        SkypeUserPinPolicySettingsDto GetSkypeUserPinPolicySettings(int skypeUserId);

        SkypeUserPinPolicySettingsDto UpdateSkypeUserPinPolicySettings(SkypeUserPinPolicySettingsDto settings);

        /// <summary>
        /// The rows of the source, each marked feasible or with its error; only those in error when asked.
        /// </summary>
        SkypeBulkUsersFeasibilityDto CheckBulkSkypeUsersFeasibility(SkypeBulkUsersFeasibilityDto input);

        IList<LocationDto> ListLocationPolicies(Func<LocationDto, bool> filter);

        /// <summary>
        /// Stages the rows of the JSON source in the organisation, on the front end (also the pool of a row that names none); the staged rows.
        /// </summary>
        IEnumerable<SkypeBulkUsersResultDto> InsertSkypeBulkUsers(int organizationId, string usersJson, string frontEndFqdn);

        /// <summary>
        /// The server resource that serves a pool (by its FQDN or the start of its role), the home server's first; no pool means the front end.
        /// </summary>
        ServerResourceDto ReassignServer(string homeServer, string pool);

        /// <summary>
        /// Sets the provisioning status of a staged row; the status.
        /// </summary>
        string UpdateUsersTable(int stagingUserId, string status);

        SkypeUserDelegateDto AddSkypeUserDelegate(SkypeUserDelegateDto dto);

        SkypeUserDelegateDto RemoveSkypeUserDelegate(SkypeUserDelegateDto dto);

        SkypeUserTeamDto AddSkypeUserTeamMember(SkypeUserTeamDto dto);

        SkypeUserTeamDto RemoveSkypeUserTeamMember(SkypeUserTeamDto dto);
    }
}
