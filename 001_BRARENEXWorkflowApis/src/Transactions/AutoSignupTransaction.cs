/*
 * Stores marketplace sign-ups in auto_signups and appends a row to auto_install_jobs each time one
 * is installed, so a listed sign-up shows the status of its newest job. Reads limited to the
 * caller use CallerId from the base class and the database function can_manage_user. Deleted
 * sign-ups are hidden by their is_deleted flag rather than removed. InstallMarketplace is the only
 * writer here, and the list, detail and existence reads pick up what it stored.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.IO;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.AutoSignup;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using static BRARENEX.Common.Constants.GenericConstants;

    /// <summary>
    /// The marketplace sign-ups of the callers (auto_signups) and the jobs the provisioning agent runs for them
    /// (auto_install_jobs). No line calls the explicitly implemented members, so each refuses
    /// with NotImplementedException.
    /// </summary>
    public class AutoSignupTransaction : ReportsBaseTransaction, IAutoSignupTransaction
    {
        /// <summary>
        /// j.status is not a column of auto_signups but the status picked by the lateral join in
        /// Signups, so these columns work only with that FROM clause.
        /// </summary>
        private const string SignupColumns = "s.auto_signup_id, s.domain_name, s.company_name, s.website_type, s.server_id, s.server_name, s.server_ip, " +
            "s.application_path, s.scripts, j.status, s.created_date";

        /// <summary>
        /// The lateral subquery takes the job with the highest auto_install_job_id. The left join
        /// on true keeps sign-ups that have no job yet, with a null status. The clause needs a
        /// CallerId parameter and ends with a space so that callers can append "and ..." conditions
        /// directly.
        /// </summary>
        private const string Signups = "from auto_signups s left join lateral (select status from auto_install_jobs j where j.auto_signup_id = s.auto_signup_id " +
            "order by j.auto_install_job_id desc limit 1) j on true where not s.is_deleted and can_manage_user(s.owner_id, @CallerId) ";

        StatusDto IAutoSignupTransaction.InstallAutoSignup(AutoSignupDto input, int ownerId, string trustee, string scriptsToRun, bool isUpdate) => throw new NotImplementedException();
        StatusDto IAutoSignupTransaction.UnInstallAutoSignup(int autoSignupId, int deletedBy) => throw new NotImplementedException();
        AutoSignupDto IAutoSignupTransaction.GetAutoSignupInstallationDetail(int autoSignupId) => throw new NotImplementedException();
        AutoSignupInstallationsDto IAutoSignupTransaction.ListAutoSignupInstallations(AutoSignupSearchDto input, int ownerId) => throw new NotImplementedException();
        StatusDto IAutoSignupTransaction.UpdateMarketplaceConfig(AutoSignupDto input, string settingData) => throw new NotImplementedException();

        /// <inheritdoc />
        public PagedResultDto<AutoInstallJob> ListAutomationJobLogs(AutoInstallJob.Filters filter)
        {
            // Each filter is off when its value is 0 (ServerId, AutoSignupId) or null (the rest).
            // The enum filters are cast to int? so that an unset enum passes null. Jobs whose
            // sign-up is deleted are dropped, and the rest come oldest first.
            var jobs = Db.Query<AutoInstallJob>(
                "select j.auto_install_job_id, j.auto_signup_id, j.server_id, j.website_type, j.script_type, j.status, j.customer_domain_name, j.base_path, j.application_path " +
                "from auto_install_jobs j join auto_signups s on s.auto_signup_id = j.auto_signup_id where not s.is_deleted " +
                "and (@ServerId = 0 or j.server_id = @ServerId) and (@WebsiteType is null or j.website_type = @WebsiteType) " +
                "and (@AutoSignupId = 0 or j.auto_signup_id = @AutoSignupId) and (@Status is null or j.status = @Status) " +
                "and (@CustomerDomainName is null or j.customer_domain_name = @CustomerDomainName) and (@ScriptType is null or j.script_type = @ScriptType) " +
                "and (@BasePath is null or j.base_path = @BasePath) and (@ApplicationPath is null or j.application_path = @ApplicationPath) order by j.auto_install_job_id",
                new
                {
                    filter.ServerId, WebsiteType = (int?)filter.WebsiteType, filter.AutoSignupId, Status = (int?)filter.Status, filter.CustomerDomainName,
                    ScriptType = (int?)filter.ScriptType, filter.BasePath, filter.ApplicationPath
                });
            // Not paged: every matching row is returned as one page. For example, 37 jobs give
            // TotalRecords 37, CurrentPage 1 and PageSize 37, and no jobs give a PageSize of 0.
            return new PagedResultDto<AutoInstallJob> { Items = jobs, TotalRecords = jobs.Count, CurrentPage = 1, PageSize = jobs.Count };
        }

        /// <inheritdoc />
        public TransactionResult<bool> CheckSignupExistenceByFilter(AutoSignupSearchDto filter)
        {
            // True when another live sign-up has the same domain, server IP and website type.
            // Account numbers match when they are equal or both null, because of is not distinct
            // from. A null DomainId always gives false, and auto_signup_id <> @AutoSignupId keeps
            // the sign-up being edited from matching itself.
            return TransactionResult<bool>.Ok(Db.ExecuteScalar<bool>(
                "select exists (select 1 from auto_signups where not is_deleted and @DomainId is not null and domain_id = @DomainId and server_ip = @ServerIp " +
                "and website_type = @WebsiteType and account_number is not distinct from @AccountNumber and auto_signup_id <> @AutoSignupId)",
                new { filter.DomainId, filter.ServerIp, WebsiteType = (int?)filter.WebsiteType, filter.AccountNumber, filter.AutoSignupId }));
        }

        /// <inheritdoc />
        public TransactionResult<int> SubdomainExistCount(string customerDomain)
        {
            // Counts live NodejsVm sign-ups whose company_name equals the given value; other
            // website types are never counted.
            return TransactionResult<int>.Ok(Db.ExecuteScalar<int>(
                "select count(*) from auto_signups where not is_deleted and company_name = @customerDomain and website_type = @type",
                new { customerDomain, type = (int)WebsiteTypes.NodejsVm }));
        }

        /// <inheritdoc />
        public TransactionResult<int> InstallMarketplace(InstallSignupDto input)
        {
            // One parameter object serves the insert, the lookup, the update and the job insert.
            // For NodejsVm, BasePath is Path.Combine("/home", CompanyName, DomainName), for
            // example /home/acme/shop.example.com where the separator is '/', and Path.Combine
            // throws if either name is null. For every other type, BasePath is ApplicationPath.
            var values = new
            {
                CallerId, input.AutoSignupId, input.CompanyName, input.DomainName, input.DomainId, input.AccountNumber, WebsiteType = (int)input.WebsiteType,
                input.ServerId, input.ServerName, input.ServerIp, input.ApplicationPath, input.ScriptUrl, input.AvailableToken, input.AdminUserName,
                input.CustomerId, input.CustomerEmail, input.Scripts, ScriptType = (int)input.ScriptType,
                BasePath = input.WebsiteType == WebsiteTypes.NodejsVm ? Path.Combine("/home", input.CompanyName, input.DomainName) : input.ApplicationPath
            };
            // website_id is found by a case-insensitive match of website_name against DomainName
            // among live websites, and is 0 when none matches.
            const string Columns = "company_name = @CompanyName, domain_name = @DomainName, domain_id = @DomainId, account_number = @AccountNumber, website_type = @WebsiteType, " +
                "server_id = @ServerId, server_name = @ServerName, server_ip = @ServerIp, application_path = @ApplicationPath, script_url = @ScriptUrl, " +
                "available_token = @AvailableToken, admin_user_name = @AdminUserName, customer_id = @CustomerId, customer_email = @CustomerEmail, scripts = @Scripts, " +
                "website_id = coalesce((select website_id from websites where lower(website_name) = lower(@DomainName) and not is_deleted), 0)";
            // An AutoSignupId of 0 creates a row owned by the caller with only five columns set.
            // Any other id only looks up a live row the caller may manage, and gives null
            // otherwise.
            var autoSignupId = input.AutoSignupId == 0
                ? Db.ExecuteScalar<int?>("insert into auto_signups (owner_id, company_name, domain_name, website_type, server_id) values (@CallerId, @CompanyName, @DomainName, @WebsiteType, @ServerId) " +
                    "returning auto_signup_id", values)
                : Db.ExecuteScalar<int?>("select auto_signup_id from auto_signups where auto_signup_id = @AutoSignupId and not is_deleted and can_manage_user(owner_id, @CallerId)", values);
            // Only the lookup path can give null, when the id is unknown, deleted or outside the
            // caller's reach.
            if (autoSignupId == null)
            {
                return TransactionResult<int>.Fail("The sign-up was not found.");
            }

            // For a new row the anonymous object still holds AutoSignupId 0, so DynamicParameters
            // copies its values and adds the resolved id as id.
            var parameters = new Dapper.DynamicParameters(values);
            parameters.Add("id", autoSignupId);
            // Both statements run as one command. The update fills the remaining columns,
            // including on a fresh row, and a new job is inserted on every call, with
            // customer_domain_name taken from CompanyName.
            Db.Execute(
                "update auto_signups set " + Columns + " where auto_signup_id = @id; " +
                "insert into auto_install_jobs (auto_signup_id, server_id, website_type, script_type, customer_domain_name, base_path, application_path) " +
                "values (@id, @ServerId, @WebsiteType, @ScriptType, @CompanyName, @BasePath, @ApplicationPath)",
                parameters);
            return TransactionResult<int>.Ok(autoSignupId.Value);
        }

        /// <inheritdoc />
        public PagedResultDto<AutoSignupListDto> ListAutoSignUps(AutoSignupSearchDto filter)
        {
            // A null filter is replaced by a default search, so the query receives the DTO's
            // default values and default paging.
            filter = filter ?? new AutoSignupSearchDto();
            // Follows the same conventions as the job list: null or 0 turns a condition off.
            // Results are ordered by auto_signup_id and paged by Page from the base class.
            return Page<AutoSignupListDto>(SignupColumns,
                Signups + "and (@ServerIp is null or s.server_ip = @ServerIp) and (@DomainId is null or s.domain_id = @DomainId) " +
                "and (@WebsiteType is null or s.website_type = @WebsiteType) and (@AutoSignupId = 0 or s.auto_signup_id = @AutoSignupId) " +
                "and (@AccountNumber is null or s.account_number = @AccountNumber)",
                "s.auto_signup_id", filter.CurrentPage, filter.PageSize,
                new { CallerId, filter.ServerIp, filter.DomainId, WebsiteType = (int?)filter.WebsiteType, filter.AutoSignupId, filter.AccountNumber });
        }

        /// <inheritdoc />
        public AutoSignupListDto GetAutoSignUpById(int autoSignupId)
        {
            // Null when the id is unknown, the sign-up is deleted or the caller may not manage its
            // owner.
            return Db.QueryFirstOrDefault<AutoSignupListDto>("select " + SignupColumns + " " + Signups + "and s.auto_signup_id = @autoSignupId", new { CallerId, autoSignupId });
        }

        /// <inheritdoc />
        public TransactionResult<SignupDetailsDto> GetEditSignupDetails(int autoSignupId)
        {
            // Left joins keep a sign-up that has no database; its database fields are then null
            // and databasehost_port is 0 through coalesce. The result is Ok even when no row
            // matches, and then it carries null.
            return TransactionResult<SignupDetailsDto>.Ok(Db.QueryFirstOrDefault<SignupDetailsDto>(
                "select s.customer_email, s.domain_name, s.website_id, s.server_ip, d.database_id, d.name as database_name, h.database_host_id as databasehost_id, " +
                "h.admin_user_name as database_host_admin_name, h.admin_password as database_host_admin_password, coalesce(h.port, 0) as databasehost_port " +
                "from auto_signups s left join databases d on d.database_id = s.database_id left join database_hosts h on h.database_host_id = d.database_host_id " +
                "where s.auto_signup_id = @autoSignupId and not s.is_deleted and can_manage_user(s.owner_id, @CallerId)",
                new { autoSignupId, CallerId }));
        }

        /// <inheritdoc />
        public TransactionResult<string> ListScriptsByAutoSignupId(int autoSignupId)
        {
            // Reads by id alone, without the is_deleted or caller conditions the other reads use;
            // an unknown id gives Ok with null.
            return TransactionResult<string>.Ok(Db.ExecuteScalar<string>("select scripts from auto_signups where auto_signup_id = @autoSignupId", new { autoSignupId }));
        }
    }
}
