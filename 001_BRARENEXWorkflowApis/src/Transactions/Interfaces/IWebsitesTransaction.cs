namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.Common.Constants;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Provisioning.Endpoints.Website;
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.Packages;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Website;
    using Microsoft.Web.Administration;
    using WebServerStandIn;

    /// <summary>
    /// The websites: the panel's records of them and what their web servers hold (bindings, folders, pools, FTP users,
    /// cron entries, certificates and settings). One instance serves one request: the creation's status members are
    /// set before UpdateWebsitTransaction, and GetParkedDomainsList reads what GetParkedDomainBinding found.
    /// </summary>
    public interface IWebsitesTransaction
    {
        #region Creation state

        WebsiteQuotaSettingsInfo WebsiteQuotasSettings { get; set; }

        int WebsiteId { get; set; }

        string SysUserName { get; set; }

        string SysUserPass { get; set; }

        string web_status_comment { get; set; }

        string message { get; set; }

        string web_status_image_path { get; set; }

        bool web_status_done { get; set; }

        int web_status_id { get; set; }

        #endregion

        #region Websites

        /// <summary>
        /// The organisation's websites (by name, deleted or not), one page.
        /// </summary>
        List<WebsiteInfo> GetAllEndSiteWebsiteList(WebsitesSearch search);

        /// <summary>
        /// The website of the organisation (a list of one), or null.
        /// </summary>
        IList<WebsiteInfo> GetSpecificWebsiteList(WebsitesSearch search);

        /// <summary>
        /// The website of the organisation with its server, or null.
        /// </summary>
        List<WebsiteInfo> GetSpecificWebsiteAndDefaultServerInformationList(WebsitesSearch search);

        /// <summary>
        /// The organisation's websites (GetAllEndSiteWebsiteList, with the website id when given).
        /// </summary>
        List<WebsiteInfo> GetWebsitesList(WebsitesSearch search);

        /// <summary>
        /// The websites the user may see (all of them for null).
        /// </summary>
        List<WebsiteInfo> GetWebsitesListByWebsiteIds(List<int> websiteIds, int resourceId, int? apiUserId);

        /// <summary>
        /// The website if the user may see it (any for null), else null.
        /// </summary>
        WebsiteInfo GetWebsiteDetails(int websiteId, int? apiUserId);

        /// <summary>
        /// The website of that name (not deleted), or null.
        /// </summary>
        WebsiteInfo GetWebsiteDetails(string websiteName);

        /// <summary>
        /// The website's last transaction, or null.
        /// </summary>
        WebsiteStatusInfo GetGetWebsiteStatusByWebsiteId(int websiteId, int? apiUserId);

        /// <summary>
        /// Whether the transaction is not done yet.
        /// </summary>
        bool GetTransactionInProgress(int websiteTransactionId);

        /// <summary>
        /// Makes the system user and the site on the picked server with an IP address of its pool, and records the website
        /// and its creation transaction (in progress); null when the server refuses or the record cannot be written.
        /// </summary>
        WebsiteRequestResult AddWebsite(WebsiteDto input, ServerResult serverInfo, int ownerId);

        /// <summary>
        /// Records the creation state members on the transaction of the code, and the quotas on its website.
        /// </summary>
        CrudResult UpdateWebsitTransaction(string transactionCode);

        /// <summary>
        /// Records a transaction of a website.
        /// </summary>
        CrudResult WebsiteStatusUpdate(WebsiteStatusUpdateParam param);

        /// <summary>
        /// The registered domain of a URL (its last two labels).
        /// </summary>
        string GetSystemDomain(string url);

        /// <summary>
        /// Changes the website's notes, URL (Exists when another site has it), start, payment period and fee.
        /// </summary>
        CrudResult UpdateWebsite(string notes, string url, DateTime? siteStartsAt, int paymentPeriodId, decimal fee, int websiteId, int organizationId, bool isUrlHostHeader);

        /// <summary>
        /// Gives the website to another owner.
        /// </summary>
        CrudResult TransferWebsite(int ownerId, WebsiteInfo website);

        /// <summary>
        /// Removes the site from its server and marks the website deleted, releasing its IP address.
        /// </summary>
        CrudResult DeleteWebsite(int provisioningType, int ownerId, int serverId, int websiteId, string websiteName, int providerId, string transactionCode);

        /// <summary>
        /// Takes the site back to the settings it was made with: no redirection, access rule, custom errors, virtual
        /// directories or extra bindings, statistics off, started.
        /// </summary>
        CrudResult RestoreDefault(WebsiteInfo website, int ownerId, int organizationId);

        #endregion

        #region Import

        /// <summary>
        /// The sites of the web server (of all web servers for ServerId 0), and whether the panel records them.
        /// </summary>
        List<SystemWebsite> GetAllSystemWebsiteList(WebsitesSearch search);

        /// <summary>
        /// The sites of the picked server that run as the system user.
        /// </summary>
        List<SystemWebsite> GetSystemWebsiteDetailsList(ServerResult serverInfo, string vDir, string sysUserName, int resourceId, int? apiUserId, int platformTypeId);

        /// <summary>
        /// The user that owns the website of the system user, or -1.
        /// </summary>
        int GetOwnerByWebsiteWithSysUserName(string sysUserName);

        /// <summary>
        /// Records the hosting package (with the fee of each measure) of the website to be imported.
        /// </summary>
        Provisioning.Endpoints.ServerResult SetPackage(ServicePackageDetailsDto package, DalConstants.ProvisioningPlatformType platformType);

        #endregion

        #region Bindings

        /// <summary>
        /// The parked domain (ParkedDomainId 0: the website's own domain, keeping the website's parked domains for GetParkedDomainsList), or null.
        /// </summary>
        ParkedDomain GetParkedDomainBinding(ParkedDomainParam param);

        /// <summary>
        /// The parked domains that the last GetParkedDomainBinding found.
        /// </summary>
        List<ParkedDomain> GetParkedDomainsList();

        CrudResult AddParkedDomain(string parkedDomainName, WebsiteInfo website, int organizationId);

        CrudResult DeleteParkedDomain(string parkedDomainName, int parkedDomainId, WebsiteInfo website, int organizationId);

        CrudResult AddHostHeader(string hostHeaderName, WebsiteInfo website, int organizationId);

        CrudResult DeleteHostHeader(string hostHeaderName, WebsiteInfo website, int organizationId);

        /// <summary>
        /// The host names the site answers, with their ports.
        /// </summary>
        HostHeaderInfo GetHostHeadersKeyValuePair(int serverId, int platformTypeId, WebsiteInfo website, DalConstants.Resources resource, UserDetailDto apiUser);

        #endregion

        #region IP address

        /// <summary>
        /// Moves the website to the IP address at the new offset of the new server's pool (NoServerAvailable when it is taken
        /// or missing), releasing its current one; the current and new address.
        /// </summary>
        WebsiteIpResult AddWebsiteQuota(int websiteId, int quotaId, string websiteName, int platformTypeId, int serverId, int bandwidthLimit, int diskspaceLimit,
            int newOffset, int oldOffset, int oldServerId, int newServerId, long unusedIPAsInt, string unusedIPMask, BRARENEX.Common.Config.ResultType resultType,
            int fileCountLimit, int maxDbConnections, int maxSubDomains, bool isModuleBased);

        /// <summary>
        /// Rebinds the site from the current to the new IP address; the range of the pool's offsets.
        /// </summary>
        WebsiteIpResult UpdateWebsiteIP(ServerResult ipChange, WebsiteInfo website, UserDetailDto apiUser);

        #endregion

        #region SSL

        List<SharedSsl> GetSharedSsls(int websiteId, int organizationId);

        CrudResult DeleteSharedSsl(int sslId);

        /// <summary>
        /// Binds the certificate to the site of the domain on the server; null when it is not a certificate or there is no such site.
        /// </summary>
        SecurityRequestResult AddWebServerDedicatedSSL(ThirdPartySecurityDto security, string clientIp, ServerInfo serverInfo, int login);

        /// <summary>
        /// Binds the certificate to the website's site; null when it is not a certificate.
        /// </summary>
        SecurityRequestResult AddDedicatedSsl(int websiteId, string certBundle, string certificateChain, string hash, string clientIp, int? apiUserId, string ipV6, bool isDedicated);

        /// <summary>
        /// A certificate signing request (PKCS#10, a new 2048-bit RSA key) for the subject.
        /// </summary>
        CsrResult GenerateCsr(string commonName, string organizationName, string address, string city, string state, string zip, string country, string domain, string comment, int websiteId);

        /// <summary>
        /// Removes the certificate of the domain's site; null when it has none.
        /// </summary>
        SecurityRequestResult DeleteWebServerDedicatedSSL(string domainName, ServerInfo serverInfo, int login, int organizationId);

        CrudResult DeleteDedicatedSsl(int websiteId, int organizationId);

        /// <summary>
        /// Issues the site a certificate for its domain and binds it.
        /// </summary>
        CrudResult InstallAutomatedSSL(WebsiteInfo website, int organizationId);

        CrudResult DeleteAutomatedSsl(int websiteId, int organizationId);

        #endregion

        #region Virtual directories, system users, pools

        CrudResult AddVirtualDirectory(string virtualDirectoryName, WebsiteInfo website, int organizationId);

        /// <summary>
        /// Points the virtual directory back at its own folder.
        /// </summary>
        CrudResult UpdateVirtualDirectory(string virtualDirectoryName, WebsiteInfo website, int organizationId);

        CrudResult DeleteVirtualDirectory(string virtualDirectoryName, WebsiteInfo website, int organizationId);

        List<VirtualDirectory> GetVirtualDirectoryInfoByProvisioning(int serverId, int platformTypeId, string sysUserName, int dnsOwnerId, int userId, int ownerId, int organizationId, WebsiteInfo website);

        VirtualDirectory GetVirtualDirectoryDetails(int serverId, int platformTypeId, string virtualDirectoryName, string sysUserName, int dnsOwnerId, int ownerId, int organizationId, int websiteId);

        /// <summary>
        /// The system users of the server.
        /// </summary>
        List<SystemUser> GetSystemUsers(int serverId, int platformTypeId);

        List<ApplicationPool> GetApplicationPool(bool ofWebsite, int serverId, int platformTypeId, int websiteId, WebsiteInfo website, int resourceId, UserDetailDto apiUser, int? apiUserId);

        /// <summary>
        /// The pool, if it runs as the system user; else null.
        /// </summary>
        ApplicationPool GetApplicationPoolDetails(int serverId, int platformTypeId, string applicationPoolName, string sysUserName, int dnsOwnerId, int ownerId, int organizationId);

        CrudResult UpdateApplicationPoolDetails(ApplicationPoolDto input, WebsiteInfo website, int ownerId, int organizationId);

        CrudResult RecycleApplicationPool(string applicationPoolName, WebsiteInfo website, int ownerId, int organizationId);

        /// <summary>
        /// The pool's worker process (id, start, recycles), if it runs as the system user; else null.
        /// </summary>
        object GetApplicationPoolProcessInfo(int serverId, string applicationPoolName, string sysUserName, int dnsOwnerId, int organizationId);

        #endregion

        #region Site settings

        CrudResult SaveUrlRedirectionSettings(string url, int websiteId, int statusCode, int organizationId);

        object GetUrlRedirectionSettings(int serverId, string sysUserName, int dnsOwnerId, int ownerId, int organizationId);

        CrudResult SaveAccessPermissionSettings(List<string> ipAddresses, int websiteId, bool ipAllowed, int organizationId);

        object GetAccessPermissionsSettings(WebsiteInfo website);

        CrudResult UpdateCustomErrors(Dictionary<int, string> customErrorCodes, int websiteId, int organizationId);

        Dictionary<int, string> GetCustomErrorsList(int serverId, string sysUserName, int dnsOwnerId, int ownerId, int organizationId);

        #endregion

        #region FTP users

        CrudResult AddFtpUser(string rootDirectory, string ftpUserName, string password, int permissionSettingId, int resourceId, bool isActive, bool canAdd, bool canDelete,
            bool canWrite, bool canRead, bool canList, int ownerId, WebsiteInfo website, int organizationId, int? apiUserId);

        /// <summary>
        /// The site's FTP users: filtered (filter value on the source member, with the operator), ordered and paged (all with getAll).
        /// </summary>
        PagedListDto<FtpUser> ListAllFtpUsers(int serverId, string filterValue, int permissionSettingId, int resourceId, string sysUserName, int dnsOwnerId, int ownerId,
            int organizationId, int websiteID, int websiteId, bool getAll, int platformTypeId, WebsiteInfo website, int userId, int pageNumber, int pageSize,
            string orderBy, bool descending, string filterSource, string filterOperator);

        FtpUser GetFtpUserInfo(int serverId, int ftpUserId, string sysUserName, int? apiUserId, int organizationId, int siteOwnerId, int ownerId, int platformTypeId, WebsiteInfo website, int websiteId);

        CrudResult UpdateFtpUserStatus(int serverId, int ftpUserId, int permissionSettingId, int resourceId, bool isActive, string sysUserName, int dnsOwnerId, int ownerId,
            int organizationId, int websiteID, bool checkPermission, int platformTypeId, WebsiteInfo website, int websiteId);

        CrudResult UpdateFtpUserPassword(int serverId, int ftpUserId, int permissionSettingId, int resourceId, string password, string sysUserName, int dnsOwnerId, int ownerId,
            int organizationId, int websiteID, int platformTypeId, WebsiteInfo website, int websiteId);

        CrudResult UpdateFtpUserPermissions(int serverId, int ftpUserId, int permissionSettingId, int resourceId, bool canAdd, bool canDelete, bool canWrite, bool canRead,
            bool canList, string sysUserName, int dnsOwnerId, int ownerId, int organizationId, int websiteID, int platformTypeId, WebsiteInfo website, int websiteId);

        /// <summary>
        /// Deletes the FTP user of the organisation's website.
        /// </summary>
        CrudResult DeleteFtpUser(int websiteId, int ftpUserId, int organizationId);

        #endregion

        #region Cron jobs

        CrudResult AddCronJob(string name, string command, string schedule, int timeout, int permissionId, bool restart, string timeUnit, string cronSource,
            string machineName, string intervalScheduleType, WebsiteInfo website, int organizationId, bool isUpdate, int ownerId);

        CrudResult UpdateCronJob(int cronJobId, string name, string command, string schedule, int timeout, int permissionId, bool restart, string timeUnit,
            string cronSource, string machineName, string intervalScheduleType, WebsiteInfo website, int organizationId, int ownerId, bool isUpdate);

        List<CronJob> GetCronJobsListByProvisioning(int serverId, int platformTypeId, string sysUserName, int dnsOwnerId, int siteOwnerId, int softwareId,
            WebsiteInfo website, int userId, int ownerId, int organizationId);

        /// <summary>
        /// The cron entry (a list of one), or an empty list.
        /// </summary>
        IList<CronJob> GetCronJob(int serverId, int platformTypeId, int cronJobId, string sysUserName, int dnsOwnerId, int siteOwnerId, WebsiteInfo website, int ownerId, int organizationId);

        CrudResult DeleteCronJob(int cronJobId, WebsiteInfo website, int ownerId, int organizationId);

        #endregion

        #region Mail

        /// <summary>
        /// The owner's default SMTP delivery methods.
        /// </summary>
        List<DeliveryMethod> CRM_WPDeliveryMethodDefaultGetAllForList(int ownerId);

        DeliveryMethod CRM_WPDeliveryMethodGetForItem(int ownerId, int itemId);

        /// <summary>
        /// Records a mail sent about the website.
        /// </summary>
        void EmailQueueSuccess(string url, string from, string to, string cc, string subject, DateTime createdOn, string body);

        /// <summary>
        /// Records a mail about the website that was not sent, and why.
        /// </summary>
        void EmailQueueFailed(string url, string from, string to, string cc, string subject, EmailStatus status, string reason, DateTime createdOn, string body);

        #endregion
    

        #region Marketplace

        /// <summary>
        /// The website of that name (not deleted); a failure when there is none.
        /// </summary>
        TransactionResult<WebsiteInfo> GetWebsiteByName(string name, string customerDomain);

        /// <summary>
        /// The owner's websites under the parent website with the domain.
        /// </summary>
        TransactionResult<BRARENEX.Workflow.Apis.Models.Report.PagedResultDto<WebsiteInfo>> ListWebsites(BRARENEX.Provisioning.Endpoints.WebsiteSearch search, string customerDomain);

        /// <summary>
        /// Deletes the website (WebsiteID) from its server.
        /// </summary>
        TransactionResult<bool> DeleteWebsite(BRARENEX.DWAPI.Models.WebsiteRequest request);

        /// <summary>
        /// Uninstalls the marketplace application of the website (ParentID): its sign-ups are deleted, and the backup
        /// website (WebsiteID) when there is one.
        /// </summary>
        TransactionResult<bool> UnInstallMarketplace(BRARENEX.DWAPI.Models.WebsiteRequest request);

        #endregion
    }
}
