/*
 * Creates, reads and changes Office 365 organisations and their users with SQL over the
 * organizations table and the o365_* tables, and finds partner customers through
 * PartnerCenter.Instance. Most statements limit rows to the caller's owner and to is_office365
 * organisations, either through the OwnedOrganization fragment or by calling
 * Office365Data.Organization before statements that filter only by organisation id. Uniqueness is
 * enforced inside the insert statements with not exists, so a duplicate yields no row rather than
 * a database error. Each method then turns that into 0, null or an exception. An organisation that
 * is really created or imported also gets a default ActiveSync policy.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.Common.Helpers;
    using BRARENEX.DAL.Organizations;
    using BRARENEX.Workflow.Apis.Models.Organization;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.UserResources;
    using Newtonsoft.Json;
    using Stubs.MicrosoftOnline;

    /// <summary>
    /// The Office 365 organisations over the organizations table and the o365_* tables; partner customers through the
    /// partner stand-in.
    /// </summary>
    public partial class OrganizationTransaction
    {
        private const string OwnedOrganization = "from organizations o where o.organization_id = @organizationId and o.owner_id = @owner and o.is_office365";

        /// <inheritdoc />
        public OrganizationIdDto SaveOrganization(int owner, int apiUserId, O365OrganizationDto organization)
        {
            // The insert runs only when no organisation of any owner has the same system name or
            // domain, compared case-insensitively; otherwise no row comes back and the id becomes
            // 0. The name falls back to the system name when CompanyName is null, a TransferType
            // of 0 means O365Type, and a null currency uses the region currency. For example,
            // CompanyName null with SystemName "acme" gives organization_name "acme".
            var organizationId = Db.QueryFirstOrDefault<int?>(
                "insert into organizations (organization_name, created_by, owner_id, system_name, domain_name, is_office365, subscription_type, currency_code) " +
                "select coalesce(@CompanyName, @SystemName), @apiUserId, @owner, @SystemName, @domain, true, @type, @currency where not exists " +
                "(select 1 from organizations where lower(system_name) = lower(@SystemName) or lower(domain_name) = lower(@domain)) returning organization_id",
                new
                {
                    organization.CompanyName, organization.SystemName, apiUserId, owner, domain = organization.CustomerDetail.CustomerDomainName,
                    type = organization.TransferType == 0 ? (int)TransferSubscriptionType.O365Type : organization.TransferType,
                    currency = organization.CurrencyCode ?? LanguageHelper.GetRegionCurrency()
                }) ?? 0;
            // The SQL skips this when the id is 0, so a duplicate gets no policy and the caller
            // receives OrganizationId 0.
            AddDefaultActiveSyncPolicy(organizationId);
            return new OrganizationIdDto { OrganizationId = organizationId };
        }

        /// <inheritdoc />
        public void SaveAdminUser(int owner, int apiUserId, O365OrganizationDto organization)
        {
            // Both statements go in one command. The update touches only an organisation of this
            // owner, and the insert selects from OwnedOrganization. So for an unknown, foreign or
            // non-Office 365 organisation, no admin row is added and nothing is reported. The
            // admin is stored with display name Administrator and status Active.
            Db.Execute(
                "update organizations set default_target_address = @DefaultTargetAddress where organization_id = @organizationId and owner_id = @owner; " +
                "insert into o365_users (organization_id, display_name, primary_email_address, password, status, is_admin, created_by) " +
                "select organization_id, 'Administrator', @AdminUsername, @AdminPassword, 'Active', true, @apiUserId " + OwnedOrganization,
                new { organization.DefaultTargetAddress, organization.AdminUsername, organization.AdminPassword, organizationId = organization.O365Org.O365OrganizationId, owner, apiUserId });
        }

        /// <inheritdoc />
        public void DeleteOrganization(int owner, int apiUserId, int organizationId)
        {
            // An affected row count of 0 means no Office 365 organisation with this id belongs to
            // the owner, which is reported as KeyNotFoundException.
            if (Db.Execute("delete from organizations o where o.organization_id = @organizationId and o.owner_id = @owner and o.is_office365", new { organizationId, owner }) == 0)
            {
                throw new KeyNotFoundException("The Office 365 organization " + organizationId + " does not exist.");
            }
        }

        /// <inheritdoc />
        public O365OrganizationDto GetOffice365OrganizationDetails(int owner, int apiUserId, int organizationId)
        {
            // The left join keeps the organisation when it has no admin user, leaving
            // admin_username and admin_password null. With several non-deleted admins, ordering by
            // o365_user_id with limit 1 picks the lowest id. The other columns come from
            // ForGetO365Organizations.
            return Db.QueryFirstOrDefault<O365OrganizationDto>(
                "select " + new ForGetO365Organizations().Columns + ", a.primary_email_address as admin_username, a.password as admin_password " + OwnedOrganization.Replace(" where ",
                " left join o365_users a on a.organization_id = o.organization_id and a.is_admin and a.status <> 'Deleted' where ") + " order by a.o365_user_id limit 1",
                new { organizationId, owner })
                ?? throw new KeyNotFoundException("The Office 365 organization " + organizationId + " does not exist.");
        }

        /// <inheritdoc />
        public void TransferOrganization(int owner, int apiUserId, int organizationId, TransferSubscriptionType transferType, int operationType)
        {
            // The result is unused; the lookup runs first because the two updates below filter
            // only by organisation id, not by owner.
            Office365Data.Organization(Db, owner, organizationId);
            // The subscriptions update matches only when operationType is 2; for any other value
            // only the organisation's own subscription_type changes. The enum is stored as its int
            // value.
            Db.Execute(
                "update organizations set subscription_type = @transferType where organization_id = @organizationId; " +
                "update o365_subscriptions set subscription_type = @transferType where organization_id = @organizationId and @operationType = 2",
                new { transferType = (int)transferType, organizationId, operationType });
        }

        /// <inheritdoc />
        public O365AssignLicenseUserResultsDto SaveO365User(int owner, int apiUserId, O365UserDto user, DateTime createdDate)
        {
            // The organisation id comes from CustomerDetailId. The insert happens only if the
            // organisation is the owner's Office 365 one and it has no non-deleted user with the
            // same email, ignoring case; a deleted user's address can therefore be reused.
            var userId = Db.QueryFirstOrDefault<int?>(
                "insert into o365_users (organization_id, display_name, first_name, last_name, primary_email_address, password, assigned_license, licensing_plans, " +
                "picture, created_by, created_date) select o.organization_id, @DisplayName, @FirstName, @LastName, @PrimaryEmailAddress, @Password, @AssignedLicense, " +
                "@LicensingPlans, @Picture, @apiUserId, @createdDate " + OwnedOrganization + " and not exists (select 1 from o365_users u where " +
                "u.organization_id = o.organization_id and lower(u.primary_email_address) = lower(@PrimaryEmailAddress) and u.status <> 'Deleted') returning o365_user_id",
                new
                {
                    user.DisplayName, user.FirstName, user.LastName, user.PrimaryEmailAddress, user.Password, user.AssignedLicense, user.LicensingPlans, user.Picture,
                    apiUserId, createdDate, organizationId = user.CustomerDetailId, owner
                });
            // When no row comes back, because of a duplicate address or a foreign organisation,
            // the result is ObjectId 0 rather than an exception.
            return new O365AssignLicenseUserResultsDto { ObjectId = userId ?? 0 };
        }

        /// <inheritdoc />
        public O365UsersToAddDto UsersToBeAddedOnUpdate(int owner, int apiUserId, int organizationId)
        {
            var organization = Office365Data.Organization(Db, owner, organizationId);
            // Only users with status Pending, in id order; that order decides which picture is
            // returned below.
            var users = Db.Query<O365UserDto>(
                "select o365_user_id as user_id, licensing_plans, picture from o365_users where organization_id = @organizationId and status = 'Pending' order by o365_user_id",
                new { organizationId });
            // Ids are returned as strings. The licensing plans of all pending users are combined
            // without duplicates, with null plans counted as none; for example, [A,B] and [B] give
            // [A,B]. Picture is the highest-id pending user's, or null when none is pending.
            return new O365UsersToAddDto
            {
                Users = users.Select(u => u.UserId.ToString()).ToList(),
                LicenseMailboxPlans = users.SelectMany(u => u.LicensingPlans ?? new string[0]).Distinct().ToList(),
                ProvisioningServerFqdn = organization.ProvisioningServerFqdn,
                DefaultDomainName = organization.CustomerDomainName,
                Picture = users.LastOrDefault()?.Picture
            };
        }

        /// <inheritdoc />
        public BackgroundJobDto SaveBackGroundJobs(int owner, int apiUserId, object config, int createdBy, string jobType, ProvisioningServers provisioningServer,
            ProvisioningServerTypes provisioningServerType, JobExecutionOrder executionOrder, int customerDetailId, string description,
            int dependsOnJobId, bool isEnabled, int componentId)
        {
            // Enum arguments are stored as ints, and config is serialised to a JSON string with
            // Json.NET. Status and created_date are not set by the insert, so the returned DTO
            // carries whatever the table fills in for them.
            return Db.QueryFirstOrDefault<BackgroundJobDto>(
                "insert into background_jobs (owner_id, api_user_id, created_by, job_type, provisioning_server, provisioning_server_type, execution_order, " +
                "customer_detail_id, description, depends_on_job_id, is_enabled, component_id, config) values (@owner, @apiUserId, @createdBy, @jobType, " +
                "@provisioningServer, @provisioningServerType, @executionOrder, @customerDetailId, @description, @dependsOnJobId, @isEnabled, @componentId, @config) " +
                "returning job_id, job_type, provisioning_server, provisioning_server_type, execution_order, customer_detail_id, component_id, description, config, status, created_date",
                new
                {
                    owner, apiUserId, createdBy, jobType, provisioningServer = (int)provisioningServer, provisioningServerType = (int)provisioningServerType,
                    executionOrder = (int)executionOrder, customerDetailId, description, dependsOnJobId, isEnabled, componentId, config = JsonConvert.SerializeObject(config)
                });
        }

        /// <inheritdoc />
        public CustomerDetailDto PopulateProvisioningModuleEnableInformation(int owner, int apiUserId, int organizationId)
        {
            // Returns the organisation record from Office365Data as it comes.
            return Office365Data.Organization(Db, owner, organizationId);
        }

        /// <inheritdoc />
        public void UpdateO365UserStatus(int owner, int apiUserId, int organizationId, int userId)
        {
            // This is a soft delete: the row stays, with status Deleted. The join on organizations
            // restricts it to the owner, and an already deleted user matches no row, so a second
            // delete of the same user throws.
            if (Db.Execute(
                "update o365_users u set status = 'Deleted' from organizations o where o.organization_id = u.organization_id and o.owner_id = @owner " +
                "and u.organization_id = @organizationId and u.o365_user_id = @userId and u.status <> 'Deleted'", new { owner, organizationId, userId }) == 0)
            {
                throw new KeyNotFoundException("The Office 365 user " + userId + " does not exist.");
            }
        }

        /// <inheritdoc />
        public IEnumerable<string> GetAllExgPfMailBoxes(int owner, int apiUserId, int organizationId)
        {
            // Joins the public folder mailboxes in front of the ownership filter, so a foreign or
            // unknown organisation gives an empty list rather than an error.
            return Db.Query<string>("select m.mailbox_name " + OwnedOrganization.Replace(" where ", " join o365_public_folder_mailboxes m on m.organization_id = o.organization_id where ") +
                " order by m.mailbox_name", new { organizationId, owner });
        }

        /// <inheritdoc />
        public CustomerDetailDto GetOrganizationPowershellDetail(int owner, int organizationId)
        {
            // Same lookup as PopulateProvisioningModuleEnableInformation.
            return Office365Data.Organization(Db, owner, organizationId);
        }

        /// <inheritdoc />
        public IEnumerable<O365ActiveSyncPolicyDto> GetActiveSyncPolicies(int owner, int apiUserId, int organizationId)
        {
            // Same join pattern as the mailboxes; a foreign or unknown organisation gives an empty
            // list.
            return Db.Query<O365ActiveSyncPolicyDto>("select p.policy_id, p.policy_name, p.is_default " +
                OwnedOrganization.Replace(" where ", " join o365_activesync_policies p on p.organization_id = o.organization_id where ") + " order by p.policy_id",
                new { organizationId, owner });
        }

        /// <inheritdoc />
        public void SetCustomerCloudAgreement(int owner, int apiUserId, CustomerCloudAgreementDto agreement)
        {
            // The organisation is checked through Office365Data before the upsert, because the
            // upsert itself uses only the organisation id from the DTO.
            Office365Data.Organization(Db, owner, agreement.OrganizationId);
            // on conflict (organization_id) keeps one agreement per organisation, so a second call
            // overwrites every field of the first, created_by included.
            Db.Execute(
                "insert into o365_cloud_agreements (organization_id, first_name, last_name, email, phone_number, date_agreed, template_id, created_by) " +
                "values (@OrganizationId, @FirstName, @LastName, @Email, @PhoneNumber, @DateAgreed, @TemplateId, @apiUserId) on conflict (organization_id) do update set " +
                "first_name = excluded.first_name, last_name = excluded.last_name, email = excluded.email, phone_number = excluded.phone_number, " +
                "date_agreed = excluded.date_agreed, template_id = excluded.template_id, created_by = excluded.created_by",
                new { agreement.OrganizationId, agreement.FirstName, agreement.LastName, agreement.Email, agreement.PhoneNumber, agreement.DateAgreed, agreement.TemplateId, apiUserId });
        }

        /// <inheritdoc />
        public CustomerCloudAgreementDto GetCustomerCloudAgreement(int owner, int apiUserId, int organizationId)
        {
            // Returns null when there is no agreement or the organisation is not the owner's
            // Office 365 one.
            return Db.QueryFirstOrDefault<CustomerCloudAgreementDto>("select c.organization_id, c.first_name, c.last_name, c.email, c.phone_number, c.date_agreed, c.template_id " +
                OwnedOrganization.Replace(" where ", " join o365_cloud_agreements c on c.organization_id = o.organization_id where "), new { organizationId, owner });
        }

        /// <inheritdoc />
        public IEnumerable<O365CustomerResultDto> GetOffice365Customer(int owner, int apiUserId, string companyName, string domainName, string userName)
        {
            // Holds only the tenant ids this owner has imported; imports by other owners do not
            // mark a result as imported.
            var imported = new HashSet<string>(Db.Query<string>("select tenant_id from organizations where owner_id = @owner and tenant_id is not null", new { owner }));
            // ToList runs the partner search here. A customer with a null tenant id is never
            // marked imported, since the set holds no nulls.
            return PartnerCenter.Instance.SearchCustomers(companyName, domainName, userName).Select(c => new O365CustomerResultDto
            {
                TenantId = c.TenantId,
                CompanyName = c.CompanyName,
                DomainName = c.DomainName,
                Username = c.UserName,
                IsImported = imported.Contains(c.TenantId)
            }).ToList();
        }

        /// <inheritdoc />
        public void ImportOffice365Customer(int owner, int apiUserId, O365CustomerDto customer)
        {
            // The tenant id is used when present, otherwise the domain.
            var found = PartnerCenter.Instance.GetCustomer(customer.TenantId ?? customer.DomainName);
            // The system name is the first label of the domain; for example, acme.example.com
            // gives acme. The not exists check covers all owners, on tenant id or on domain
            // ignoring case. When it blocks the insert, no id comes back and ArgumentException is
            // thrown before any user or policy is added.
            var organizationId = Db.QueryFirstOrDefault<int?>(
                "insert into organizations (organization_name, created_by, owner_id, system_name, domain_name, is_office365, tenant_id, default_target_address, currency_code) " +
                "select @CompanyName, @apiUserId, @owner, split_part(@DomainName, '.', 1), @DomainName, true, @TenantId, @UserName, @currency where not exists " +
                "(select 1 from organizations where tenant_id = @TenantId or lower(domain_name) = lower(@DomainName)) returning organization_id",
                new { found.CompanyName, found.DomainName, found.TenantId, found.UserName, apiUserId, owner, currency = LanguageHelper.GetRegionCurrency() })
                ?? throw new ArgumentException("The customer " + found.DomainName + " is imported already.");
            // The admin is recorded with the partner's user name as its address and with no
            // password.
            Db.Execute("insert into o365_users (organization_id, display_name, primary_email_address, status, is_admin, created_by) " +
                "values (@organizationId, 'Administrator', @UserName, 'Active', true, @apiUserId)", new { organizationId, found.UserName, apiUserId });
            // Gives the imported organisation the same default policy as one created through
            // SaveOrganization.
            AddDefaultActiveSyncPolicy(organizationId);
        }

        /// <inheritdoc />
        public IEnumerable<O365SharePointWebTemplateDto> GetAllWebTemplates(int owner, int apiUserId, int organizationId)
        {
            // Checked first because the template query below does not involve the owner.
            Office365Data.Organization(Db, owner, organizationId);
            // Templates with a null organisation are shared by all organisations; this
            // organisation's own templates are added to them.
            return Db.Query<O365SharePointWebTemplateDto>("select template_name as name, title, lcid from o365_sharepoint_web_templates " +
                "where organization_id is null or organization_id = @organizationId order by template_name", new { organizationId });
        }

        /// <inheritdoc />
        public IEnumerable<ResellerRelationshipDto> GetRelationshipUrl(int owner, int apiUserId, int serverRoleId)
        {
            // Role settings are a key-value map; without AppId there is nothing to build the URL
            // from.
            var settings = Office365Data.RoleSettings(Db, serverRoleId);
            if (!settings.ContainsKey("AppId"))
            {
                throw new KeyNotFoundException("The server role " + serverRoleId + " has no partner settings.");
            }

            // AppSecret is optional: when it is absent, TryGetValue leaves it null and null is
            // passed on.
            settings.TryGetValue("AppSecret", out var appSecret);
            // Always a sequence of exactly one element.
            return new[] { new ResellerRelationshipDto { Url = PartnerCenter.Instance.GetRelationshipUrl(settings["AppId"], appSecret) } };
        }

        private void AddDefaultActiveSyncPolicy(int organizationId)
        {
            Db.Execute("insert into o365_activesync_policies (organization_id, policy_name, is_default) select @organizationId, 'Default', true where @organizationId > 0",
                new { organizationId });
        }
    }
}
