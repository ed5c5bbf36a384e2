namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Office365Skype;

    /// <summary>
    /// The Skype Online settings of the owner's Office 365 organisations (KeyNotFoundException for another organisation).
    /// </summary>
    public interface IOffice365SkypeOrganizationTransaction
    {
        /// <summary>
        /// All the settings of the organisation.
        /// </summary>
        SkypeOnlineOrgSettingsDto GetOffice365SkypeOrganizationDetails(int owner, int apiUserId, int organizationId);

        SkypeOnlinePrivacyConfigDto GetOffice365SkypeOrganizationPrivacySettings(int owner, int apiUserId, int organizationId);

        SkypeOnlineMeetingConfigDto GetOffice365SkypeOrganizationMeetingSettings(int owner, int apiUserId, int organizationId);

        SkypeOnlinePushNotificationConfigDto GetOffice365SkypeOrganizationNotificationSettings(int owner, int apiUserId, int organizationId);

        /// <summary>
        /// The organisation's policies by type.
        /// </summary>
        SkypeOnlineUserPolicyDto GetOffice365SUserPolicies(int owner, int apiUserId, int organizationId);

        void UpdateOffice365OrganizationPrivacySettings(int owner, int apiUserId, int organizationId, SkypeOnlinePrivacyConfigDto settings);

        void UpdateOffice365OrganizationMeetingSettings(int owner, int apiUserId, int organizationId, SkypeOnlineMeetingConfigDto settings);

        void UpdateOffice365OrganizationPushNotificationSettings(int owner, int apiUserId, int organizationId, SkypeOnlinePushNotificationConfigDto settings);

        void UpdateFederationSettings(int owner, int apiUserId, int organizationId, SkypeOnlineFederationSettingsDto settings);

        /// <summary>
        /// Allows the domain (ArgumentException when it is allowed already).
        /// </summary>
        void AddAllowedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain);

        /// <summary>
        /// Blocks the domain (ArgumentException when it is blocked already).
        /// </summary>
        void AddBlockedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain);

        /// <summary>
        /// Takes the domain off the allowed list (KeyNotFoundException when it is not on it).
        /// </summary>
        void RemoveAllowedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain);

        /// <summary>
        /// Takes the domain off the blocked list (KeyNotFoundException when it is not on it).
        /// </summary>
        void RemoveBlockedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain);

        IEnumerable<SkypeOnlineOrgFederationDomainDto> GetAllowedFederatedDomains(int owner, int apiUserId, int organizationId);

        IEnumerable<SkypeOnlineOrgFederationDomainDto> GetBlockedFederatedDomains(int owner, int apiUserId, int organizationId);
    }
}
