/*
 * Reads and changes the Skype Online state of one Office 365 user. The user row is found in
 * o365_users, and its primary email address picks the SkypeOnline user inside the tenant of the
 * organisation's customer domain. User is the only path to that object, and it also hands back the
 * display name from the database row. Audio/video settings are a JSON object on the user: they are
 * read through ToObject and updated by merging the DTO into it under a lock. Policies are granted
 * by a type name that each Assign method fixes, and apiUserId is never used.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Models.Office365Skype;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Newtonsoft.Json.Linq;
    using Stubs.MicrosoftOnline;

    /// <summary>
    /// The Skype Online settings of the users of the owner's organisations, kept by Skype Online (its stand-in) under the
    /// user's address in the tenant of the organisation's domain.
    /// </summary>
    public class Office365SkypeUserTransaction : ServicesBaseTransaction, IOffice365SkypeUserTransaction
    {
        /// <inheritdoc />
        public SkypeOnlineMigrateUserDetailDto GetO365UserSkypeDetails(int owner, int apiUserId, int organizationId, int userId)
        {
            // The display name comes from the database row, not from the Skype user.
            var user = User(owner, organizationId, userId, out var displayName);
            return new SkypeOnlineMigrateUserDetailDto
            {
                O365UserId = userId,
                DisplayName = displayName,
                SipAddress = "sip:" + user.SipAddress,
                Policies = user.Policies.ToDictionary(p => p.Key, p => p.Value)
            };
        }

        /// <inheritdoc />
        public SkypeOnlineUserAudioVideoSettingsDto GetUserAudioVideoStatus(int owner, int apiUserId, int organizationId, int userId, int authType)
        {
            // authType is not stored with the user; the caller's value is copied into the result
            // after the conversion.
            var settings = User(owner, organizationId, userId, out _).AudioVideo.ToObject<SkypeOnlineUserAudioVideoSettingsDto>();
            settings.SkypeOnlineUserAuthType = authType;
            return settings;
        }

        /// <inheritdoc />
        public void UpdateUserAudioVideoStatus(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserAudioVideoSettingsDto settings)
        {
            var user = User(owner, organizationId, userId, out _);
            // Locking on the user's AudioVideo object keeps concurrent updates of the same user
            // from merging into it at once. Merge overlays the DTO's properties onto the stored
            // ones, and with Json.NET's default merge settings, null values in the DTO do not
            // overwrite stored values.
            lock (user.AudioVideo)
            {
                user.AudioVideo.Merge(JObject.FromObject(settings));
            }
        }

        /// <inheritdoc />
        public void AssignVoicePolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "voice", policy);

        /// <inheritdoc />
        public void AssignDialPlanPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "dialplan", policy);

        /// <inheritdoc />
        public void AssignConferencingPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "conferencing", policy);

        /// <inheritdoc />
        public void AssignExternalAccessPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "externalaccess", policy);

        /// <inheritdoc />
        public void AssignArchivingPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "archiving", policy);

        /// <inheritdoc />
        public void AssignLocationPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "location", policy);

        /// <inheritdoc />
        public void AssignClientPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "client", policy);

        /// <inheritdoc />
        public void AssignMobilityPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy) => Grant(owner, organizationId, userId, "mobility", policy);

        /// <summary>
        /// Grants the named policy under the given type. The type names are fixed by the Assign
        /// methods; for example, AssignVoicePolicyToUser passes "voice" and
        /// AssignMobilityPolicyToUser passes "mobility".
        /// </summary>
        private void Grant(int owner, int organizationId, int userId, string policyType, SkypeOnlineUserPolicyDto policy)
        {
            User(owner, organizationId, userId, out _).GrantPolicy(policyType, policy.PolicyName);
        }

        /// <summary>
        /// The user row must belong to the organisation and must not have status Deleted, otherwise
        /// KeyNotFoundException is thrown. The SkypeOnline user is then looked up by the row's
        /// primary email address in the tenant of the organisation's domain.
        /// </summary>
        private SkypeOnlineUser User(int owner, int organizationId, int userId, out string displayName)
        {
            var domain = Office365Data.Organization(Db, owner, organizationId).CustomerDomainName;
            var user = Db.QueryFirstOrDefault<Models.UserResources.O365UserDto>(
                "select primary_email_address, display_name from o365_users where o365_user_id = @userId and organization_id = @organizationId and status <> 'Deleted'",
                new { userId, organizationId }) ?? throw new KeyNotFoundException("The Office 365 user " + userId + " does not exist.");
            displayName = user.DisplayName;
            return SkypeOnline.Instance.Tenant(domain).User(user.PrimaryEmailAddress);
        }
    }
}
