namespace BRARENEX.Workflow.Apis.Models.DomainRegistrants
{
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// A domain registrar module ("domain registrant") and the user it belongs to.
    /// </summary>
    public class DomainRegistrantDetailDto
    {
        public int DomainRegistrantId { get; set; }

        public string RegistrantName { get; set; }

        public int UserId { get; set; }

        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Enables or disables a registrar module.
    /// </summary>
    public class DomainRegistrantEnableDisableDto
    {
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// One configuration variable of a registrar module.
    /// </summary>
    public class DomainRegistrantConfigurationDto
    {
        public int DomainRegistrantId { get; set; }

        public string VariableName { get; set; }

        public string VariableValue { get; set; }
    }

    /// <summary>
    /// A WHOIS privacy option of a registrar module; setting one selects it for the module.
    /// </summary>
    public class DomainRegistrantPrivacyDto
    {
        public int DomainRegistrantId { get; set; }

        public int RegistrantPrivacyId { get; set; }

        public string PrivacyName { get; set; }

        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// A search of the registrar modules or of a module's configuration.
    /// </summary>
    public class DomainRegistrantSearchDto : PaginationDto
    {
    }

    /// <summary>
    /// A search of a registrar module's privacy options.
    /// </summary>
    public class DomainRegistrantPrivacySearchDto : PaginationDto
    {
    }
}
