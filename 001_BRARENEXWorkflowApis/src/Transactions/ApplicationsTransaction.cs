namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.Applications;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The applications transaction over the panel database. No first-commit line calls the members that
    /// the interface declares yet, so each refuses with NotImplementedException.
    /// </summary>
    public class ApplicationsTransaction : ServicesBaseTransaction, IApplicationsTransaction
    {
        SiteproDto IApplicationsTransaction.SaveSiteproConf(SiteproDto sitepro) => throw new NotImplementedException();
        SiteproDto IApplicationsTransaction.GetSiteproDetails(int userId) => throw new NotImplementedException();
        SpamExpertsConfigDto IApplicationsTransaction.SaveSpamExpertsConf(SpamExpertsConfigDto spamExperts) => throw new NotImplementedException();
        SpamExpertsConfigDto IApplicationsTransaction.GetSpamExpertsDetails(int userId) => throw new NotImplementedException();
        SpamExpertsDomainsDto IApplicationsTransaction.GetAllSpamExpertsDomains(SpamExpertsDomainsSearchDto domainsSearch) => throw new NotImplementedException();
        SpamExpertsDomainDto IApplicationsTransaction.EnableSpamExpertsDomain(SpamExpertsDomainDto spamExpertsDomainDto) => throw new NotImplementedException();
        StatusDto IApplicationsTransaction.DisableSpamExpertsDomain(SpamExpertsDomainDto spamExpertsDomainDto) => throw new NotImplementedException();
        SpamExpertsWebAccessDto IApplicationsTransaction.RefreshOCA(SpamExpertsDomainDto spamExpertsDomainDto) => throw new NotImplementedException();
        SpamExpertsDomainDto IApplicationsTransaction.GetSpamExpertsDomainsDetails(int spamExpertsMailDomainId) => throw new NotImplementedException();
    }
}
