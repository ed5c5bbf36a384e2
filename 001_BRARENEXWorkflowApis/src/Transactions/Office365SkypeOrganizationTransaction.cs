/*
 * Reads and writes an organisation's Skype Online settings. It first finds the organisation's
 * customer domain in the database, then works on the SkypeOnline tenant kept under that domain.
 * Each settings group (Privacy, Meeting, PushNotification, Federation) sits in the tenant as a
 * JSON object under its name. Reads turn it into the matching DTO with ToObject, and writes
 * replace it with JObject.FromObject of the DTO. Federated domains live in two tenant lists,
 * allowed and blocked, changed through the tenant's AddDomain and RemoveDomain. The tenant is
 * looked up afresh on every call, so the class holds no state between calls, and apiUserId is
 * never used.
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
    /// The Skype Online settings of the owner's organisations, kept by Skype Online (its stand-in) in the tenant of the
    /// organisation's domain.
    /// </summary>
    public class Office365SkypeOrganizationTransaction : ServicesBaseTransaction, IOffice365SkypeOrganizationTransaction
    {
        /// <inheritdoc />
        public SkypeOnlineOrgSettingsDto GetOffice365SkypeOrganizationDetails(int owner, int apiUserId, int organizationId)
        {
            // The domain is resolved once and reused for both the tenant and TenantDomain, instead
            // of calling Tenant, which would look the organisation up again.
            var domain = Office365Data.Organization(Db, owner, organizationId).CustomerDomainName;
            var tenant = SkypeOnline.Instance.Tenant(domain);
            // All four groups are read from the same tenant object. The configuration names here
            // must match the ones the Update methods write, or reads and writes would use
            // different entries.
            return new SkypeOnlineOrgSettingsDto
            {
                OrganizationId = organizationId,
                TenantDomain = domain,
                Privacy = tenant.GetConfiguration("Privacy").ToObject<SkypeOnlinePrivacyConfigDto>(),
                Meeting = tenant.GetConfiguration("Meeting").ToObject<SkypeOnlineMeetingConfigDto>(),
                PushNotification = tenant.GetConfiguration("PushNotification").ToObject<SkypeOnlinePushNotificationConfigDto>(),
                Federation = tenant.GetConfiguration("Federation").ToObject<SkypeOnlineFederationSettingsDto>()
            };
        }

        /// <inheritdoc />
        public SkypeOnlinePrivacyConfigDto GetOffice365SkypeOrganizationPrivacySettings(int owner, int apiUserId, int organizationId) => Tenant(owner, organizationId).GetConfiguration("Privacy").ToObject<SkypeOnlinePrivacyConfigDto>();

        /// <inheritdoc />
        public SkypeOnlineMeetingConfigDto GetOffice365SkypeOrganizationMeetingSettings(int owner, int apiUserId, int organizationId) => Tenant(owner, organizationId).GetConfiguration("Meeting").ToObject<SkypeOnlineMeetingConfigDto>();

        /// <inheritdoc />
        public SkypeOnlinePushNotificationConfigDto GetOffice365SkypeOrganizationNotificationSettings(int owner, int apiUserId, int organizationId) => Tenant(owner, organizationId).GetConfiguration("PushNotification").ToObject<SkypeOnlinePushNotificationConfigDto>();

        /// <inheritdoc />
        public SkypeOnlineUserPolicyDto GetOffice365SUserPolicies(int owner, int apiUserId, int organizationId)
        {
            // Each policy list is copied with ToList, so the returned DTO holds new lists and
            // changing them does not change the tenant's Policies.
            return new SkypeOnlineUserPolicyDto { Policies = Tenant(owner, organizationId).Policies.ToDictionary(p => p.Key, p => p.Value.ToList()) };
        }

        /// <inheritdoc />
        public void UpdateOffice365OrganizationPrivacySettings(int owner, int apiUserId, int organizationId, SkypeOnlinePrivacyConfigDto settings) => Tenant(owner, organizationId).SetConfiguration("Privacy", JObject.FromObject(settings));

        /// <inheritdoc />
        public void UpdateOffice365OrganizationMeetingSettings(int owner, int apiUserId, int organizationId, SkypeOnlineMeetingConfigDto settings) => Tenant(owner, organizationId).SetConfiguration("Meeting", JObject.FromObject(settings));

        /// <inheritdoc />
        public void UpdateOffice365OrganizationPushNotificationSettings(int owner, int apiUserId, int organizationId, SkypeOnlinePushNotificationConfigDto settings) => Tenant(owner, organizationId).SetConfiguration("PushNotification", JObject.FromObject(settings));

        /// <inheritdoc />
        public void UpdateFederationSettings(int owner, int apiUserId, int organizationId, SkypeOnlineFederationSettingsDto settings) => Tenant(owner, organizationId).SetConfiguration("Federation", JObject.FromObject(settings));

        /// <inheritdoc />
        public void AddAllowedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain)
        {
            var tenant = Tenant(owner, organizationId);
            // AddDomain is handed the tenant's allowed list as the list to change, so one tenant
            // method serves both lists; what happens to a domain already present is up to the
            // tenant.
            tenant.AddDomain(tenant.AllowedDomains, domain.Domain);
        }

        /// <inheritdoc />
        public void AddBlockedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain)
        {
            var tenant = Tenant(owner, organizationId);
            // Same call as for allowed domains, with the blocked list as the target.
            tenant.AddDomain(tenant.BlockedDomains, domain.Domain);
        }

        /// <inheritdoc />
        public void RemoveAllowedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain)
        {
            var tenant = Tenant(owner, organizationId);
            // The allowed list is passed as the list to remove from.
            tenant.RemoveDomain(tenant.AllowedDomains, domain.Domain);
        }

        /// <inheritdoc />
        public void RemoveBlockedFederatedDomain(int owner, int apiUserId, int organizationId, SkypeOnlineFederatedDomainDto domain)
        {
            var tenant = Tenant(owner, organizationId);
            // The blocked list is passed as the list to remove from.
            tenant.RemoveDomain(tenant.BlockedDomains, domain.Domain);
        }

        /// <inheritdoc />
        public IEnumerable<SkypeOnlineOrgFederationDomainDto> GetAllowedFederatedDomains(int owner, int apiUserId, int organizationId)
        {
            // ToList builds the DTOs now from the list's current contents, rather than later when
            // the caller enumerates.
            return Tenant(owner, organizationId).AllowedDomains.Select(d => new SkypeOnlineOrgFederationDomainDto { Domain = d }).ToList();
        }

        /// <inheritdoc />
        public IEnumerable<SkypeOnlineOrgFederationDomainDto> GetBlockedFederatedDomains(int owner, int apiUserId, int organizationId)
        {
            // Materialised like the allowed list, from BlockedDomains.
            return Tenant(owner, organizationId).BlockedDomains.Select(d => new SkypeOnlineOrgFederationDomainDto { Domain = d }).ToList();
        }

        /// <summary>
        /// Resolves owner and organisation to the organisation's customer domain and returns the
        /// SkypeOnline tenant under that domain. Every public method except
        /// GetOffice365SkypeOrganizationDetails goes through here, so each call does one database
        /// lookup.
        /// </summary>
        private SkypeOnlineTenant Tenant(int owner, int organizationId)
        {
            return SkypeOnline.Instance.Tenant(Office365Data.Organization(Db, owner, organizationId).CustomerDomainName);
        }
    }
}
