namespace BRARENEX.Workflow.Apis.Models.Skype
{
    using System.Collections.Generic;

    /// <summary>
    /// A Skype for Business user of an organisation: the input of a creation and a stored row.
    /// </summary>
    public class SkypeUserDto
    {
        public int Id { get; set; }

        public int OrganizationId { get; set; }

        /// <summary>
        /// The id of the user's SIP domain.
        /// </summary>
        public int SipDomain { get; set; }

        public int? Puid { get; set; }

        public string Username { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// The token of the organisation's connector to its front-end server (input only).
        /// </summary>
        public string ConnectorToken { get; set; }

        /// <summary>
        /// The registrar pools offered; the selected one is the user's.
        /// </summary>
        public IEnumerable<SkypePoolDto> PoolsList { get; set; }

        public string DialPlan { get; set; }

        public string VoicePolicy { get; set; }

        public string PinPolicy { get; set; }

        public string ClientPolicy { get; set; }

        public string ConferencePolicy { get; set; }

        public string ArchivingPolicy { get; set; }

        public string ExternalAccessPolicy { get; set; }

        public string LocationPolicy { get; set; }

        public string HostedVoiceMail { get; set; }

        public string LineUri { get; set; }

        public string LineServerUri { get; set; }

        public string RegistrarPool { get; set; }

        public string HomeServer { get; set; }

        public string PoolFqdn { get; set; }

        public string AaaAccount { get; set; }

        public bool? EnableVoiceMail { get; set; }

        public bool? TSCollabPack { get; set; }

        public bool? UserEnabled { get; set; }

        /// <summary>
        /// Staged, Success or Failure: how far the user was provisioned on the server.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Why a bulk-imported row was refused or flagged, or null.
        /// </summary>
        public string ErrorCode { get; set; }

        public string EIPowerShellVersion { get; set; }
    }

    /// <summary>
    /// A registrar pool offered to a new user.
    /// </summary>
    public class SkypePoolDto
    {
        public string FQDN { get; set; }

        public bool? IsSelected { get; set; }
    }

    /// <summary>
    /// The filter of the Skype user list.
    /// </summary>
    public class SkypeUserSearchDto
    {
        public int? OrganizationId { get; set; }

        public string Username { get; set; }
    }

    /// <summary>
    /// The on-premises Skype users found for an id (none for an unknown id).
    /// </summary>
    public class SkypeUserResourceDto
    {
        public IEnumerable<SkypeUserDto> OnPremSkypeUsers { get; set; }
    }

    /// <summary>
    /// A SIP domain of an organisation.
    /// </summary>
    public class SkypeSipDomainDto
    {
        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public string SipDomainName { get; set; }
    }

    public class SkypeUserChangePasswordDto
    {
        public string Password { get; set; }
    }

    public class SkypeUserGeneralProfileDto
    {
        public int UserId { get; set; }

        public string DisplayName { get; set; }

        public string PoolFqdn { get; set; }
    }

    public class SkypeUserTelephonySettingsDto
    {
        public bool? EnterpriseVoiceEnabled { get; set; }

        public string LineUri { get; set; }

        public string PSTNTrunk { get; set; }
    }

    public class SkypeUserAdvancedPropertiesDto
    {
        /// <summary>
        /// The address of the recording bot; its last segment names it on the server.
        /// </summary>
        public string RecordingBot { get; set; }

        public bool? UMDisabled { get; set; }
    }

    public class SkypeUserStatusDto
    {
        public bool? UserEnabled { get; set; }

        public bool IsDeleted { get; set; }

        public bool UpdateSkypeColleagues { get; set; }
    }

    public class SkypeUserForwardingSettingsDto
    {
        public bool? EnabledForE964 { get; set; }

        public string ForwardingDestination { get; set; }

        public string ForwardingNumber { get; set; }

        public string ForwardingType { get; set; }
    }

    public class SkypeUserPolicySettingsDto
    {
        public string ArchivingPolicy { get; set; }

        public string ClientPolicy { get; set; }

        public string ClientVersionPolicy { get; set; }

        public string ConferencingPolicy { get; set; }

        public string ExternalAccessPolicy { get; set; }

        public string HostedVoicemailPolicy { get; set; }

        public string LocationPolicy { get; set; }

        public string MobilityPolicy { get; set; }

        public string PresencePolicy { get; set; }

        public string VoicePolicy { get; set; }
    }

    /// <summary>
    /// The PIN policy of a user's directory server: Enabled or Disabled.
    /// </summary>
    public class SkypeUserPinPolicySettingsDto
    {
        public int UserId { get; set; }

        public string PinPolicyStatus { get; set; }

        public string DirectoryServer { get; set; }
    }

    /// <summary>
    /// A bulk source (JSON rows) and its filter; answered with its rows, each marked feasible or not.
    /// </summary>
    public class SkypeBulkUsersFeasibilityDto
    {
        public string Source { get; set; }

        /// <summary>
        /// Only the rows in error are answered, and nothing is imported.
        /// </summary>
        public bool UserErrorsOnly { get; set; }

        public IList<SkypeBulkUsersListDto> SkypeUserBulks { get; set; }
    }

    /// <summary>
    /// A bulk import request (its source and connector), and a row of its source.
    /// </summary>
    public class SkypeBulkUsersListDto : SkypeBulkUsersFeasibilityDto
    {
        public string ConnectorToken { get; set; }

        /// <summary>
        /// The user name.
        /// </summary>
        public string SAMAccount { get; set; }

        public int? Puid { get; set; }

        public string RegistrarPool { get; set; }

        public string LineUri { get; set; }

        public bool? Feasible { get; set; }

        public string ErrorCode { get; set; }
    }

    /// <summary>
    /// A row of a bulk import as staged.
    /// </summary>
    public class SkypeBulkUsersResultDto
    {
        public int Id { get; set; }

        public string Username { get; set; }

        public string ErrorCode { get; set; }
    }

    public class SkypeUserDelegateDto
    {
        public int SkypeUserId { get; set; }

        public int DelegateUserId { get; set; }
    }

    public class SkypeUserTeamDto
    {
        public int SkypeUserId { get; set; }

        public int TeamMemberUserId { get; set; }
    }

    public class LocationDto
    {
        public string LocationPolicyName { get; set; }
    }

    /// <summary>
    /// A response-group queue: its name and the parts (applications) it is made of.
    /// </summary>
    public class SkypeQueueDto
    {
        public int SkypeQueueId { get; set; }

        public string ResponseQueueName { get; set; }

        public string Description { get; set; }

        public IEnumerable<SkypeQueuePartDto> SkypeQueueParts { get; set; }
    }

    public class SkypeQueuePartDto
    {
        public string ApplicationPath { get; set; }
    }

    public class SkypeQueueSearchDto
    {
        public string UserId { get; set; }
    }
}
