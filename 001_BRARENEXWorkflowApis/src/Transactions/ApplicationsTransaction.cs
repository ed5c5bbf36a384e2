/*
 * Implements IApplicationsTransaction over the panel database, reached through Db from
 * ServicesBaseTransaction. The Sitepro and SpamExperts members are explicit interface
 * implementations, callable only through the interface. GetApplications is public and is the one
 * member that reads data.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.ApplicationProvisioning;
    using BRARENEX.Workflow.Apis.Models.Applications;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The applications transaction over the panel database. No line calls its Sitepro and
    /// SpamExperts members yet, so each refuses with NotImplementedException.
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

        /// <inheritdoc />
        public ApplicationRoleDto GetApplications(int id, int applicationTypeId)
        {
            // Looks up a provisioned application by reference_id, not by its own key, together
            // with its application type. It takes the organisation name through an inner join, so
            // a row whose organization_id has no organisations row is not found. With no order by,
            // several matching rows give an arbitrary first one, and no match gives null. The
            // stored password and product cost are returned as read.
            return Db.QueryFirstOrDefault<ApplicationRoleDto>(
                "select a.organization_id, o.organization_name, a.application_node, a.first_name, a.last_name, a.location_code, a.user_principal_name, a.password, a.site_status, a.is_active, a.product_cost " +
                "from provisioned_applications a join organizations o on o.organization_id = a.organization_id where a.reference_id = @id and a.application_type_id = @applicationTypeId",
                new { id, applicationTypeId });
        }
    }
}
