using BRARENEX.Workflow.Apis.Models.ApplicationProvisioning;
using BRARENEX.Workflow.Apis.Models.Applications;
using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Stores and reads the settings for the Sitepro and SpamExperts integrations per user. It also
    /// turns SpamExperts filtering on and off per mail domain.
    /// </summary>
    public interface IApplicationsTransaction
    {
        /// <summary>
        /// SaveSiteproConf
        /// <remarks>Save Sitepro configurations details </remarks>
        /// </summary>
        /// <param name="sitepro"></param>
        /// <returns></returns>
        SiteproDto SaveSiteproConf(SiteproDto sitepro);

        /// <summary>
        /// GetSiteproDetails
        /// <remarks>Get Sitepro configurations details </remarks>
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        SiteproDto GetSiteproDetails(int userId);

        /// <summary>
        /// SaveSpamExpertsConf
        /// <remarks>Save SpamExperts configurations details </remarks>
        /// </summary>
        /// <param name="spamExperts"></param>
        /// <returns></returns>
        SpamExpertsConfigDto SaveSpamExpertsConf(SpamExpertsConfigDto spamExperts);

        /// <summary>
        /// GetSpamExpertsDetails
        /// <remarks>Get SpamExperts configurations details </remarks>
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        SpamExpertsConfigDto GetSpamExpertsDetails(int userId);

        /// <summary>
        /// GetAllSpamExpertsDomains
        /// <remarks>Get list of SpamExperts Domains </remarks>
        /// </summary>
        /// <param name="domainsSearch">SpamExpertsDomainsSearchDto</param>
        /// <returns></returns>
        SpamExpertsDomainsDto GetAllSpamExpertsDomains(SpamExpertsDomainsSearchDto domainsSearch);

        /// <summary>
        /// EnableSpamExpertsDomain
        /// <remarks>Enable SpamExperts Domain </remarks>
        /// </summary>
        /// <param name="spamExpertsDomainDto"></param>
        /// <returns></returns>
        SpamExpertsDomainDto EnableSpamExpertsDomain(SpamExpertsDomainDto spamExpertsDomainDto);

        /// <summary>
        /// DisableSpamExpertsDomain
        /// <remarks>Disable SpamExperts Domain </remarks>
        /// </summary>
        /// <param name="spamExpertsDomainDto"></param>
        /// <returns></returns>
        StatusDto DisableSpamExpertsDomain(SpamExpertsDomainDto spamExpertsDomainDto);

        /// <summary>
        /// RefreshOCA
        /// <remarks>Refresh OCA </remarks>
        /// </summary>
        /// <param name="spamExpertsDomainDto"></param>
        /// <returns></returns>
        SpamExpertsWebAccessDto RefreshOCA(SpamExpertsDomainDto spamExpertsDomainDto);

        /// <summary>
        /// GetSpamExpertsDomainsDetails
        /// <remarks>Get SpamExperts Domains Details </remarks>
        /// </summary>
        /// <param name="spamExpertsMailDomainId"></param>
        /// <returns></returns>
        SpamExpertsDomainDto GetSpamExpertsDomainsDetails(int spamExpertsMailDomainId);

        /// <summary>
        /// The application of the type provisioned for the record (an Exchange mail domain), with its organisation; null when there is none.
        /// </summary>
        ApplicationRoleDto GetApplications(int id, int applicationTypeId);
    }
}
