/*
 * Declares the Skype Online operations for one user: reading migration details and audio/video
 * settings, updating those settings, and assigning each kind of policy. Every member takes the
 * owner, the acting API user, the organisation and the user in that order, so the owner and
 * organisation bound which users can be reached.
 */
namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Office365Skype;

    /// <summary>
    /// The Skype Online settings of the users of the owner's Office 365 organisations (KeyNotFoundException for another
    /// user); a policy the organisation does not have is refused with ArgumentException.
    /// </summary>
    public interface IOffice365SkypeUserTransaction
    {
        SkypeOnlineMigrateUserDetailDto GetO365UserSkypeDetails(int owner, int apiUserId, int organizationId, int userId);

        /// <summary>
        /// Only this read takes authType in addition to the shared arguments.
        /// </summary>
        SkypeOnlineUserAudioVideoSettingsDto GetUserAudioVideoStatus(int owner, int apiUserId, int organizationId, int userId, int authType);

        void UpdateUserAudioVideoStatus(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserAudioVideoSettingsDto settings);

        /// <summary>
        /// The Assign members share one shape: a SkypeOnlineUserPolicyDto applied to the user named
        /// by organizationId and userId, each member for one kind of policy.
        /// </summary>
        void AssignVoicePolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignDialPlanPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignConferencingPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignExternalAccessPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignArchivingPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignLocationPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignClientPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);

        void AssignMobilityPolicyToUser(int owner, int apiUserId, int organizationId, int userId, SkypeOnlineUserPolicyDto policy);
    }
}
