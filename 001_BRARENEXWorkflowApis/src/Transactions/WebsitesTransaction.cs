namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Provisioning.Endpoints.Website;
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.Packages;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Website;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Dapper;
    using Microsoft.Web.Administration;
    using WebServerStandIn;

    /// <summary>
    /// The websites: the panel's records in the database (websites, their transactions, IP addresses, parked domains, packages,
    /// mails) and what their web servers hold, reached through the servers the panel records.
    /// </summary>
    public partial class WebsitesTransaction : ServicesBaseTransaction, IWebsitesTransaction
    {
        private const string WebsiteColumns =
            "select w.website_id, w.website_name, w.primary_url, w.owner_id, w.provider_id, w.organization_id, w.server_id, s.server_role_id, w.service_id, " +
            "w.provisioning_platform_type_id, w.provisioning_software_id, w.sys_user_name, w.vdir, p.ip_address, coalesce(p.ip_offset, 0) as offset, w.status, " +
            "w.payment_period_id, w.fee, w.notes, w.site_starts_at, w.is_url_host_header, w.end_user_email, w.is_application_based, w.is_shared_hosting, " +
            "w.is_name_based, w.is_module_based, w.created_date from websites w join servers s on s.server_id = w.server_id " +
            "left join server_ip_addresses p on p.website_id = w.website_id ";

        private readonly ServersTransaction _servers = new ServersTransaction();

        private List<ParkedDomain> _parkedDomains = new List<ParkedDomain>();

        #region Creation state

        /// <inheritdoc />
        public WebsiteQuotaSettingsInfo WebsiteQuotasSettings { get; set; }

        /// <inheritdoc />
        public int WebsiteId { get; set; }

        /// <inheritdoc />
        public string SysUserName { get; set; }

        /// <inheritdoc />
        public string SysUserPass { get; set; }

        /// <inheritdoc />
        public string web_status_comment { get; set; }

        /// <inheritdoc />
        public string message { get; set; }

        /// <inheritdoc />
        public string web_status_image_path { get; set; }

        /// <inheritdoc />
        public bool web_status_done { get; set; }

        /// <inheritdoc />
        public int web_status_id { get; set; }

        #endregion

        #region Websites

        /// <inheritdoc />
        public List<WebsiteInfo> GetAllEndSiteWebsiteList(WebsitesSearch search)
        {
            return Db.Query<WebsiteInfo>(
                WebsiteColumns + "where w.organization_id = @OrganizationId and w.is_deleted = @IsDeleted and (@WebsiteId = 0 or w.website_id = @WebsiteId) " +
                "and (@WebsiteName is null or w.website_name ilike '%' || @WebsiteName || '%') order by w.website_id limit @PageLimit offset @Skip",
                new { search.OrganizationId, search.IsDeleted, search.WebsiteId, search.WebsiteName, PageLimit = Math.Max(search.PageLimit, 1), Skip = Math.Max(search.PageNo - 1, 0) * Math.Max(search.PageLimit, 1) });
        }

        /// <inheritdoc />
        public IList<WebsiteInfo> GetSpecificWebsiteList(WebsitesSearch search)
        {
            var websites = GetAllEndSiteWebsiteList(search);
            return websites.Count == 0 ? null : websites;
        }

        /// <inheritdoc />
        public List<WebsiteInfo> GetSpecificWebsiteAndDefaultServerInformationList(WebsitesSearch search)
        {
            return (List<WebsiteInfo>)GetSpecificWebsiteList(search);
        }

        /// <inheritdoc />
        public List<WebsiteInfo> GetWebsitesList(WebsitesSearch search)
        {
            return GetAllEndSiteWebsiteList(search);
        }

        /// <inheritdoc />
        public List<WebsiteInfo> GetWebsitesListByWebsiteIds(List<int> websiteIds, int resourceId, int? apiUserId)
        {
            return Db.Query<WebsiteInfo>(
                WebsiteColumns + "where w.website_id = any(@websiteIds) and not w.is_deleted and (@apiUserId is null or can_manage_user(w.owner_id, @apiUserId) " +
                "or w.owner_id = (select coalesce(owner_id, user_id) from users where user_id = @apiUserId)) order by w.website_id",
                new { websiteIds, apiUserId });
        }

        /// <inheritdoc />
        public WebsiteInfo GetWebsiteDetails(int websiteId, int? apiUserId)
        {
            return GetWebsitesListByWebsiteIds(new List<int> { websiteId }, 0, apiUserId).FirstOrDefault();
        }

        /// <inheritdoc />
        public WebsiteInfo GetWebsiteDetails(string websiteName)
        {
            return Db.QueryFirstOrDefault<WebsiteInfo>(WebsiteColumns + "where lower(w.website_name) = lower(@websiteName) and not w.is_deleted", new { websiteName });
        }

        /// <inheritdoc />
        public WebsiteStatusInfo GetGetWebsiteStatusByWebsiteId(int websiteId, int? apiUserId)
        {
            return GetWebsiteDetails(websiteId, apiUserId) == null ? null : Db.QueryFirstOrDefault<WebsiteStatusInfo>(
                "select website_transaction_id, website_id, transaction_code, status_id, is_done, comment, summary, message, image_path from website_transactions " +
                "where website_id = @websiteId order by website_transaction_id desc limit 1",
                new { websiteId });
        }

        /// <inheritdoc />
        public bool GetTransactionInProgress(int websiteTransactionId)
        {
            return Db.ExecuteScalar<bool>("select exists (select 1 from website_transactions where website_transaction_id = @websiteTransactionId and not is_done)", new { websiteTransactionId });
        }

        /// <inheritdoc />
        public WebsiteRequestResult AddWebsite(WebsiteDto input, ServerResult serverInfo, int ownerId)
        {
            input.TransactionCode = input.TransactionCode ?? Guid.NewGuid().ToString("N");
            if (OnServer(serverInfo.ServerId, m => AddSite(m, input, serverInfo.UnusedIPAsIPMask)).CRUDResult != ServerCRUDResult.Ok)
            {
                return null;
            }

            int websiteId;
            try
            {
                using (var connection = Db.Open())
                using (var transaction = connection.BeginTransaction())
                {
                    websiteId = connection.ExecuteScalar<int>(
                        "insert into websites (website_name, primary_url, owner_id, organization_id, provider_id, server_id, service_id, price_id, fee, payment_period_id, " +
                        "provisioning_platform_type_id, sys_user_name, vdir, end_user_email, is_application_based, is_shared_hosting, is_name_based, is_module_based) " +
                        "select @WebsiteName, @WebsiteName, @owner, coalesce((select org_id from users where user_id = @owner), 0), nullif(@ProviderId, 0), @ServerId, nullif(@ServiceId, 0), " +
                        "nullif(@PriceId, '00000000-0000-0000-0000-000000000000'::uuid), @Fee, @PaymentPeriodId, @ProvisioningPlatformTypeId, @Username, @VDir, @ClientEmail, " +
                        "@IsApplicationBased, @IsSharedHosting, @IsNameBased, s.is_module_based from servers s where s.server_id = @ServerId returning website_id",
                        new
                        {
                            input.WebsiteName, owner = ownerId > 0 ? ownerId : input.ProviderId, input.ProviderId, serverInfo.ServerId, input.ServiceId, input.PriceId, input.Fee,
                            input.PaymentPeriodId, input.ProvisioningPlatformTypeId, input.Username, input.VDir, input.ClientEmail, input.IsApplicationBased, input.IsSharedHosting, input.IsNameBased
                        },
                        transaction);
                    connection.Execute(
                        "update server_ip_addresses set website_id = @websiteId where server_id = @ServerId and ip_offset = @UnusedIPOffset; " +
                        "insert into website_transactions (transaction_code, website_id, txn_process_type, status_id, is_done, summary) values (@TransactionCode, @websiteId, @type, 1, false, 'Website creation')",
                        new { websiteId, serverInfo.ServerId, serverInfo.UnusedIPOffset, input.TransactionCode, type = (int)DalConstants.TxnProcessType.Create },
                        transaction);
                    transaction.Commit();
                }
            }
            catch (Npgsql.PostgresException)
            {
                OnServer(serverInfo.ServerId, m => m.RemoveSite(input.WebsiteName));
                return null;
            }

            var server = _servers.GetServerInformationByServerId(serverInfo.ServerId);
            return new WebsiteRequestResult
            {
                Website = Find(websiteId),
                HWCUsername = input.Username,
                HWCPassword = input.Password,
                DNSServer1 = server.NameServer1,
                DNSServer2 = server.NameServer2
            };
        }

        /// <inheritdoc />
        public CrudResult UpdateWebsitTransaction(string transactionCode)
        {
            var quotas = WebsiteQuotasSettings ?? new WebsiteQuotaSettingsInfo();
            var updated = Db.Execute(
                "update website_transactions set status_id = @web_status_id, is_done = @web_status_done, comment = @web_status_comment, message = @message, image_path = @web_status_image_path " +
                "where transaction_code = @transactionCode and website_id = @WebsiteId; " +
                "update websites set bandwidth_limit = @BandwidthLimit, diskspace_limit = @DiskspaceLimit, file_count_limit = @FileCountLimit, max_db_connections = @MaxDBConnections, " +
                "max_ftp_connections = @MaxFTPConnections, max_sub_domains = @MaxSubDomains where website_id = @WebsiteId and exists (select 1 from website_transactions where transaction_code = @transactionCode)",
                new
                {
                    web_status_id, web_status_done, web_status_comment, message, web_status_image_path, transactionCode, WebsiteId, quotas.BandwidthLimit, quotas.DiskspaceLimit,
                    quotas.FileCountLimit, quotas.MaxDBConnections, quotas.MaxFTPConnections, quotas.MaxSubDomains
                });
            return Result(updated == 2 ? ServerCRUDResult.Ok : ServerCRUDResult.NotFound);
        }

        /// <inheritdoc />
        public CrudResult WebsiteStatusUpdate(WebsiteStatusUpdateParam param)
        {
            Db.Execute(
                "insert into website_transactions (transaction_code, website_id, txn_process_type, status_id, is_done, comment, summary, image_path, transaction_status_code, cmd_owner_id, by_user_id) " +
                "values (@TransactionCode, @WebsiteId, @TxnProcessType, @StatusId, @IsDone, @Comment, @Summary, @ImagePath, @TransactionStatusCode, @CmdOwnerId, @ByUserId)",
                param);
            return Result(ServerCRUDResult.Ok);
        }

        /// <inheritdoc />
        public string GetSystemDomain(string url)
        {
            var labels = (url ?? string.Empty).Split(new[] { "://" }, StringSplitOptions.None).Last().Split('/')[0].Split('.');
            return string.Join(".", labels.Skip(Math.Max(labels.Length - 2, 0)));
        }

        /// <inheritdoc />
        public CrudResult UpdateWebsite(string notes, string url, DateTime? siteStartsAt, int paymentPeriodId, decimal fee, int websiteId, int organizationId, bool isUrlHostHeader)
        {
            var website = Find(websiteId);
            if (website == null || website.OrganizationId != organizationId)
            {
                return Result(ServerCRUDResult.NotFound);
            }

            if (!string.IsNullOrEmpty(url) && !string.Equals(url, website.PrimaryUrl, StringComparison.OrdinalIgnoreCase))
            {
                var rebound = GetWebsiteDetails(url) != null || Db.ExecuteScalar<bool>("select exists (select 1 from websites where lower(primary_url) = lower(@url) and not is_deleted)", new { url })
                    ? Result(ServerCRUDResult.Exists)
                    : OnSite(website, (m, s) =>
                    {
                        m.Bind(s, url);
                        m.Unbind(s, website.PrimaryUrl);
                    });
                if (rebound.CRUDResult != ServerCRUDResult.Ok)
                {
                    return rebound;
                }
            }

            Db.Execute(
                "update websites set notes = @notes, primary_url = coalesce(nullif(@url, ''), primary_url), site_starts_at = @siteStartsAt, payment_period_id = @paymentPeriodId, " +
                "fee = @fee, is_url_host_header = @isUrlHostHeader where website_id = @websiteId",
                new { notes, url, siteStartsAt, paymentPeriodId, fee, isUrlHostHeader, websiteId });
            return Result(ServerCRUDResult.Ok);
        }

        /// <inheritdoc />
        public CrudResult TransferWebsite(int ownerId, WebsiteInfo website)
        {
            return Result(Db.Execute(
                "update websites set owner_id = @ownerId where website_id = @WebsiteID and exists (select 1 from users where user_id = @ownerId)",
                new { ownerId, website.WebsiteID }) == 1 ? ServerCRUDResult.Ok : ServerCRUDResult.NotFound);
        }

        /// <inheritdoc />
        public CrudResult DeleteWebsite(int provisioningType, int ownerId, int serverId, int websiteId, string websiteName, int providerId, string transactionCode)
        {
            var result = OnServer(serverId, m => m.RemoveSite(websiteName));
            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                Db.Execute(
                    "update websites set is_deleted = true where website_id = @websiteId; update server_ip_addresses set website_id = null where website_id = @websiteId; " +
                    "delete from parked_domains where website_id = @websiteId",
                    new { websiteId });
            }

            return result;
        }

        /// <inheritdoc />
        public CrudResult RestoreDefault(WebsiteInfo website, int ownerId, int organizationId)
        {
            var result = OnSite(website, (m, s) =>
            {
                s.RedirectDestination = null;
                s.IpAddresses.Clear();
                s.IpAllowed = true;
                s.CustomErrors.Clear();
                s.VirtualDirectories.Clear();
                s.Bindings.RemoveAll(b => b.Protocol == "http" && !string.Equals(b.Host, website.PrimaryUrl, StringComparison.OrdinalIgnoreCase));
                s.StatisticsEnabled = false;
                s.BlockAllRequests = false;
                s.State = ObjectState.Started;
            });
            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                Db.Execute("delete from parked_domains where website_id = @WebsiteID", website);
                WebsiteStatusUpdate(new WebsiteStatusUpdateParam
                {
                    WebsiteId = website.WebsiteID, TxnProcessType = (int)DalConstants.TxnProcessType.RestoreDefault, StatusId = 9, IsDone = true, Summary = "Restore default success", ByUserId = ownerId
                });
            }

            return result;
        }

        #endregion

        #region Import

        /// <inheritdoc />
        public List<SystemWebsite> GetAllSystemWebsiteList(WebsitesSearch search)
        {
            return Db.Query<int>("select server_id from servers where provisioning_platform_type_id is not null and (@ServerId = 0 or server_id = @ServerId) order by server_id", search)
                .SelectMany(serverId => Read(serverId, m => SystemWebsites(serverId, m.Sites)) ?? new List<SystemWebsite>()).ToList();
        }

        /// <inheritdoc />
        public List<SystemWebsite> GetSystemWebsiteDetailsList(ServerResult serverInfo, string vDir, string sysUserName, int resourceId, int? apiUserId, int platformTypeId)
        {
            return serverInfo == null ? new List<SystemWebsite>()
                : Read(serverInfo.ServerId, m => SystemWebsites(serverInfo.ServerId, m.Sites.Where(s => string.Equals(s.SystemUser, sysUserName, StringComparison.OrdinalIgnoreCase))));
        }

        /// <inheritdoc />
        public int GetOwnerByWebsiteWithSysUserName(string sysUserName)
        {
            return Db.QueryFirstOrDefault<int?>("select owner_id from websites where lower(sys_user_name) = lower(@sysUserName) and not is_deleted", new { sysUserName }) ?? -1;
        }

        /// <inheritdoc />
        public Provisioning.Endpoints.ServerResult SetPackage(ServicePackageDetailsDto package, DalConstants.ProvisioningPlatformType platformType)
        {
            var recorded = Db.Execute(
                "insert into website_packages (website_name, package_id, server_id, bill_type_id, fee, include_billing) " +
                "select @WebsiteName, p.package_id, @ServerId, @Id::integer, @Fee, @IncludeBilling::boolean from service_packages p where p.package_id = @PackageId",
                package.Packages.Select(p => new { package.WebsiteName, package.ServerId, package.PackageId, p.Id, p.Fee, p.IncludeBilling }).ToList());
            return recorded == package.Packages.Count && recorded > 0
                ? new Provisioning.Endpoints.ServerResult { Status = ServerCRUDResult.Ok, ResultTypeMessage = Common.Config.ResultType.Success, ResultMessage = "The package is set." }
                : new Provisioning.Endpoints.ServerResult { Status = ServerCRUDResult.NotFound, ResultTypeMessage = Common.Config.ResultType.Error, ResultMessage = "The package was not found." };
        }

        #endregion

        #region Bindings

        /// <inheritdoc />
        public ParkedDomain GetParkedDomainBinding(ParkedDomainParam param)
        {
            var website = param.WebsiteObj;
            if (param.ParkedDomainId != 0)
            {
                return Db.QueryFirstOrDefault<ParkedDomain>(
                    "select parked_domain_id, parked_domain_name, website_id, owner_id from parked_domains where parked_domain_id = @ParkedDomainId and website_id = @websiteId",
                    new { param.ParkedDomainId, websiteId = website.WebsiteID });
            }

            _parkedDomains = Db.Query<ParkedDomain>(
                "select parked_domain_id, parked_domain_name, website_id, owner_id from parked_domains where website_id = @WebsiteID order by parked_domain_id", website);
            return new ParkedDomain { WebsiteId = website.WebsiteID, OwnerId = website.OwnerId, ParkedDomainName = website.PrimaryUrl };
        }

        /// <inheritdoc />
        public List<ParkedDomain> GetParkedDomainsList()
        {
            return _parkedDomains;
        }

        /// <inheritdoc />
        public CrudResult AddParkedDomain(string parkedDomainName, WebsiteInfo website, int organizationId)
        {
            var result = OnSite(website, (m, s) => m.Bind(s, parkedDomainName));
            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                Db.Execute(
                    "insert into parked_domains (parked_domain_name, website_id, owner_id) values (@parkedDomainName, @WebsiteID, @OwnerId)",
                    new { parkedDomainName, website.WebsiteID, website.OwnerId });
            }

            return result;
        }

        /// <inheritdoc />
        public CrudResult DeleteParkedDomain(string parkedDomainName, int parkedDomainId, WebsiteInfo website, int organizationId)
        {
            var result = OnSite(website, (m, s) => m.Unbind(s, parkedDomainName));
            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                Db.Execute("delete from parked_domains where parked_domain_id = @parkedDomainId", new { parkedDomainId });
            }

            return result;
        }

        /// <inheritdoc />
        public CrudResult AddHostHeader(string hostHeaderName, WebsiteInfo website, int organizationId)
        {
            return OnSite(website, (m, s) => m.Bind(s, hostHeaderName));
        }

        /// <inheritdoc />
        public CrudResult DeleteHostHeader(string hostHeaderName, WebsiteInfo website, int organizationId)
        {
            return OnSite(website, (m, s) => m.Unbind(s, hostHeaderName));
        }

        /// <inheritdoc />
        public HostHeaderInfo GetHostHeadersKeyValuePair(int serverId, int platformTypeId, WebsiteInfo website, DalConstants.Resources resource, UserDetailDto apiUser)
        {
            return Read(website.ServerID, m => new HostHeaderInfo
            {
                KeyValuesList = m.Site(website.WebsiteName).Bindings.Select(b => new KeyValuePair<string, int>(b.Host, b.Port)).ToList()
            });
        }

        #endregion

        #region IP address

        /// <inheritdoc />
        public WebsiteIpResult AddWebsiteQuota(int websiteId, int quotaId, string websiteName, int platformTypeId, int serverId, int bandwidthLimit, int diskspaceLimit,
            int newOffset, int oldOffset, int oldServerId, int newServerId, long unusedIPAsInt, string unusedIPMask, Common.Config.ResultType resultType,
            int fileCountLimit, int maxDbConnections, int maxSubDomains, bool isModuleBased)
        {
            using (var connection = Db.Open())
            using (var transaction = connection.BeginTransaction())
            {
                var current = connection.QueryFirstOrDefault<string>("select ip_address from server_ip_addresses where website_id = @websiteId", new { websiteId }, transaction);
                var taken = connection.QueryFirstOrDefault<string>(
                    "update server_ip_addresses set website_id = @websiteId where server_id = @newServerId and ip_offset = @newOffset and website_id is null returning ip_address",
                    new { websiteId, newServerId, newOffset },
                    transaction);
                var result = new WebsiteIpResult
                {
                    CRUDResult = taken == null ? ServerCRUDResult.NoServerAvailable : ServerCRUDResult.Ok,
                    ResultCurrentIPAsIP = current,
                    ResultCurrentIPAsInt = ServersTransaction.IpAsInt(current),
                    ResultNewIPAsIP = taken,
                    ResultNewIPAsInt = ServersTransaction.IpAsInt(taken)
                };
                if (taken != null)
                {
                    connection.Execute(
                        "update server_ip_addresses set website_id = null where website_id = @websiteId and not (server_id = @newServerId and ip_offset = @newOffset)",
                        new { websiteId, newServerId, newOffset },
                        transaction);
                    transaction.Commit();
                }

                return result;
            }
        }

        /// <inheritdoc />
        public WebsiteIpResult UpdateWebsiteIP(ServerResult ipChange, WebsiteInfo website, UserDetailDto apiUser)
        {
            var result = OnSite(website, (m, s) => s.Bindings.Where(b => b.IPAddress == ipChange.CurrentIPAsIPMask).ToList().ForEach(b => b.IPAddress = ipChange.NewIPAsIPMask));
            var range = Db.QueryFirstOrDefault<WebsiteIpResult>(
                "select min(ip_offset) as starting_offset, max(ip_offset) as ending_offset from server_ip_addresses where server_id = @ServerID", website);
            range.CRUDResult = result.CRUDResult;
            return range;
        }

        #endregion

        #region Mail

        /// <inheritdoc />
        public List<DeliveryMethod> CRM_WPDeliveryMethodDefaultGetAllForList(int ownerId)
        {
            return Db.Query<DeliveryMethod>("select item_id, owner_id from delivery_methods where owner_id = @ownerId and is_default order by item_id", new { ownerId });
        }

        /// <inheritdoc />
        public DeliveryMethod CRM_WPDeliveryMethodGetForItem(int ownerId, int itemId)
        {
            return Db.QueryFirstOrDefault<DeliveryMethod>(
                "select item_id, owner_id, smtp_username, smtp_password, smtp_host, smtp_port, mail_type from delivery_methods where owner_id = @ownerId and item_id = @itemId",
                new { ownerId, itemId });
        }

        /// <inheritdoc />
        public void EmailQueueSuccess(string url, string from, string to, string cc, string subject, DateTime createdOn, string body)
        {
            EmailQueueFailed(url, from, to, cc, subject, EmailStatus.Success, null, createdOn, body);
        }

        /// <inheritdoc />
        public void EmailQueueFailed(string url, string from, string to, string cc, string subject, EmailStatus status, string reason, DateTime createdOn, string body)
        {
            Db.Execute(
                "insert into email_queue (url, mail_from, mail_to, cc, subject, status, reason, body, created_date) " +
                "values (@url, @from, @to, @cc, @subject, @status, @reason, @body, @createdOn)",
                new { url, from, to, cc, subject, status = status.ToString(), reason, body, createdOn });
        }

        #endregion

        #region Web server

        private static CrudResult Result(ServerCRUDResult result)
        {
            return new CrudResult { CRUDResult = result };
        }

        private static void AddSite(WebServer machine, WebsiteDto input, string ipAddress)
        {
            machine.AddUser(input.Username, input.Password);
            try
            {
                machine.AddSite(input.WebsiteName, input.Username, ipAddress, input.WebsiteName);
            }
            catch (Exception)
            {
                machine.Users.RemoveAll(u => u.Name == input.Username);
                throw;
            }
        }

        private List<SystemWebsite> SystemWebsites(int serverId, IEnumerable<Site> sites)
        {
            var recorded = Db.Query<string>("select lower(website_name) from websites where server_id = @serverId and not is_deleted", new { serverId });
            return sites.Select(s => new SystemWebsite
            {
                ServerId = serverId, SiteId = s.Id, Name = s.Name, SystemUser = s.SystemUser, State = s.State.ToString(), Hosts = s.Bindings.Select(b => b.Host).ToArray(),
                IsImported = recorded.Contains(s.Name.ToLower())
            }).ToList();
        }

        private WebsiteInfo Find(int websiteId)
        {
            return Db.QueryFirstOrDefault<WebsiteInfo>(WebsiteColumns + "where w.website_id = @websiteId and not w.is_deleted", new { websiteId });
        }

        /// <summary>
        /// Makes the change on the server: Exists when the server refuses a duplicate, UnableToConnect when it refuses the
        /// panel's account, ExecFailed when it refuses another way.
        /// </summary>
        private CrudResult OnServer(int serverId, Action<WebServer> change)
        {
            try
            {
                change(_servers.Connect(serverId));
                return Result(ServerCRUDResult.Ok);
            }
            catch (DuplicateNameException)
            {
                return Result(ServerCRUDResult.Exists);
            }
            catch (UnauthorizedAccessException)
            {
                return Result(ServerCRUDResult.UnableToConnect);
            }
            catch (Exception e) when (e is KeyNotFoundException || e is ArgumentException || e is FormatException || e is System.Security.Cryptography.CryptographicException)
            {
                return Result(ServerCRUDResult.ExecFailed);
            }
        }

        private CrudResult OnSite(WebsiteInfo website, Action<WebServer, Site> change)
        {
            return website == null ? Result(ServerCRUDResult.NotFound) : OnServer(website.ServerID, m => change(m, m.Site(website.WebsiteName)));
        }

        /// <summary>
        /// What the server answers; null when it does not know what is asked for.
        /// </summary>
        private T Read<T>(int serverId, Func<WebServer, T> read)
            where T : class
        {
            try
            {
                return read(_servers.Connect(serverId));
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        #endregion
    }
}
