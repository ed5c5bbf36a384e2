/*
 * Each organisation's accepted mail domains are kept in two places. One is the tenant's
 * accepted-domain list. The other is an exchange_mail_domains row paired with a
 * provisioned_applications row of the Exchange application type, whose reference_id is the
 * domain's id. Adding changes the tenant first and writes both rows only if that succeeded.
 * Deleting checks access, removes the domain from the tenant and then deletes both rows. Update
 * and enable/disable touch only the database, are gated by can_access_organization, and report
 * success by whether a domain row changed.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Helpers;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;

    /// <summary>
    /// Exchange mail domains: accepted domains of the organisation's Exchange, recorded in exchange_mail_domains with
    /// their administrator's credentials in provisioned_applications.
    /// </summary>
    public class ExchangeMailDomainTransaction : ServicesBaseTransaction, IExchangeMailDomainTransaction
    {
        /// <summary>
        /// Starts with "select " so it can be used whole for the by-id read or cut down to the bare
        /// column list for the paged search.
        /// </summary>
        private const string Domain = "select d.exchange_mail_domain_id, d.organization_id, o.organization_name, d.mail_domain, d.is_active, d.created_date ";
        /// <summary>
        /// FROM clause shared by the paged search and the by-id read, so both return the same row
        /// shape with the organisation name joined in.
        /// </summary>
        private const string Domains = "from exchange_mail_domains d join organizations o on o.organization_id = d.organization_id ";

        /// <inheritdoc />
        public ExchangeMailDomainListDto GetExchangeMailDomainsForUser(int userId, ExchangeMailDomainSearchDto search)
        {
            // Substring(7) removes the seven characters "select ", so QueryPage receives only the
            // columns. The ::integer cast types the parameter when it is null, and a null
            // OrganizationId then lists every domain the user may access. Domains the user cannot
            // access never appear.
            var page = QueryPage<ExchangeMailDomainEntityDto>(Domain.Substring(7), Domains + "where can_access_organization(d.organization_id, @userId) and (@OrganizationId::integer is null or d.organization_id = @OrganizationId)",
                "d.mail_domain", search, new { userId, search.OrganizationId });
            return new ExchangeMailDomainListDto { exchangeMailDomains = page.Items, totalCount = page.TotalRecords };
        }

        /// <inheritdoc />
        public bool CheckIfMailDomainExists(string mailDomain)
        {
            // Both sides are lowercased, so "Example.org" matches an existing "example.org". Only
            // the database is checked, not the tenant.
            return Db.ExecuteScalar<bool>("select exists (select 1 from exchange_mail_domains where lower(mail_domain) = lower(@mailDomain))", new { mailDomain });
        }

        /// <inheritdoc />
        public bool AddExchangeMailDomain(ExchangeMailDomainDto input, int originalUserId, int conditionalUserId)
        {
            try
            {
                // The tenant is changed before anything is written, so a refused domain leaves
                // both tables untouched.
                ExchangeStandIn.Instance.Tenant(input.OrganizationId).AddAcceptedDomain(input.MailDomain);
            }
            catch (ExchangeException)
            {
                // Every ExchangeException, whatever its error, becomes false rather than an
                // exception.
                return false;
            }

            // A single statement inserts the domain and, through the CTE's returned id, its
            // application row, so the application's reference_id always equals the new domain id.
            // The principal name is "administrator@" followed by the domain. The password is
            // stored Base64-encrypted with PasswordSharedKey. created_by is originalUserId and
            // modified_by is conditionalUserId.
            Db.Execute(
                "with domain as (insert into exchange_mail_domains (organization_id, mail_domain, created_by, modified_by) values (@OrganizationId, @MailDomain, @originalUserId, @conditionalUserId) returning exchange_mail_domain_id) " +
                "insert into provisioned_applications (application_type_id, reference_id, organization_id, application_node, first_name, last_name, location_code, user_principal_name, password, site_status) " +
                "select @type, exchange_mail_domain_id, @OrganizationId, @MailDomain, @FirstName, @LastName, @LocationCode, 'administrator@' || @MailDomain, @password, @status from domain",
                new
                {
                    input.OrganizationId, input.MailDomain, input.FirstName, input.LastName, input.LocationCode, originalUserId, conditionalUserId, type = (int)ApplicationTypeEnum.Exchange,
                    password = ProvisioningEncryption.EncryptStringToBase64String(input.Password, ProvisioningEncryption.PasswordSharedKey), status = ApplicationSiteStatus.Active.ToDescription()
                });
            return true;
        }

        /// <inheritdoc />
        public ExchangeMailDomainEntityDto GetExchangeMailDomainById(int exgMaildomainId)
        {
            // Returns null when no row has this id; DeleteExchangeMailDomain relies on that.
            return Db.QueryFirstOrDefault<ExchangeMailDomainEntityDto>(Domain + Domains + "where d.exchange_mail_domain_id = @exgMaildomainId", new { exgMaildomainId });
        }

        /// <inheritdoc />
        public bool UpdateExchangeMailDomain(int exgMaildomainId, UpdateMailDomainDto input, int conditionalUserId, int originalUserId)
        {
            // The domain row changes only if either user can access its organisation. The
            // application CTE updates only ids returned by the domain CTE, so an unknown or
            // refused id changes nothing. Null names or location codes keep their stored values
            // through coalesce, while IsActive is always written. The count of updated domain
            // rows, 0 or 1, is compared with 0 to give the result.
            return Db.ExecuteScalar<int>(
                "with domain as (update exchange_mail_domains set is_active = @IsActive, modified_by = @conditionalUserId where exchange_mail_domain_id = @exgMaildomainId " +
                "and (can_access_organization(organization_id, @conditionalUserId) or can_access_organization(organization_id, @originalUserId)) returning exchange_mail_domain_id), " +
                "application as (update provisioned_applications set first_name = coalesce(@FirstName, first_name), last_name = coalesce(@LastName, last_name), " +
                "location_code = coalesce(@LocationCode, location_code), is_active = @IsActive where application_type_id = @type and reference_id in (select * from domain) returning 1) " +
                "select count(*) from domain",
                new { input.FirstName, input.LastName, input.LocationCode, input.IsActive, exgMaildomainId, conditionalUserId, originalUserId, type = (int)ApplicationTypeEnum.Exchange }) > 0;
        }

        /// <inheritdoc />
        public bool DeleteExchangeMailDomain(int exgMaildomainId, int originalUserId)
        {
            var domain = GetExchangeMailDomainById(exgMaildomainId);
            // An unknown id and a user without access to the domain's organisation both return
            // false before the tenant is touched.
            if (domain == null || !Db.ExecuteScalar<bool>("select can_access_organization(@OrganizationId, @originalUserId)", new { domain.OrganizationId, originalUserId }))
            {
                return false;
            }

            try
            {
                ExchangeStandIn.Instance.Tenant(domain.OrganizationId).RemoveAcceptedDomain(domain.MailDomain);
            }
            catch (ExchangeException e)
            {
                // A domain the tenant no longer has counts as removed, so the rows are still
                // deleted. Any other refusal keeps the rows and returns false.
                if (e.Error != ExchangeError.NotFound)
                {
                    return false;
                }
            }

            // Deletes the application row, found by type and reference_id, before its domain row,
            // in one command.
            Db.Execute(
                "delete from provisioned_applications where application_type_id = @type and reference_id = @exgMaildomainId; delete from exchange_mail_domains where exchange_mail_domain_id = @exgMaildomainId",
                new { exgMaildomainId, type = (int)ApplicationTypeEnum.Exchange });
            return true;
        }

        /// <inheritdoc />
        public bool EnableDisableExchangeMailDomain(int exgMaildomainId, bool isActive, int originalUserId)
        {
            // Same CTE shape as UpdateExchangeMailDomain, but only the active flag changes and
            // only originalUserId's access counts. Returns true when the domain row was updated.
            return Db.ExecuteScalar<int>(
                "with domain as (update exchange_mail_domains set is_active = @isActive, modified_by = @originalUserId where exchange_mail_domain_id = @exgMaildomainId " +
                "and can_access_organization(organization_id, @originalUserId) returning exchange_mail_domain_id), " +
                "application as (update provisioned_applications set is_active = @isActive where application_type_id = @type and reference_id in (select * from domain) returning 1) " +
                "select count(*) from domain",
                new { exgMaildomainId, isActive, originalUserId, type = (int)ApplicationTypeEnum.Exchange }) > 0;
        }
    }
}
