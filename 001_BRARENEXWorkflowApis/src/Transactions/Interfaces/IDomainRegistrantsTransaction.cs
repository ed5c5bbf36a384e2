namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.DomainRegistrants;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The domain registrants transaction: the domain registrar modules, their configuration and WHOIS privacy options.
    /// </summary>
    public interface IDomainRegistrantsTransaction
    {
        /// <summary>
        /// A page of all registrar modules.
        /// </summary>
        PagedListDto<DomainRegistrantDetailDto> GetAllDomainRegistrantsServRoot(DomainRegistrantSearchDto search);

        /// <summary>
        /// True when the registrar module belongs to the user.
        /// </summary>
        bool CheckAuthorizedUser(int registrantId, int apiUserId);

        /// <summary>
        /// Deletes the registrar module with its configuration and privacy options.
        /// </summary>
        void DeleteRegistrant(int registrantId);

        /// <summary>
        /// The registrar module, or null.
        /// </summary>
        DomainRegistrantDetailDto GetDomainRegistrantDetails(int registrantId);

        /// <summary>
        /// Enables or disables the user's registrar module.
        /// </summary>
        void UpdateDomainRegistrant(int registrantId, DomainRegistrantEnableDisableDto input, int apiUserId);

        /// <summary>
        /// A page of the registrar module's configuration variables, by name.
        /// </summary>
        PagedListDto<DomainRegistrantConfigurationDto> GetDomainRegistrantConfiguration(int registrantId, DomainRegistrantSearchDto search);

        /// <summary>
        /// Sets a configuration variable of the registrar module (adds it or replaces its value).
        /// </summary>
        void AddDomainRegistrantConfiguration(DomainRegistrantConfigurationDto input);

        /// <summary>
        /// Selects the privacy option for its registrar module; an option of another module changes nothing.
        /// </summary>
        void SetDomainRegistrantPrivacy(DomainRegistrantPrivacyDto input);

        /// <summary>
        /// A page of the registrar module's privacy options, with the selected one marked.
        /// </summary>
        PagedListDto<DomainRegistrantPrivacyDto> GetDomainRegistrantPrivacy(int registrantId, DomainRegistrantPrivacySearchDto search);
    }
}
