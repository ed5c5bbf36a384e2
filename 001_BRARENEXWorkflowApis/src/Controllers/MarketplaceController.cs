/*
 * Web API controller under the marketplace route that installs, updates, uninstalls and lists
 * marketplace applications for the calling domain. InstallMarketplace checks the request against
 * the server record, a config allow-list, the site's web.config or the /home folder layout,
 * pending jobs and existing signups. It then records the signup through the auto-signup
 * transaction, calls the install endpoint and passes the script-processing call to a background
 * task that is not awaited. The update and check actions build endpoints from JSON read from the
 * registry, while UnInstallMarketplace resolves customer and website ids, removes the site, then
 * deactivates its databases. InstallMarketplace reports every refusal it builds as 200 OK with a
 * message body; UnInstallMarketplace also uses 404 and 304.
 */
using BRARENEX.Common.Constants;
using BRARENEX.Common.Helpers;
using BRARENEX.DAL;
using BRARENEX.Provisioning.Contracts;
using BRARENEX.Provisioning.Endpoints;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Constants;
using BRARENEX.Workflow.Apis.Helpers;
using BRARENEX.Workflow.Apis.Models.AutoSignup;
using BRARENEX.Workflow.Apis.Resources;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using static BRARENEX.Common.Constants.GenericConstants;
using static BRARENEX.DAL.AutoInstallJob;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Declared on the class, so this filter covers every action below, including the listing
    /// endpoints.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("marketplace")]
    public class MarketplaceController : BaseController
    {
        /// <summary>
        /// Transaction services injected through the constructor; each field is assigned once there
        /// and only read afterwards.
        /// </summary>
        private readonly IWebsitesTransaction _websitesTransaction;
        /// <summary>
        /// Used for signup records, pending-job lookups, subdomain counts and the installed-scripts
        /// list.
        /// </summary>
        private readonly IAutoSignupTransaction _autoSignupTransaction;
        /// <summary>
        /// Used by InstallMarketplace to test for and read the site's web.config.
        /// </summary>
        private readonly IIOTransaction _iOTransaction;
        private readonly IServerInfoTransaction _serverInfoTransaction;
        private readonly IUserTransaction _userTransaction;
        private readonly IUserRoleTransaction _userRolesTransaction;
        /// <summary>
        /// Used by UnInstallMarketplace to deactivate the default and additional databases, and
        /// handed to ZAController for logging.
        /// </summary>
        private readonly IDatabasesTransaction _dbTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        /// <summary>
        /// Not read by any action directly; it is only passed on to ZAController together with the
        /// user and role transactions.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IThirdPartyAppTransaction _thirdPartyAppTransaction;

        #region Constructor

        /// <summary>
        /// MarketplaceController constructor.
        /// </summary>
        public MarketplaceController(IIOTransaction ioTransaction, IWebsitesTransaction websiteTransaction, IAutoSignupTransaction autoSignupTransaction, IServerInfoTransaction serverInfoTransaction, IUserTransaction userTransaction, IUserRoleTransaction userRolesTransaction, IDatabasesTransaction dbTransaction, IServersTransaction serversTransaction, ICustomerSettingTransaction customerSettingTransaction, IUserPermissionsTransaction userPermTransaction, IThirdPartyAppTransaction thirdPartyAppTransaction) : base(UserContext)
        {
            // Lets assign the transaction interfaces
            _iOTransaction = ioTransaction;
            _websitesTransaction = websiteTransaction;
            _autoSignupTransaction = autoSignupTransaction;
            _serverInfoTransaction = serverInfoTransaction;
            _serversTransaction = serversTransaction;
            _userTransaction = userTransaction;
            _userRolesTransaction = userRolesTransaction;
            _dbTransaction = dbTransaction;
            _customerSettingTransaction = customerSettingTransaction;
            _userPermTransaction = userPermTransaction;
            _thirdPartyAppTransaction = thirdPartyAppTransaction;
        }

        #endregion
        #region Main APIs        

        /// <summary>
        /// POST /marketplace
        /// </summary>
        /// <param name="signupDto"></param>
        /// <returns></returns>
        [ValidateModel]
        [Audit("Marketplace", "InstallMarketplace")]
        [Route("")]
        [HttpPost]
        public HttpResponseMessage InstallMarketplace(InstallSignupDto signupDto)
        {
            // On IIS the install is refused at once with a 200 OK message, so nothing below runs
            // for that server type.
            if (WebServerType == ServerType.IIS)
                return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.notWorkingOnIIS);

            #region Region for checking Release date and Current Date to enable or disable the Marketplace
            // Release-date gate: when the setting holds a date later than today, every request
            // gets a 200 OK with the APIC message. A null or empty setting skips the gate.
            if (ConfigHelper.GetString("ReleaseDateVariable") != null)
            {

                if (!ConfigHelper.GetString("ReleaseDateVariable").IsNullOrEmpty())
                {
                    // Only the date part is compared, so on the release date itself the gate is
                    // already open. A value Convert.ToDateTime cannot parse throws FormatException
                    // out of the action, since nothing here catches it.
                    if (DateTime.Today < Convert.ToDateTime(ConfigHelper.GetString("ReleaseDateVariable")))
                        return Request.CreateResponse(HttpStatusCode.OK, APIC.MarketplaceDataMissingError);
                }
            }
            #endregion
            // Lets check if domain is really exist on local path or not
            DarwinServer darwinServer = null;
            // Embedded sites and NodejsVm apps live under /home/<DomainName> and take the else
            // branch. Every other website type needs a server record with an application path and
            // IP.
            if (signupDto.WebsiteType != WebsiteTypes.EmbeddedSite && signupDto.WebsiteType != WebsiteTypes.NodejsVm)
            {
                // The server is looked up by id within the caller's domain; a null record or one
                // missing ApplicationPath or ServerIp is treated as not found.
                darwinServer = _serversTransaction.GetServerById(signupDto.ServerId, DomainName);
                if (darwinServer == null || darwinServer.ApplicationPath.IsNullOrEmpty() || darwinServer.ServerIp.IsNullOrEmpty())
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.signupRecordNotFoundValidationMessage);

                // The configured allow-list is split into entries, and the server IP must pass the
                // WCExists check against them. Otherwise the install is refused for this server.
                string allowedMarketplaceConfigOptions = ConfigHelper.GetString("AllowedMarketplaceConfiguration");
                string[] allowedMarketplaceConfigOptionsSplit = allowedMarketplaceConfigOptions.SplitStringIntoArray();
                if (!allowedMarketplaceConfigOptionsSplit.WCExists(darwinServer.ServerIp))
                {
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.notAvailableFortheServer);
                }

                // The script URL is taken from the server record, not from the client, before the
                // dto is passed on.
                signupDto.ScriptUrl = darwinServer.ScriptUrl;
                // Path.Combine returns the second argument unchanged when it is rooted. A rooted
                // DomainName therefore yields an absolute path, which the containment check below
                // rejects unless it still lies inside ApplicationPath.
                var tempDomainPath = Path.Combine(darwinServer.ApplicationPath, signupDto.DomainName);
                // Rejects DomainName values that leave the application folder once resolved, for
                // example "../other". An empty DomainName also fails, because the combined path
                // equals the base and lacks the trailing separator the check requires.
                if (!IsPathWithinBase(darwinServer.ApplicationPath, tempDomainPath))
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.signupRecordNotFoundValidationMessage);
                var fileToCheck = Path.Combine(tempDomainPath, "web.config");
                // A failed existence check and a missing file get the same not-found reply.
                var fileExistence = _iOTransaction.CheckFileExistenceInPath(fileToCheck);
                if (!fileExistence.IsSuccess || !fileExistence.Data)
                {
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.signupRecordNotFoundValidationMessage);
                }
                else
                {
                    var content = _iOTransaction.ReadFile(fileToCheck);
                    // The site counts as prepared for signup only if the DwDoubleQuotesValue
                    // result of the web.config content contains the literal "__AUTOJOINTOKEN__".
                    // Otherwise the signup is rejected as not valid.
                    if (!content.DwDoubleQuotesValue().Contains("__AUTOJOINTOKEN__"))
                        return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.signupNotValidValidationMessage);
                    else
                    {
                        var tokenValue = content.DwDoubleQuotesValue();
                        // The token is the text after the first '=' and before any second one. For
                        // "k=abc", AvailableToken becomes "abc"; for "k=a=b" it becomes "a".
                        var availableToken = tokenValue.Split('=')[1];
                        signupDto.AvailableToken = availableToken;
                    }
                }

                // Lets check if there is any records into auto install job records or not
                var pendingInstallationJobFilter = new AutoInstallJob.Filters
                {

                    ServerId = signupDto.ServerId,
                    WebsiteType = signupDto.WebsiteType,
                    AutoSignupId = signupDto.AutoSignupId,
                    Status = AutmationStatus.Pending
                };
                // Any Pending job for the same server, website type and signup id blocks a second
                // install. The caller gets the in-progress message instead.
                var pendingInstallationJobResult = _autoSignupTransaction.ListAutomationJobLogs(pendingInstallationJobFilter);
                if (pendingInstallationJobResult.TotalCount > 0)
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.installationInProgressValidationMessage("auto installation"));

                // A signup that already matches this server IP, domain id, website type, signup id
                // and account number makes the folder count as in use.
                if (_autoSignupTransaction.CheckSignupExistenceByFilter(new AutoSignupSearchDto { ServerIp = darwinServer.ServerIp, DomainId = signupDto.DomainId, WebsiteType = signupDto.WebsiteType, AutoSignupId = signupDto.AutoSignupId, AccountNumber = signupDto.AccountNumber }).Data)
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.domainInUse("autoss", "folder"));

                // Server details are copied onto the dto here so the signup transaction and the
                // install endpoint both receive them.
                signupDto.ServerIp = darwinServer.ServerIp;
                signupDto.ApplicationPath = darwinServer.ApplicationPath;
                signupDto.ServerName = darwinServer.ServerName;
            }
            else
            {
                // The same containment rule as above, with /home/<DomainName> as the base.
                // DomainName values such as "../x" or empty are refused.
                if (!IsPathWithinBase(Path.Combine("/home", DomainName), Path.Combine("/home", DomainName, signupDto.DomainName)))
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.signupRecordNotFoundValidationMessage);

                // The pending-job filter is keyed by customer domain rather than server id. The
                // path field set on it depends on the website type below.
                var pendingInstallationJobFilter = new AutoInstallJob.Filters { CustomerDomainName = DomainName, WebsiteType = signupDto.WebsiteType, AutoSignupId = signupDto.AutoSignupId, ScriptType = signupDto.ScriptType, Status = AutmationStatus.Pending };

                if (signupDto.WebsiteType == WebsiteTypes.NodejsVm)
                {

                    // NodejsVm jobs are matched on BasePath, the folder itself, while embedded
                    // sites are matched on ApplicationPath, the public_html folder.
                    pendingInstallationJobFilter.BasePath = Path.Combine("/home", DomainName, signupDto.DomainName);
                    var SubdomainHaveMoreThan10Records = _autoSignupTransaction.SubdomainExistCount(DomainName);

                    // The limit applies only when SubDomain is "N". With a count of 10 or more the
                    // request is refused: a count of 10 blocks, a count of 9 passes.
                    if (Convert.ToInt16(SubdomainHaveMoreThan10Records.Data) >= 10 == true && signupDto.SubDomain == "N")

                    {
                        string message = "You can not create more than 10 NodeJs Application";
                        return Request.CreateResponse(HttpStatusCode.OK, message);
                    }
                }
                else
                {
                    pendingInstallationJobFilter.ApplicationPath = Path.Combine("/home", DomainName, signupDto.DomainName, "public_html");
                }
                // As in the server branch, an existing Pending job for this filter stops the
                // install.
                var pendingInstallationJobResult = _autoSignupTransaction.ListAutomationJobLogs(pendingInstallationJobFilter);
                if (pendingInstallationJobResult.TotalCount > 0)
                    return Request.CreateResponse(HttpStatusCode.OK, ResourceMessages.installationInProgressValidationMessage("auto installation"));
                // ApplicationPath is set to public_html for both types, including NodejsVm. The
                // NodejsVm base folder is computed separately wherever BasePath is filled in
                // below.
                signupDto.ApplicationPath = Path.Combine("/home", DomainName, signupDto.DomainName, "public_html");
                // lets generate a token and assign it to Available token 
                string tempToken = string.Concat(DomainName, signupDto.DomainName).GenerateToken();
                signupDto.AvailableToken = string.Concat(tempToken, AvailableTokenValue);
                signupDto.ServerName = signupDto.WebsiteType == WebsiteTypes.EmbeddedSite ? "Linux - Embedded Site" : "NodeJS";
            }

            // CompanyName is always the calling domain, whichever branch ran.
            signupDto.CompanyName = DomainName;
            // A failed lookup stops the request with its error text. A successful lookup returning
            // false triggers enabling the application for the domain before installing.
            var appEnabled = _customerSettingTransaction.CheckIfApplicationEnabled(DomainName);
            if (!appEnabled.IsSuccess)
                return Request.CreateResponse(HttpStatusCode.OK, appEnabled.Error.Description);
            if (!appEnabled.Data)
            {
                // lets enable it
                var enabledViaAutoInstaller = _customerSettingTransaction.EnabledApplicationByCustomer(DomainName);
                if (!enabledViaAutoInstaller.IsSuccess)
                    return Request.CreateResponse(HttpStatusCode.OK, enabledViaAutoInstaller.Error.Description);
            }

            // Lets call the transaction
            var transactResult = _autoSignupTransaction.InstallMarketplace(signupDto);

            // Lets check if request is either successful or not
            if (!transactResult.IsSuccess)
                return Request.CreateResponse(HttpStatusCode.OK, transactResult.Error.Description);
            // transactResult.Data is the new signup id; it is logged to the search index only when
            // UseElasticMarketplaceSignupIndex is set, and is reused as AutoSignupId below.
            if (ConfigHelper.GetBool("UseElasticMarketplaceSignupIndex"))
            {
                ServiceFactory.GetServiceInstance<ICloudManagerServices>().AddElasticSearchLog(transactResult.Data);
            }
            // This job object is built in memory and becomes the response body. Its CompanyId is
            // also read by the background task, so it must exist before the task is created.
            var autoInstallJob = new AutoInstallJob
            {
                AutoSignupId = transactResult.Data,
                BasePath = signupDto.WebsiteType == WebsiteTypes.NodejsVm ? Path.Combine("/home", DomainName, signupDto.DomainName) : signupDto.ApplicationPath,
                CompanyId = _userTransaction.UserInfo().CompanyId,
                CompanyName = DomainName,
                CustomerDomainName = DomainName,
                CustomerDomainPassword = signupDto.DomainPassword,
                CustomerDomainUser = signupDto.AdminUserName,
                CustomerId = signupDto.CustomerId,
                ServerId = signupDto.ServerId,
                Status = AutmationStatus.Pending,
                ScriptType = signupDto.ScriptType,
                WebsiteType = signupDto.WebsiteType,
                KeyVaultToken = signupDto.Token,
            };

            // The install endpoint is called on the request thread before the background task is
            // started. NodeJsLocation and JavaLocation come from registry values that default to
            // empty strings.
            var installAppliationResult = RestServiceHelper.InvokeHttpService<bool, BRARENEX.Provisioning.Contracts.MarketplaceAppInfo>(EndpointUrls.InstallApplication, new BRARENEX.Provisioning.Contracts.MarketplaceAppInfo
            {
                ServerId = signupDto.ServerId,
                DomainName = signupDto.DomainName,
                TokenValue = signupDto.AvailableToken,
                ApplicationPath = signupDto.ApplicationPath,
                CustomerDomainUser = signupDto.AdminUserName,
                CustomerDomainPassword = signupDto.DomainPassword,
                BasePath = signupDto.WebsiteType == WebsiteTypes.NodejsVm ? Path.Combine("/home", DomainName, signupDto.DomainName) : signupDto.ApplicationPath,
                WebServerType = (int)WebServerType,
                NodejsPort = ConfigHelper.GetValue<int>("NodeJsVmPort"),
                NodeJsLocation = Path.Combine(RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.NodejsLocation, "")),
                JavaLocation = Path.Combine(RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.JavaLocation, ""))
            });

            #region REQUEST THE ENDPOINT VIA WebProcessScriptApp
            // The Task is created here but not started until task.Start below. The lambda captures
            // signupDto and autoInstallJob, so it sees the values they hold when it runs.
            var task = new System.Threading.Tasks.Task(() =>
            {
                // Any exception from the script-processing call is caught inside the task, so it
                // never reaches the request or changes the response.
                try
                {
                    // Tells the script-processing endpoint whether this is a NodejsVm app,
                    // matching the BasePath choice made above.
                    var isAppNodeJs = signupDto.WebsiteType == WebsiteTypes.NodejsVm ? true : false;
                    var webProcessScriptAppresult = RestServiceHelper.InvokeHttpService<bool, BRARENEX.Provisioning.Contracts.MarketplaceWebAppInfo>(EndpointUrls.WebProcessScriptApp, new BRARENEX.Provisioning.Contracts.MarketplaceWebAppInfo
                    {
                        ServerId = signupDto.ServerId,
                        DomainName = signupDto.DomainName,
                        ApplicationPath = signupDto.ApplicationPath,
                        CompanyId = autoInstallJob.CompanyId,
                        CompanyName = DomainName,
                        CustomerDomainName = DomainName,
                        CustomerDomainPassword = signupDto.DomainPassword,
                        CustomerDomainUser = signupDto.AdminUserName,
                        CustomerId = signupDto.CustomerId,
                        Status = AutmationStatus.Pending,
                        ScriptType = signupDto.ScriptType,
                        WebsiteType = signupDto.WebsiteType,
                        KeyVaultToken = signupDto.Token,
                        NodejsPort = ConfigHelper.GetValue<int>("NodeJsVmPort"),
                        IsAppNodejs = isAppNodeJs,
                        WebServerType = (int)WebServerType

                    });
                }
                catch (System.Threading.Tasks.TaskCanceledException ex)
                {
                    // Task was cancelled
                }
                catch (Exception ex)
                {

                }
            });
            // The response below is returned without waiting for this task. The caller receives
            // the Pending job whether or not the script call later succeeds.
            task.Start();
            #endregion

            // Lets check if request is successful or not
            return Request.CreateResponse(HttpStatusCode.OK, autoInstallJob);
        }

        /// <summary>
        /// Resolves both paths with Path.GetFullPath and tests, ignoring case, whether the
        /// candidate starts with the base plus one trailing separator. The separator keeps
        /// "/home/acme" from matching "/home/acme2". It also means a candidate equal to the base
        /// returns false, and "/home/acme/x/../../other" resolves outside and is rejected.
        /// </summary>
        private static bool IsPathWithinBase(string basePath, string candidatePath)
        {
            try
            {
                string baseFull = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string candidateFull = Path.GetFullPath(candidatePath);
                return candidateFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any path GetFullPath cannot handle, including a null argument, counts as outside
                // the base.
                return false;
            }
        }


        /// <summary>
        /// PUT /marketplace/{autoSignupId}/update
        /// </summary>
        /// <param name="autoSignupId"></param>
        /// <returns></returns>
        [Route("{autoSignupId:int:min(1)}/update")]
        [Audit("Marketplace", "UpdateMarketplace", "autoSignupId")]
        [HttpPut]
        public HttpResponseMessage UpdateMarketplace(int autoSignupId)
        {

            #region Region for checking Release date and Current Date to enable or disable the Marketplace
            // The same release-date gate as in InstallMarketplace; it runs before any job is
            // built.
            if (ConfigHelper.GetString("ReleaseDateVariable") != null)
            {

                if (!ConfigHelper.GetString("ReleaseDateVariable").IsNullOrEmpty())
                {
                    if (DateTime.Today < Convert.ToDateTime(ConfigHelper.GetString("ReleaseDateVariable")))
                        return Request.CreateResponse(HttpStatusCode.OK, APIC.MarketplaceDataMissingError);
                }
            }
            #endregion
            // This update always targets server 1, the WordPress website type and the whole
            // /home/<DomainName> folder. The autoSignupId from the route is only copied into the
            // returned job.
            var autoInstallJob = new AutoInstallJob
            {
                AutoSignupId = autoSignupId,
                BasePath = Path.Combine("/home", DomainName),
                CompanyId = _userTransaction.UserInfo().CompanyId,
                CompanyName = DomainName,
                CustomerDomainName = DomainName,
                ServerId = 1,
                Status = AutmationStatus.Pending,
                ScriptType = ScriptType.Update,
                WebsiteType = WebsiteTypes.WordPress
            };
            #region REQUEST THE ENDPOINT VIA WebProcessScriptApp
            // As in InstallMarketplace, the script-processing call runs in an unawaited task with
            // empty credentials and customer id 0. Any exception is caught inside the task.
            var task = new System.Threading.Tasks.Task(() =>
            {
                try
                {
                    var webProcessScriptAppresult = RestServiceHelper.InvokeHttpService<bool, BRARENEX.Provisioning.Contracts.MarketplaceWebAppInfo>(EndpointUrls.WebProcessScriptApp, new BRARENEX.Provisioning.Contracts.MarketplaceWebAppInfo
                    {
                        ServerId = 1,
                        DomainName = DomainName,
                        ApplicationPath = Path.Combine("/home", DomainName),
                        CompanyId = autoInstallJob.CompanyId,
                        CompanyName = DomainName,
                        CustomerDomainName = DomainName,
                        CustomerDomainPassword = "",
                        CustomerDomainUser = "",
                        CustomerId = 0,
                        Status = AutmationStatus.Pending,
                        ScriptType = ScriptType.Update,
                        WebsiteType = WebsiteTypes.WordPress,
                        KeyVaultToken = "",
                        NodejsPort = ConfigHelper.GetValue<int>("NodeJsVmPort"),
                        IsAppNodejs = false,
                        WebServerType = (int)WebServerType

                    });
                }
                catch (System.Threading.Tasks.TaskCanceledException ex)
                {
                    // Task was cancelled
                }
                catch (Exception ex)
                {

                }
            });
            // The task is started just before the response is created, so the caller gets the
            // Pending job without waiting for the endpoint.
            task.Start();
            #endregion
            // Only a job description goes back; no record is saved in this action.
            return Request.CreateResponse(HttpStatusCode.OK, autoInstallJob);
        }

        #endregion

        #region Listing of Marketplace

        /// <summary>
        /// GET /marketplace
        /// GET /auto-signup
        /// </summary>
        /// <returns></returns>
        [Route("")]
        [Route("~/auto-signup")]
        [HttpGet]
        public HttpResponseMessage ListMarketplaceInstallations([FromUri]AutoSignupSearchDto input)
        {
            // The query-string filter is passed straight to the transaction, and its result is
            // returned as-is. This action also answers the legacy auto-signup route.
            return Request.CreateResponse(HttpStatusCode.OK, _autoSignupTransaction.ListAutoSignUps(input));
        }

        /// <summary>
        /// GET /marketplace/{autoSignupId}
        /// GET /auto-signup/{autoSignupId}
        /// </summary>
        /// <param name="autoSignupId"></param>
        /// <returns></returns>
        [Route("{autoSignupId:int:min(1)}", Name = "GetMarketplaceInstallationDetails")]
        [Route("~/auto-signup/{autoSignupId:int:min(1)}", Name = "GetMarketplaceInstallationDetails1")]
        [HttpGet]
        public HttpResponseMessage GetMarketplaceInstallationDetails(int autoSignupId)
        {
            // The route constraint min(1) means ids of 0 or less never reach this action. An
            // unknown id is not turned into a 404 here.
            return Request.CreateResponse(HttpStatusCode.OK, _autoSignupTransaction.GetAutoSignUpById(autoSignupId));
        }

        #endregion

        /// <summary>
        /// DELETE /marketplace/{autoSignupId}
        /// </summary>
        /// <returns></returns>
        [Route("{autoSignupId:int:min(1)}")]
        [Audit("Marketplace", "UnInstallMarketplace", "autoSignupId")]
        [HttpDelete]
        public HttpResponseMessage UnInstallMarketplace(int autoSignupId)
        {
            // Both ids stay 0 when the signup has no customer email or no matching website. The
            // removal request then carries 0 for those fields.
            int customerId = 0;
            int websiteId = 0;

            // Lets get the record first based on passed autoSignupId
            var signUpRecord = _autoSignupTransaction.GetEditSignupDetails(autoSignupId);

            // Lets check if record is found or not
            if (signUpRecord.Data == null)
                return Request.CreateResponse(HttpStatusCode.NotFound, "Record not found for the passed parameters.");

            // The customer id is resolved in three dependent lookups: the original auth user from
            // the email, that user's record, then the superordinate under this domain. Any failure
            // returns its error text as 200 OK.
            if (!string.IsNullOrEmpty(signUpRecord.Data.CustomerEmail))
            {
                var customerOrignalId = _userTransaction.CreateCustomerOriginalAuthUser(signUpRecord.Data.CustomerEmail);
                if (!customerOrignalId.IsSuccess)
                    return Request.CreateResponse(HttpStatusCode.OK, customerOrignalId.Error.Description);
                var originalUser = _userTransaction.GetOriginalUserById(customerOrignalId.Data);
                if (!originalUser.IsSuccess)
                    return Request.CreateResponse(HttpStatusCode.OK, originalUser.Error.Description);
                var superordinate = _userTransaction.GetUserSuperordinateById(originalUser.Data.Id, DomainName);
                if (!superordinate.IsSuccess)
                    return Request.CreateResponse(HttpStatusCode.OK, superordinate.Error.Description);
                customerId = superordinate.Data.Id;
            }

            if (!string.IsNullOrEmpty(signUpRecord.Data.DomainName))
            {
                // A website not found by name leaves websiteId at 0 without stopping the
                // uninstall.
                var websiteRecord = _websitesTransaction.GetWebsiteByName(signUpRecord.Data.DomainName, DomainName);
                if (websiteRecord.Data != null)
                    websiteId = websiteRecord.Data.Id;
            }


            int backupWebsiteId = 0;
            // The installed scripts come back as one string that is split into names. A null
            // result skips the backup check and leaves backupWebsiteId at 0.
            var installedScripts = _autoSignupTransaction.ListScriptsByAutoSignupId(autoSignupId).Data;
            if (installedScripts != null)
            {
                // Any one of these three backup script names, matched exactly, marks the signup as
                // having a backup website that must be removed too.
                string[] cleanupBackupScript = {
                                           ScriptFiles.HCBACKUP,
                                           ScriptFiles.HCBACKUP + ScriptFiles.STREAMENCRYPT,
                                           ScriptFiles.HCBACKUP + ScriptFiles.INCSTREAMENCRYPT
                                       };
                string[] installedScriptsArray = installedScripts.SplitStringIntoArray();
                if (installedScriptsArray.Any(script => cleanupBackupScript.Contains(script)))
                {
                    // The backup website is looked up by its fixed name plus "." plus the caller's
                    // domain; if it is not found the id stays 0.
                    var websiteRecord = _websitesTransaction.GetWebsiteByName(ScriptFiles.HCBACKUPWEBSITENAME + "." + DomainName, DomainName);
                    if (websiteRecord.IsSuccess && websiteRecord.Data != null)
                        backupWebsiteId = websiteRecord.Data.Id;
                }
            }

            #region Remove Le website data
            // The Le website cleanup runs only on IIS, and only when the customer's own website
            // has WebsiteTypeId 4.
            if (WebServerType == ServerType.IIS)
            {
                // This lookup uses the caller's domain as the website name. A failure ends the
                // uninstall with 304 NotModified before anything is removed.
                var customerDomainWebsiteResponse = _websitesTransaction.GetWebsiteByName(DomainName, DomainName);
                if (!customerDomainWebsiteResponse.IsSuccess)
                    return Request.CreateResponse(HttpStatusCode.NotModified, customerDomainWebsiteResponse.Error.Description);
                else
                {
                    // Lets check if it domain service or master
                    if (customerDomainWebsiteResponse.Data.WebsiteTypeId == 4)
                    {
                        // Lets check client request
                        bool keepLeWebsite = Convert.ToBoolean(HttpContext.Current.Request.QueryString["keeplewebsite"]);

                        // Lets get the Le website id
                        var leWebsiteId = RegistryHelper.GetValue("GeneralSettings", "LetsEncryptWebsiteId", string.Empty);
                        // The Le website id is cached in the registry. On first use it is found by
                        // name through the SDK and written back, so later calls skip the lookup.
                        if (string.IsNullOrEmpty(leWebsiteId))
                        {
                            BRARENEX.DWAPI.DWManager dwApi = SDKObjects.CreateObject();
                            leWebsiteId = dwApi.WebsiteManager.GetWebsiteByName("Let's Encrypt Website").ID;
                            RegistryHelper.SetValue(RegistryKeys.GeneralSettings, RegistryKeys.LetsEncryptWebsiteId, leWebsiteId);
                        }

                        // Lets check if required
                        if (!keepLeWebsite)
                        {
                            // Lets check if we need to remove or not
                            var fetchLets = _websitesTransaction.ListWebsites(new WebsiteSearch { OwnerId = customerId, ParentId = customerDomainWebsiteResponse.Data.Id, DomainName = DataBaseConstants.CurrentServerName }, DomainName);
                            // The Le website is deleted only when the listing succeeds and finds
                            // at least one child website owned by this customer under the domain
                            // website. A failed listing skips the deletion silently.
                            if (fetchLets.IsSuccess)
                            {
                                if (fetchLets.Data.TotalCount > 0)
                                {
                                    // The temporary Le website name is built from the fixed
                                    // prefix, the Le name constant and the domain website id. It
                                    // is used to find the ParentID for the delete request.
                                    string leTempWebsiteName = string.Concat("temp_", DataBaseConstants.LetEncryptWebsiteName, "_", customerDomainWebsiteResponse.Data.Id);
                                    var leWebsiteResponse = _websitesTransaction.GetWebsiteByName(leTempWebsiteName, DomainName);
                                    if (!leWebsiteResponse.IsSuccess)
                                        return Request.CreateResponse(HttpStatusCode.NotModified, leWebsiteResponse.Error.Description);
                                    else
                                    {
                                        // Inside this branch WebsiteTypeId is 4, so WebsiteID is
                                        // the cached Le website id. An empty ParentID on the found
                                        // website becomes 0.
                                        var transactResult = _websitesTransaction.DeleteWebsite(new BRARENEX.DWAPI.Models.WebsiteRequest
                                        {
                                            OwnerID = customerId,
                                            ParentID = !string.IsNullOrEmpty(leWebsiteResponse.Data.ParentID) ? Convert.ToInt32(leWebsiteResponse.Data.ParentID) : 0,
                                            WebsiteID = customerDomainWebsiteResponse.Data.WebsiteTypeId == 4 ? Convert.ToInt32(leWebsiteId) : 0
                                        });
                                        if (!transactResult.IsSuccess)
                                            return Request.CreateResponse(HttpStatusCode.NotModified, transactResult.Error.Description);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            #endregion

            // Lets call the transact method to remove the webite
            var transactResultForUnInstallMktplace = _websitesTransaction.UnInstallMarketplace(new BRARENEX.DWAPI.Models.WebsiteRequest
            {
                OwnerID = customerId,
                ParentID = websiteId != 0 ? websiteId : 0,
                WebsiteID = backupWebsiteId
            });

            #region Log our delete api call record
            // Logging is only queued when the removal succeeded and the signup has a domain name.
            // It runs for websiteId, which may still be 0.
            if (transactResultForUnInstallMktplace.IsSuccess && !string.IsNullOrEmpty(signUpRecord.Data.DomainName))
            {

                // Log the delete api call for parent/child websites and databases
                var apiLoggingTask = new System.Threading.Tasks.Task(() =>
                {
                    try
                    {
                        // A ZAController is built directly with four of this controller's
                        // transactions, so its logging runs outside the normal request pipeline
                        // and inside the task.
                        var zaController = new BRARENEX.Workflow.Apis.Controllers.ZAController(_dbTransaction, _userTransaction, _userRolesTransaction, _userPermTransaction);
                        zaController.ApiLoggingByWebsiteId(websiteId);

                    }
                    catch (System.Threading.Tasks.TaskCanceledException ex)
                    {
                        // Task was cancelled
                    }
                    catch (Exception ex)
                    {

                    }
                });
                // The uninstall goes on without waiting for this logging task.
                apiLoggingTask.Start();
            }
            #endregion

            // lets check if website is deleted or not
            if (!transactResultForUnInstallMktplace.IsSuccess)
                return Request.CreateResponse(HttpStatusCode.NotModified, transactResultForUnInstallMktplace.Error.Description);
            //Delete default and additional database when uninstall marketplace
            if (!String.IsNullOrEmpty(signUpRecord.Data.DatabaseName))
            {
                // The default database is deactivated first. Its host is deactivated and the MySQL
                // database destroyed only when each earlier step returns true.
                var dbResponse = _dbTransaction.DeactivateDatabaseById(Convert.ToInt32(signUpRecord.Data.DatabaseId), signUpRecord.Data.WebsiteId);
                if (!dbResponse.IsSuccess)
                    return Request.CreateResponse(HttpStatusCode.NotModified, dbResponse.Error.Description);
                if (dbResponse.Data)
                {                   
                    // The host id is converted with Convert.ToInt32, so a null id becomes 0 before
                    // it reaches the transaction.
                    var dbHostResponse = _dbTransaction.DeactivateDatabaseHostById(Convert.ToInt32(signUpRecord.Data.DatabasehostId));
                    if (!dbHostResponse.IsSuccess)
                        return Request.CreateResponse(HttpStatusCode.NotModified, dbHostResponse.Error.Description);
                    if (dbHostResponse.Data)
                    {
                        // The MySQL database is destroyed on the signup's server IP with the host
                        // admin credentials stored on the signup record.
                        ServiceFactory.GetServiceInstance<ICloudManagerServices>().DestroyMysqlDatabase(signUpRecord.Data.DatabaseHostAdminName, signUpRecord.Data.ServerIp, signUpRecord.Data.DatabaseHostAdminPassword, signUpRecord.Data.DatabaseName, signUpRecord.Data.DatabasehostPort);
                    }                    
                }
            }

            //Delete additional database
            var additionalDb = _dbTransaction.GetAdditionalDatabases(signUpRecord.Data.WebsiteId);
            // Each additional database is deactivated and then destroyed in turn. A failure
            // returns 304 at once, leaving databases handled in earlier iterations already
            // deactivated and destroyed.
            if (additionalDb.Data.Count > 0)
            {
                foreach (var item in additionalDb.Data.ToList())
                {
                    // The destroy call below runs only when deactivation reports true, mirroring
                    // the default-database rule.
                    var dbResponse = _dbTransaction.DeactivateDatabaseById(item.Id, signUpRecord.Data.WebsiteId);
                    if (!dbResponse.IsSuccess)
                        return Request.CreateResponse(HttpStatusCode.NotModified, dbResponse.Error.Description);
                    if (dbResponse.Data)
                    {
                        ServiceFactory.GetServiceInstance<ICloudManagerServices>().DestroyMysqlDatabase(item.HostAdminUserName, signUpRecord.Data.ServerIp, item.HostAdminPassword, item.Name, item.HostPort);
                    }

                }
            }
            // Lets check if request is successful or not
            return Request.CreateResponse(HttpStatusCode.OK, transactResultForUnInstallMktplace);
        }

        /// <summary>
        /// PUT /marketplace/existence
        /// </summary>
        /// <returns></returns>
        [Route("existence", Name = "MarketplaceSetupExistence")]
        [HttpPut]
        public HttpResponseMessage MarketplaceSetupExistence()
        {
            // The marketplace settings JSON is read from the registry; an empty value returns 200
            // OK with no body.
            string jsonResultData = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.MpSettingAPI);
            if (jsonResultData.IsEmpty())
                return Request.CreateResponse(HttpStatusCode.OK); // In case the data is missing from registry

            // Lets initialize the api endpoint from our service
            RestServices.Endpoint endpoint = BRARENEX.Provisioning.Contracts.EndpointServices.CheckMarketplaceSetup(jsonResultData);

            // Lets call internal api method based on the response from KMS
            return Request.CreateResponse(HttpStatusCode.OK, InternalApi<bool>(endpoint));
        }

        /// <summary>
        /// PUT /marketplace/check-update
        /// </summary>
        /// <returns></returns>
        [Route("check-update", Name = "CheckMarketplaceUpdate")]
        [HttpPut]
        public HttpResponseMessage CheckMarketplaceUpdate()
        {
            // Any exception from the registry, JSON rewriting or endpoint call is turned into 404
            // with the exception message.
            try
            {
                // The registry path and version read below use AppInfo.COMPANY_NAME as the third
                // argument.
                string jsonResultData = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.MpSettingAPI);
                //lets get the marketplace application path from the registry
                string appPath = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.AppPath, AppInfo.COMPANY_NAME);
                //lets get the version from the registry
                string appVersion = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.ApiVersion, AppInfo.COMPANY_NAME);

                // Version, installed path and tenant URL are written into the JSON before the
                // endpoint is built, so the endpoint receives the current local values.
                jsonResultData = JsonHelper.ReplaceJsonValue(jsonResultData, "VersionNumber", appVersion);
                jsonResultData = JsonHelper.ReplaceJsonValue(jsonResultData, "InstalledPath", appPath);
                jsonResultData = JsonHelper.ReplaceJsonValue(jsonResultData, "TenantUrl", AppInfo.CLOUD_MANAGER_APP_URL);

                // The emptiness check runs after the three replacements, so it tests the rewritten
                // JSON.
                if (jsonResultData.IsEmpty())
                    return Request.CreateResponse(HttpStatusCode.OK); // In case the data is missing from registry

                // Lets initialize the api endpoint from our service
                RestServices.Endpoint endpoint = BRARENEX.Provisioning.Contracts.EndpointServices.CheckMarketplaceUpdate(jsonResultData);


                // Lets call internal api method based on the response from KMS
                return Request.CreateResponse(HttpStatusCode.OK, InternalApi<bool>(endpoint));

            }
            catch (Exception ex)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound, ex.Message);
            }
        }

        /// <summary>
        /// PUT /marketplace/{firstInstallation}/update
        /// </summary>
        /// <param name="firstInstallation"></param>
        /// <returns></returns>
        [Route("{firstInstallation}/update", Name = "UpdateMarketplace")]
        [HttpPut]
        public HttpResponseMessage UpdateMarketplace(bool firstInstallation = false)
        {

            #region Region for checking Release date and Current Date to enable or disable the Marketplace
            // The same release-date gate; it runs before the try block, so an unparsable date is
            // not caught by the 404 handler below.
            if (ConfigHelper.GetString("ReleaseDateVariable") != null)
            {

                if (!ConfigHelper.GetString("ReleaseDateVariable").IsNullOrEmpty())
                {
                    if (DateTime.Today < Convert.ToDateTime(ConfigHelper.GetString("ReleaseDateVariable")))
                        return Request.CreateResponse(HttpStatusCode.OK, APIC.MarketplaceDataMissingError);
                }
            }
            #endregion
            try
            {
                // The JSON is patched with version, path and tenant URL exactly as in
                // CheckMarketplaceUpdate before the notification endpoint is built.
                string jsonResultData = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.MpSettingAPI);
                //lets get the marketplace application path from the registry
                string appPath = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.AppPath, AppInfo.COMPANY_NAME);
                //lets get the version from the registry
                string appVersion = RegistryHelper.GetValue(RegistryKeys.GeneralSettings, RegistryKeys.ApiVersion, AppInfo.COMPANY_NAME);

                jsonResultData = JsonHelper.ReplaceJsonValue(jsonResultData, "VersionNumber", appVersion);
                jsonResultData = JsonHelper.ReplaceJsonValue(jsonResultData, "InstalledPath", appPath);
                jsonResultData = JsonHelper.ReplaceJsonValue(jsonResultData, "TenantUrl", AppInfo.CLOUD_MANAGER_APP_URL);

                if (jsonResultData.IsEmpty())
                    return Request.CreateResponse(HttpStatusCode.OK); // In case the data is missing from registry

                // Lets initialize the api endpoint from our service
                RestServices.Endpoint endpoint = BRARENEX.Provisioning.Contracts.EndpointServices.VSQWNotification(jsonResultData);
                // firstInstallation selects Deploy, otherwise Update. The job records the current
                // user id and company id read from UserInfo.
                var updateInstallationJob = new AutoInstallJob
                {
                    CustomerId = _userTransaction.UserInfo().Id,
                    CompanyId = _userTransaction.UserInfo().CompanyId,
                    CompanyName = DomainName,
                    CustomerDomainName = DomainName,
                    ScriptType = firstInstallation ? ScriptType.Deploy : ScriptType.Update
                };

                // With IsBackgroundUpdate set, the endpoint call runs in an unawaited task and the
                // job is returned at once. Otherwise the call is made inline and its result is
                // returned.
                if (ConfigHelper.GetValue<bool>("IsBackgroundUpdate"))
                {
                    // Exceptions inside the task are caught there, so the 404 handler below only
                    // covers the inline path.
                    var task = new System.Threading.Tasks.Task(() =>
                    {
                        try
                        {
                            // Lets call internal api method based on the response from KMS
                            InternalApi<bool, BRARENEX.Provisioning.Contracts.MarketplaceDetails>(endpoint, new BRARENEX.Provisioning.Contracts.MarketplaceDetails
                            {
                                CustomerId = updateInstallationJob.CustomerId,
                                CompanyId = updateInstallationJob.CompanyId,
                                CompanyName = DomainName,
                                FirstInstallation = firstInstallation,
                            },
                             DataContracts.ListAPIResult<string>()

                            );
                        }
                        catch (System.Threading.Tasks.TaskCanceledException ex)
                        {
                            // Task was cancelled
                        }
                        catch (Exception ex)
                        {

                        }
                    });
                    // The task is started after the job is built, and the response does not wait
                    // for it.
                    task.Start();
                    // In background mode the response body is the job, not the endpoint result.
                    return Request.CreateResponse(HttpStatusCode.OK, updateInstallationJob);
                }
                // Lets call internal api method based on the response from KMS
                return Request.CreateResponse(HttpStatusCode.OK, InternalApi<bool, BRARENEX.Provisioning.Contracts.MarketplaceDetails>(endpoint, new BRARENEX.Provisioning.Contracts.MarketplaceDetails
                {
                    CustomerId = _userTransaction.UserInfo().Id,
                    CompanyId = _userTransaction.UserInfo().CompanyId,
                    CompanyName = DomainName,
                    FirstInstallation = firstInstallation
                }));

            }
            catch (Exception ex)
            {
                // Any exception on the inline path, including from the registry or UserInfo, is
                // returned as 404 with its message.
                return Request.CreateResponse(HttpStatusCode.NotFound, ex.Message);
            }
        }


    }
}
