namespace BRARENEX.Workflow.Apis.Models.Office365Skype
{
    using System.Collections.Generic;

    /// <summary>
    /// The Skype Online settings of an organisation.
    /// </summary>
    public class SkypeOnlineOrgSettingsDto
    {
        public int OrganizationId { get; set; }

        public string TenantDomain { get; set; }

        public SkypeOnlinePrivacyConfigDto Privacy { get; set; }

        public SkypeOnlineMeetingConfigDto Meeting { get; set; }

        public SkypeOnlinePushNotificationConfigDto PushNotification { get; set; }

        public SkypeOnlineFederationSettingsDto Federation { get; set; }
    }

    /// <summary>
    /// The privacy configuration of an organisation.
    /// </summary>
    public class SkypeOnlinePrivacyConfigDto
    {
        public bool EnablePrivacyMode { get; set; }

        public bool AutoInitiateContacts { get; set; }

        public bool PublishLocationDataDefault { get; set; }

        public bool DisplayPublishedPhotoDefault { get; set; }
    }

    /// <summary>
    /// The meeting configuration of an organisation.
    /// </summary>
    public class SkypeOnlineMeetingConfigDto
    {
        public bool AdmitAnonymousUsersByDefault { get; set; }

        public bool AssignedConferenceTypeByDefault { get; set; }

        public string DesignateAsPresenter { get; set; }
    }

    /// <summary>
    /// The push notification configuration of an organisation.
    /// </summary>
    public class SkypeOnlinePushNotificationConfigDto
    {
        public bool EnableApplePushNotificationService { get; set; }

        public bool EnableMicrosoftPushNotificationService { get; set; }
    }

    /// <summary>
    /// A policy to assign (PolicyName), or the organisation's policies by type (voice, dialplan, conferencing,
    /// externalaccess, archiving, location, client, mobility).
    /// </summary>
    public class SkypeOnlineUserPolicyDto
    {
        public string PolicyName { get; set; }

        public Dictionary<string, List<string>> Policies { get; set; }
    }

    /// <summary>
    /// A federated domain to allow or block.
    /// </summary>
    public class SkypeOnlineFederatedDomainDto
    {
        public string Domain { get; set; }
    }

    /// <summary>
    /// A domain on an organisation's allowed or blocked list.
    /// </summary>
    public class SkypeOnlineOrgFederationDomainDto : SkypeOnlineFederatedDomainDto
    {
    }

    /// <summary>
    /// The federation settings of an organisation.
    /// </summary>
    public class SkypeOnlineFederationSettingsDto
    {
        public bool AllowFederatedUsers { get; set; }

        public bool AllowPublicUsers { get; set; }
    }

    /// <summary>
    /// The Skype Online details of a user: address and the policies assigned to it by type.
    /// </summary>
    public class SkypeOnlineMigrateUserDetailDto
    {
        public int O365UserId { get; set; }

        public string DisplayName { get; set; }

        public string SipAddress { get; set; }

        public Dictionary<string, string> Policies { get; set; }
    }

    /// <summary>
    /// The audio and video settings of a user, read with an authentication type.
    /// </summary>
    public class SkypeOnlineUserAudioVideoSettingsDto
    {
        public int SkypeOnlineUserAuthType { get; set; }

        public bool AudioVideoDisabled { get; set; }

        public bool IPAudioEnabled { get; set; }

        public bool IPVideoEnabled { get; set; }
    }
}
