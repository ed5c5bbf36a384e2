/*
 * Exposes HTTP endpoints under the "websites" route prefix for creating, reading, changing and
 * removing hosted websites and their parts: SSL certificates, parked domains, host headers,
 * virtual directories, application pools, redirection, access and custom-error settings, FTP
 * users, cron jobs and start/stop scripting. Almost every per-site action first resolves the site
 * with a search scoped to the caller's organization, passes that record to a transaction service,
 * and turns the returned ServerCRUDResult into a status code plus a message-code header. Website
 * creation is the longest path: it validates the system user name, fee and price, picks a web
 * server, provisions the site, sets state on the websites transaction object, persists that state,
 * then may send a welcome email. Several actions open IIS through ServerManager using the server's
 * management address and credentials.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Http;
using AutoMapper;
using BRARENEX.Common.Helpers;
using BRARENEX.Provisioning.Endpoints.Website;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Core;
using BRARENEX.Workflow.Apis.Models.Website;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.FtpUser;
using BRARENEX.Workflow.Apis.Models.Packages;
using BRARENEX.Workflow.Apis.Models.Permission;
using BRARENEX.Workflow.Apis.Models.Server;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Models.User;
using BRARENEX.Common.Constants;
using Microsoft.Web.Administration;
using BRARENEX.Workflow.Apis.Models.Common;
using BRARENEX.Provisioning.ActionsCommon;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// The class-level ValidateRights filter runs for every action, and all routes share the
    /// "websites" prefix. ApiUserInfo, supplied by BaseController, gives the caller's organization,
    /// owner and user ids. Nearly every action uses these ids to scope its lookups, so a site
    /// outside the caller's organization is not found rather than refused.
    /// </summary>
    [RoutePrefix("websites")]
    [ValidateRights]
    public class WebsitesController : BaseController
    {
        /// <summary>
        /// Main service for site records and site-level operations. AddWebsite also uses it as a
        /// state holder: it sets the quota, system-user and status properties on this instance and
        /// then calls UpdateWebsitTransaction, which persists them. Because the instance is shared
        /// by the controller, these properties must be set in the same request, just before that
        /// call.
        /// </summary>
        private readonly IWebsitesTransaction _websitesTransaction;
        /// <summary>
        /// Answers permission questions. AddWebsite uses it to check the right to add a shared
        /// hosting plan before choosing a server, and the automated SSL actions use it to compute a
        /// conditional user id at server-manager level.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        /// <summary>
        /// Server lookups and site start/stop. It chooses the web server for new and synced sites
        /// through GetWebserverIpAddress, returns management connection details by server id, and
        /// supplies the balance id list whose second entry is read as a module-based flag.
        /// </summary>
        private readonly IServersTransaction _serversTransaction;
        /// <summary>
        /// Takes the constructor's providerTransaction argument. Used for the local host value that
        /// is filtered out of the host header list, and for choosing a server by method type when a
        /// system user password is changed without admin provisioning.
        /// </summary>
        private readonly IProviderTransaction _providersTransaction;
        /// <summary>
        /// Customer, service package, package allocation, organization resource and
        /// application-user settings lookups. The application-user Login read from it is converted
        /// to an int and passed to several server-level SSL and import calls.
        /// </summary>
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        /// <summary>
        /// Stored from the constructor. The welcome email in AddWebsite does not use this instance;
        /// it builds its own helper around an SMTP handler configured for that request.
        /// </summary>
        private readonly IEmailHelperTransaction _emailHelperTransaction;
        /// <summary>
        /// User and account lookups: DC account info for fee and ownership rules, user records,
        /// account type for server selection, the ultimate parent used in status updates, and the
        /// domain info record written after a site is created.
        /// </summary>
        private readonly IUserTransaction _userTransaction;
        private readonly IWebServerTransaction _webserverTransaction;
        private readonly IDnsTransaction _dnsTransaction;
        /// <summary>
        /// Resource info lookups. The Offerings_Plans resource id read from it is passed into every
        /// provider notification sent after SSL changes.
        /// </summary>
        private readonly ICResourceTransaction _cresTransaction;
        /// <summary>
        /// Server-side provisioning: importing a site into IIS, switching statistics on and off,
        /// shared SSL, choosing a new IP for a site, and changing a system user password on a given
        /// ServerManager.
        /// </summary>
        private readonly IProvisioningTransaction _provisioningTransaction;
        /// <summary>
        /// Sends the provider notification emails that follow successful SSL additions and
        /// removals, using the provider id that each action works out from the caller's account
        /// type.
        /// </summary>
        private readonly ICommonTransaction _commonTransaction;

        /// <summary>
        /// The container supplies the dependencies, and each argument is stored once in its
        /// readonly field. All actions in one controller instance share these service objects,
        /// including the state that AddWebsite sets on the websites transaction.
        /// </summary>
        public WebsitesController(IUserPermissionsTransaction userPermTransaction, IWebsitesTransaction webSiteTransaction, IServersTransaction serversTransaction, IProviderTransaction providersTransaction,
            ICustomerSettingTransaction customerSettingTransaction, IEmailHelperTransaction emailHelperTransaction, IUserTransaction userTransaction, IWebServerTransaction webserverTransaction,
            IDnsTransaction dnsTransaction, ICResourceTransaction cresTransaction, IProviderTransaction providerTransaction,
            IProvisioningTransaction provisioningTransaction, ICommonTransaction commonTransaction)
        {
            _userPermTransaction = userPermTransaction;
            _websitesTransaction = webSiteTransaction;
            _serversTransaction = serversTransaction;
            _providersTransaction = providerTransaction;
            _customerSettingTransaction = customerSettingTransaction;
            _emailHelperTransaction = emailHelperTransaction;
            _userTransaction = userTransaction;
            _webserverTransaction = webserverTransaction;
            _dnsTransaction = dnsTransaction;
            _cresTransaction = cresTransaction;
            _provisioningTransaction = provisioningTransaction;
            _commonTransaction = commonTransaction;
        }

        /// <summary>
        /// Gets All Websites List
        /// </summary>
        /// <returns>Collection of  websites</returns>
        [Route("")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllWebsites([FromUri]WebsiteSearchDto websiteSearchDto)
        {
            // AutoMapper copies the query-string filters into the search model. The organization
            // id is then overwritten with the caller's own, so any organization id the mapping
            // produced is replaced before the query runs.
            WebsitesSearch websitesSearch = Mapper.Map<WebsitesSearch>(websiteSearchDto);
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;

            // The list is returned as the body with 200 whatever it contains. There is no
            // not-found branch here, so a search with no matches is still a success.
            var websitesList = _websitesTransaction.GetAllEndSiteWebsiteList(websitesSearch);
            return Request.CreateResponse(HttpStatusCode.OK, websitesList);
        }

        /// <summary>
        /// Creates a new Website
        /// </summary>
        /// <param name="input">Website details object for Website craeetion</param>
        /// <returns>Status of website creation</returns>
        [Audit("websites", "AddWebsite", "", "input.WebsiteName")]
        [Route("")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddWebsite(WebsiteDto input)
        {
            // Every early exit assigns and returns this variable. On the success path it is
            // assigned after the transaction update and before the optional welcome email, and the
            // method reaches the final return with it.
            HttpResponseMessage response;
            // The pattern is unanchored, so IsMatch is true when the name contains at least one
            // ASCII letter or digit anywhere. For example "_a_" matches and "___" does not. It is
            // used only by the third user-name check.
            Regex regex = new Regex(@"[a-zA-Z0-9]");

            // Works out the user id that permission-limited lookups act for, for the Websites
            // resource with View permission. The 0 argument is passed through as given. The DC
            // account info below is read for this id, not necessarily for the caller.
            int conditionalApiUserId = UserPermissionHelper.GetConditionalApiUserId(ApiUserInfo, 0,
                Apis.Constants.DalConstants.Resources.Websites, Apis.Constants.PermissionSettingId.View);


            // The DC account of that user sets later rules. A root account skips the fee, zero-fee
            // and price checks, and a root provider account may place the site under another
            // provider through input.ProviderId. When no account exists, dcAccountInfo stays null
            // and every IsRoot test below counts as not root.
            DC_UserAccountInfo dcAccountInfo =
                _userTransaction.GetUserDCAccountInfo(conditionalApiUserId);

            // Without account info the provider account type is assumed. This value is passed only
            // to the shared-hosting permission check.
            int dcAccountTypeId = dcAccountInfo != null
                ? dcAccountInfo.AccountTypeId
                : (byte) Apis.Constants.DalConstants.AccountType.Provider;

            // The user-name checks run in order and the first failure returns: the reserved name,
            // then the count of characters outside the alphanumeric set, then a name with no
            // letter or digit at all, then the reserved prefixes. Each compares the lower-cased
            // name, so "Administrator" is refused just like "administrator".
            if (input.Username.ToLower() == "administrator")
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.SysUserNameNotAddedSet);

                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.SysUserNameNotAddedSet));
                return response;
            }
            else if (CharLengthOtherThanAlphaNumeric(input.Username.ToLower()) > 0)
            {
                // Unlike the other user-name failures, this one sends a ResponsePacket with status
                // SysUserNotValited and the regulation message, and it adds no message-code
                // header.
                ResponsePacket<string> invalidUserResult = new ResponsePacket<string>();
                invalidUserResult.Result = null;
                invalidUserResult.Status = ServerCRUDResult.SysUserNotValited;
                invalidUserResult.ResponseMessage =
                    Resources.Resources_V1.Website_SysUserName_DoesntSatisfyTheRegulation;

                response = Request.CreateResponse(HttpStatusCode.BadRequest, invalidUserResult);
                return response;
            }
            else if (!regex.IsMatch(input.Username.ToLower()))
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.SysUserValidCode);

                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.SysUserValidCode));
                return response;
            }
            else if (input.Username.ToLower().StartsWith("iusr_") || input.Username.ToLower().StartsWith("prueba"))
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.SysUserNameNotAddedStart);

                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.SysUserNameNotAddedStart));
                return response;
            }

            // A password mismatch skips all remaining work, including server selection and the
            // duplicate-name check, and is answered in the outer else with the
            // password-confirmation text.
            if (input.Password == input.ConfirmPassword)
            {
                // A missing server name answers 200, not an error. The body is the no-server title
                // and error text joined by "|". Clients have to read the body to see that nothing
                // was provisioned.
                if (input.ServerName.IsNullOrEmpty())
                {
                    response = Request.CreateResponse(HttpStatusCode.OK,
                        Resources.Resources_V1.Website_No_Server_Available_text
                        + "|" + 
                        Resources.Resources_V1.Website_No_Server_Available_Error);
                    return response;
                }

                // The caller's owner becomes the site owner. For a root provider, server selection
                // below uses input.ProviderId instead, but this value is still the one passed to
                // AddWebsite.
                int ownerId = ApiUserInfo.OwnerId;

                // For non-root callers the fee must lie between 1 and 1,000,000. When account info
                // exists, the rejection names the account holder and adds the contact email, or
                // "N/A" when it is null. For example, Fee 0 from a non-root user with account info
                // returns "First Last [mail] : " followed by the invalid-fee text.
                if ((input.Fee < 1 || input.Fee > 1000000) && dcAccountInfo?.IsRoot != true)
                {
                    if (dcAccountInfo != null)
                    {
                        // The account id is narrowed with Convert.ToInt16, so an id above 32767
                        // throws OverflowException here instead of producing the fee message.
                        var dcAccountInfoUsers =
                            _userTransaction.GetUser(Convert.ToInt16(dcAccountInfo.Id));

                        if (input.Fee < 1 || input.Fee > 1000000)
                        {
                            response = Request.CreateResponse(HttpStatusCode.BadRequest,
                                dcAccountInfoUsers.FirstName + " " + dcAccountInfoUsers.LastName +
                                " [" + (dcAccountInfoUsers.ContactEmail!=null ? dcAccountInfoUsers.ContactEmail:"N/A") + "] "+" : "+TextConstants.InvalidFee);
                            response.Headers.Add(HttpHeaderConstants.MessageCode,
                                Convert.ToString(HttpErrorCode.InvalidFee));
                            return response;
                        }
                    }
                }

                // Refuses a zero fee for any caller that is not root. When account info is null,
                // the range check above does not return, so this check is what stops a zero fee in
                // that case.
                if ((input.Fee == 0) && dcAccountInfo?.IsRoot != true)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.InvalidFee);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.InvalidFee));
                    return response;
                }

                // new Guid() is Guid.Empty, so a request with no price id is refused for non-root
                // callers. Root accounts may create a site without a price.
                if (input.PriceId == new Guid() && dcAccountInfo?.IsRoot != true)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.PriceNotFound);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.PriceNotFound));
                    return response;
                }

                // Set by exactly one of the selection branches below. If it is still null after
                // them, no server qualified and the request ends with the no-server error.
                ServerResult serverInfo;

                // A positive fee goes through the permission check and a selection with enablefail
                // set. A fee of zero or less skips the permission check and selects a server
                // without enablefail and without the module-based retry.
                if (input.Fee>0)
                {
                    // Requires Add permission on the Shared_Hosting_Plan resource for the
                    // web-server provider type, the requested platform, the account type worked
                    // out above and the transaction code. The caller's OwnerId is used even when a
                    // root provider targets another provider.
                    if (

                        !_userPermTransaction.IsAllowed(
                            (int)Apis.Constants.PermissionSettingId.Add,
                            (int)Apis.Constants.DalConstants.Resources.Shared_Hosting_Plan, ApiUserInfo.OwnerId,
                            0, Convert.ToInt16((int)Apis.Constants.DalConstants.ProviderType.WebServer),
                            input.ProvisioningPlatformTypeId,
                            dcAccountTypeId, input.TransactionCode))
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.InsufficientRights);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.InsufficientRights));
                        return response;
                    }


                    // vDir is forwarded only for the HWC platform, and only when the account is
                    // not both root and a provider. ownerId is ProviderId for a root provider
                    // account and the caller's owner otherwise. For example, a root provider
                    // creating an HWC site sends vDir null and ownerId equal to input.ProviderId.
                    serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {
                            vDir = (input.ProvisioningPlatformTypeId ==
                                    (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HWC 
                                    && (dcAccountInfo?.IsRoot != true || dcAccountInfo.AccountTypeId!= (byte)Apis.Constants.DalConstants.AccountType.Provider))
                                    ? input.VDir
                                    : null,
                            ProvisioningPlatformTypeId = input.ProvisioningPlatformTypeId,
                            ownerId = (dcAccountInfo?.AccountTypeId == (byte) Apis.Constants.DalConstants.AccountType.Provider &&
                                dcAccountInfo.IsRoot == true)
                                ? input.ProviderId
                                : ownerId,
                            ServiceId = input.ServiceId,
                            MethodTypeId = (int) Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = input.IsApplicationBased,
                            IsSharedHosting = input.IsSharedHosting,
                            IsNameBased = input.IsNameBased,
                            enablefail= true

                        });



                    // Second attempt when the first search found nothing, for HWC or HA shared
                    // hosting only. It repeats the same search with IsModuleBased set to true.
                    // Other platforms, or requests that are not shared hosting, go straight on
                    // with a null result.
                    if (serverInfo == null && (input.ProvisioningPlatformTypeId == (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HWC ||
                        input.ProvisioningPlatformTypeId == (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HA ) && input.IsSharedHosting == true)
                    {
                        serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {
                            vDir = (input.ProvisioningPlatformTypeId == (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HWC 
                                && (dcAccountInfo?.IsRoot != true || dcAccountInfo.AccountTypeId != (byte)Apis.Constants.DalConstants.AccountType.Provider))
                                ? input.VDir
                                : null,
                            ProvisioningPlatformTypeId = input.ProvisioningPlatformTypeId,
                            ownerId = (dcAccountInfo?.AccountTypeId == (byte)Apis.Constants.DalConstants.AccountType.Provider &&
                                dcAccountInfo.IsRoot == true)
                                ? input.ProviderId
                                : ownerId,
                            ServiceId = input.ServiceId,
                            MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = input.IsApplicationBased,
                            IsSharedHosting = input.IsSharedHosting,
                            IsModuleBased = true,
                            IsNameBased = input.IsNameBased,
                            enablefail = true
                        });
                    }
                }
                else
                {
                    // Same vDir and owner rules as the paid branch, but with no permission check,
                    // no enablefail flag and no module-based retry.
                    serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {
                             vDir = (input.ProvisioningPlatformTypeId ==
                                    (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HWC 
                                    && (dcAccountInfo?.IsRoot != true || dcAccountInfo.AccountTypeId != (byte)Apis.Constants.DalConstants.AccountType.Provider))
                                    ? input.VDir
                                    : null,
                            ProvisioningPlatformTypeId = input.ProvisioningPlatformTypeId,
                            ownerId = (dcAccountInfo?.AccountTypeId == (byte)Apis.Constants.DalConstants.AccountType.Provider &&
                                 dcAccountInfo.IsRoot == true)
                                 ? input.ProviderId
                                 : ownerId,
                            ServiceId = input.ServiceId,
                            MethodTypeId = (int) Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = input.IsApplicationBased,
                            IsSharedHosting = input.IsSharedHosting,
                            IsNameBased = input.IsNameBased,


                        });
                }

                // The lookup is by website name alone, so a name registered under any owner blocks
                // creation. It runs after server selection and before anything is provisioned, so
                // a duplicate name never reaches the server.
                var website = _websitesTransaction.GetWebsiteDetails(input.WebsiteName);

                if (website != null)
                {
                    //Bug 7630 : Using Existing website name while creating a website, Website is being
                    //created again in control panel, however only new entry is saved to the database
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, Resources.Resources_V1.Website_Name_Is_Already_Registered);

                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.WebSiteRegisteredError));
                    return response;
                }
                // The error is the no-server title, "|", and then Error1 with {0} replaced by the
                // DESCRIPTION of the requested platform type. If that replaced text is empty, the
                // generic no-server error is used instead. The header carries NoServerAvailable.
                if (serverInfo == null)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, Resources.Resources_V1.Website_No_Server_Available_text + "|" + (string.IsNullOrEmpty(Resources.Resources_V1.Website_No_Server_Available_Error1.Replace("{0}", ((Apis.Constants.DalConstants.ProvisioningPlatformType)input.ProvisioningPlatformTypeId).DESCRIPTION)) ? Resources.Resources_V1.Website_No_Server_Available_Error : Resources.Resources_V1.Website_No_Server_Available_Error1.Replace("{0}", ((Apis.Constants.DalConstants.ProvisioningPlatformType)input.ProvisioningPlatformTypeId).DESCRIPTION)) );

                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.NoServerAvailable));
                    return response;
                }
               


                // Provisions the site on the chosen server under ownerId. A null result ends the
                // request in the final else with "Error in AddWebsite" and the TransactionError
                // code.
                Provisioning.Endpoints.Website.WebsiteRequestResult websiteResult = _websitesTransaction.AddWebsite(input, serverInfo, ownerId);

                if (websiteResult != null)
                {
                    // For the HA platform, the site is confirmed on the remote IIS server by exact
                    // name, using the management IP, port, user and password. If it is missing the
                    // request fails with the site-creation error, and the transaction row is not
                    // updated, even though AddWebsite returned a result.
                    if (input.ProvisioningPlatformTypeId == (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HA)
                    {
                        using (ServerManager hServer = new ServerManager())
                        {
                            // The ServerManager is disposed at the end of the using block, which
                            // closes this connection before any further database work.
                            hServer.SetRemoteServer(serverInfo.ManagementIP, serverInfo.ManagePort);
                            hServer.SetUserNameCredentials(serverInfo.ManagementUser, serverInfo.ManagementPassword, DeterminePasswordHash(serverInfo.ManagtementpasswordHashTypeInfo));

                            Microsoft.Web.Administration.Site acsite = hServer.Sites.FirstOrDefault(s => s.Name == input.WebsiteName);
                            if (acsite == null)
                            {
                                response = Request.CreateResponse(HttpStatusCode.BadRequest, Resources.Resources_V1.Website_Site_Creation_Error);
                                return response;
                            }
                        }
                    }
                

                    // A new quota object replaces anything left on the shared transaction
                    // instance. When the request has no QuotasSettings, it is kept with its
                    // default values.
                    _websitesTransaction.WebsiteQuotasSettings = new WebsiteQuotaSettingsInfo();
                    if (input.QuotasSettings != null)
                    {
                        _websitesTransaction.WebsiteQuotasSettings.BandwidthLimit =
                            input.QuotasSettings.BandwidthLimit;
                        _websitesTransaction.WebsiteQuotasSettings.DiskspaceLimit =
                            input.QuotasSettings.DiskspaceLimit;
                        _websitesTransaction.WebsiteQuotasSettings.FileCountLimit = input.QuotasSettings.FileCountLimit;
                        _websitesTransaction.WebsiteQuotasSettings.MaxDBConnections =
                            input.QuotasSettings.MaxDBConnections;
                        _websitesTransaction.WebsiteQuotasSettings.MaxFTPConnections =
                            input.QuotasSettings.MaxFTPConnections;
                        _websitesTransaction.WebsiteQuotasSettings.MaxSubDomains = input.QuotasSettings.MaxSubDomains;
                    }

                    // These properties are state on the transaction object that
                    // UpdateWebsitTransaction reads. They must all be set before that call, or the
                    // persisted row would carry default or earlier values. The system user
                    // password is stored as it was sent in the request.
                    _websitesTransaction.WebsiteId = websiteResult.Website.WebsiteId;
                    _websitesTransaction.SysUserName = input.Username;
                    _websitesTransaction.SysUserPass = input.Password;

                    _websitesTransaction.web_status_comment = string.Empty;
                    _websitesTransaction.web_status_done = true;
                    // The finished state is written as status id 3 with the matching image path
                    // and the done flag. The comment is emptied and the message set to "success".
                    // Any change to the id must keep the image path in step with it.
                    _websitesTransaction.web_status_id = 3;
                    _websitesTransaction.message = "success";
                    _websitesTransaction.web_status_image_path =
                        @"Deployment/images/Buttons/webinfostatus/3.gif";

                    //Update website transaction table

                    var result = _websitesTransaction.UpdateWebsitTransaction(input.TransactionCode);

                    // The domain record, success body and welcome email happen only when the
                    // transaction row was updated. Otherwise the site exists on the server, but
                    // the caller gets a generic error with the TransactionError code.
                    if (result.CRUDResult == ServerCRUDResult.Ok)
                    {
                        // The domain info record holds the primary URL, the payment period, the
                        // provider name and email (both null when the owner's customer record is
                        // missing), no phone, the current UTC time and the acting owner id.
                        duUser du = new duUser();
                        var providerDetails = ViewCustomer(websiteResult.Website.OwnerId);
                        string ProviderName=null;
                        string ProviderEmail=null;
                        if (providerDetails != null)
                        {
                            ProviderName = providerDetails.FirstName + " " + providerDetails.LastName;
                            ProviderEmail = providerDetails.ContactEmail;
                        }
                        du.DomainName = websiteResult.Website.PrimaryUrl;
                        du.OwnerBillingCycle = websiteResult.Website.PaymentPeriod;
                        du.OwnerCompany = ProviderName;
                        du.OwnerEmail = ProviderEmail;
                        du.OwnerPhone = null;
                        du.CrateOnUtc = DateTime.UtcNow;
                        du.ByUserId = ApiUserInfo.OwnerId;
                        _userTransaction.InsertDomainInfotoCMD(du);

                        // The success body carries the full provisioning result, with the primary
                        // URL as the message. It is set before the email step, which does not
                        // change it.
                        response = Request.CreateResponse<ResponsePacket<WebsiteRequestResult>>(HttpStatusCode.OK,
                            new ResponsePacket<WebsiteRequestResult>
                            {
                                Result = websiteResult,
                                Status = ServerCRUDResult.Ok,
                                ResponseMessage =websiteResult.Website.PrimaryUrl
                            });



                        // One timestamp is shared by every queue entry written for this email,
                        // whether it succeeds or fails.
                        DateTime createdOn = DateTime.UtcNow;

                        #region DC Email Notifications     
                        string sysDomain =
                            _websitesTransaction.GetSystemDomain(websiteResult.Website.PrimaryUrl);

                        // The welcome email is sent only when the client asked for it and the new
                        // site's status is Active. The template text is taken from the request and
                        // changed in place.
                        if (input.SendWellcomeEmail && websiteResult.Website.Status == (byte)Apis.Constants.DalConstants.WebsiteStatus.Active)
                        {
                            // {your-billing-email} becomes the provider's contact email, or an
                            // empty string when there is none.
                            if (ProviderEmail!=null)
                                input.WellcomeEmailContent =
                                    input.WellcomeEmailContent.Replace("{your-billing-email}",
                                        ProviderEmail);
                            else
                                input.WellcomeEmailContent =
                                    input.WellcomeEmailContent.Replace("{your-billing-email}",
                                        "");
                                // This assignment is a separate statement after the if/else, so it
                                // runs for every welcome email. Both the FTP placeholders and the
                                // plain user-name and password placeholders take the HWC
                                // credentials, the name servers come from DNSServer1 and
                                // DNSServer2, and both domain placeholders take the primary URL.
                                input.WellcomeEmailContent =
                                input.WellcomeEmailContent.Replace("{ftp-username}", websiteResult.HWCUsername).Replace("{ftp-password}", websiteResult.HWCPassword).Replace("{username}", websiteResult.HWCUsername).Replace("{password}", websiteResult.HWCPassword)
                                .Replace("{Panel_Url}", "http://panel." + sysDomain).Replace("{nameserver1}", websiteResult.DNSServer1)
                                .Replace("{nameserver2}", websiteResult.DNSServer2).Replace("{domain_name_ftp}", websiteResult.Website.PrimaryUrl).Replace("{domain_name}", websiteResult.Website.PrimaryUrl);


                            // Default sender is the caller's display name and email address, on
                            // port 587 with SSL, with no tracking and authentication not marked
                            // complete. These values are replaced only when the owner has a
                            // default delivery method with a full record.
                            Email email_obj = new Email();
                            email_obj.EmailFromName = this.ApiUserInfo.DisplayName;
                            email_obj.EmailFrom = this.ApiUserInfo.EmailAddress;
                            email_obj.AllowTracking = false;
                            email_obj.AuthenticationComplete = false;
                            email_obj.ByUser = this.ApiUserInfo.UserId;
                            email_obj.SmtpPort = 587;
                            email_obj.UseSSL = true;
                            // Takes the first default delivery method of the site owner, then
                            // loads its full record. Both must exist for the SMTP host, port, user
                            // and password to replace the defaults.
                            var DefaultMail = _websitesTransaction.CRM_WPDeliveryMethodDefaultGetAllForList(websiteResult.Website.OwnerId).FirstOrDefault();
                            if (DefaultMail != null)
                            {
                                var MailInfo = _websitesTransaction.CRM_WPDeliveryMethodGetForItem(websiteResult.Website.OwnerId, DefaultMail.ItemId);
                                if (MailInfo != null)
                                {
                                    
                                    email_obj.EmailFrom = MailInfo.SmtpUsername;
                                    // The stored SMTP password is decrypted with the configured
                                    // certificate path, password key and common name before it is
                                    // given to the SMTP handler. The SMTP user name also becomes
                                    // the From address.
                                    email_obj.EmailFromPassword = BRARENEX.Common.Helpers.HCAssymentricEncryptDecrypt.AssymentricDecrypt(BRARENEX.Common.HCConfigHelper.GetCertificatesPath(),
                        BRARENEX.Common.HCConfigHelper.GetCertPasswordKey(),
                        BRARENEX.Common.HCConfigHelper.GetCertCommonName(), MailInfo.SmtpPassword);
                                    email_obj.SmtpHost = MailInfo.SmtpHost;
                                    email_obj.SmtpPort = (int)MailInfo.SmtpPort;
                                    email_obj.UseSSL = true;

                                    // The three named mail types mark authentication as complete,
                                    // and any other type leaves it false. Tracking stays off in
                                    // every case.
                                    switch (MailInfo.MailType)
                                    {
                                        case "GMAIL":
                                            email_obj.AllowTracking = false;
                                            email_obj.AuthenticationComplete = true;
                                            break;
                                        case "YAHOO":
                                            email_obj.AllowTracking = false;
                                            email_obj.AuthenticationComplete = true;
                                            break;
                                        case "HOTMAIL":
                                            email_obj.AllowTracking = false;
                                            email_obj.AuthenticationComplete = true;
                                            break;
                                        default:
                                            email_obj.AllowTracking = false;
                                            email_obj.AuthenticationComplete = false;
                                            break;
                                    }

                                }
                            }

                            // A new helper wraps an SMTP handler built from email_obj, so the
                            // owner's SMTP settings chosen above are used instead of the injected
                            // email helper.
                            IEmailHelperTransaction email = new EmailHelperTransacton(new WorkflowSMTPEmailHandler(email_obj));


                            List<string> to = new List<string>();

                            // The recipient is the site's end-user email, or ClientEmail from the
                            // request when that is null or empty. There is always exactly one
                            // recipient and no CC or BCC.
                            if (websiteResult.Website.EndUserEmail == "" || websiteResult.Website.EndUserEmail == null)
                                to.Add(input.ClientEmail);
                            else
                                to.Add(websiteResult.Website.EndUserEmail);
                            // An exception from sending is thrown again, so it leaves the action
                            // after the site, transaction row and domain record are already saved.
                            try
                            {

                                // Sends with a fixed subject and the filled template. The result
                                // is then written to the email queue.
                                var response_ = email.SendEmailSmtp(email_obj.EmailFrom, email_obj.EmailFromName,
                                   to, "Your account is setup and ready!",
                                   input.WellcomeEmailContent, false, new List<string>(), new List<string>());


                                // Success writes a success row. Failed, Exception and Unreachable
                                // each write a failed row, tagged "FAILED", "EXCEP" or "UNREACH".
                                // Any other status writes nothing.
                                switch (response_.Status)
                                {
                                    case BRARENEX.Common.Constants.EmailStatus.Success:
                                        _websitesTransaction.EmailQueueSuccess(websiteResult.Website.PrimaryUrl,"","","","",createdOn,input.WellcomeEmailContent);
                                        break;

                                    case BRARENEX.Common.Constants.EmailStatus.Failed:
                                        _websitesTransaction.EmailQueueFailed(websiteResult.Website.PrimaryUrl, "", "", "", "", BRARENEX.Common.Constants.EmailStatus.Failed, "FAILED", createdOn, input.WellcomeEmailContent);
                                        break;

                                    case BRARENEX.Common.Constants.EmailStatus.Exception:
                                        _websitesTransaction.EmailQueueFailed(websiteResult.Website.PrimaryUrl, "", "", "", "", BRARENEX.Common.Constants.EmailStatus.Failed, "EXCEP", createdOn, input.WellcomeEmailContent);

                                        break;

                                    case BRARENEX.Common.Constants.EmailStatus.Unreachable:
                                        _websitesTransaction.EmailQueueFailed(websiteResult.Website.PrimaryUrl, "", "", "", "", BRARENEX.Common.Constants.EmailStatus.Failed, "UNREACH", createdOn, input.WellcomeEmailContent);
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {

                                throw ex;
                            }
                        }

                        #endregion

                    }
                    else
                    {
                        // The site was provisioned, but saving its transaction state failed. The
                        // caller gets the generic error joined with the update-transaction text,
                        // and no email or domain record is written.
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.
                            GenericErrorMessage + "|" + Resources.Resources_V1.Website_Error_UpdatingWebsiteTransaction);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.TransactionError));
                        return response;
                    }
                }
                else
                {
                    // Reached when AddWebsite returned null. No server check or transaction update
                    // is done.
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.
                        GenericErrorMessage + "|" + "Error in AddWebsite");
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.TransactionError));
                    return response;
                }
            }
            else
            {
                // A password mismatch is reported with the TransactionError message code, not a
                // password-specific code. Only the body text names the cause.
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.PasswordConfirmError);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.TransactionError));
                return response;
            }

            // Reached only from the success path, carrying the response set after the transaction
            // update.
            return response;
        }

        /// <summary>
        /// Retrieves the Website Details using IIS Server
        /// </summary>
        /// <param name="websiteId">The Id of website to be fetched.</param>
        /// <returns>Details of a website</returns>
        [Route("{websiteId:int:min(1)}", Name = "GetWebsiteDetails)")]
        [HttpGet]
        public HttpResponseMessage GetWebsiteDetails(int websiteId)
        {
            // Every branch below assigns this response. The in-progress branch returns early with
            // its own body.
            HttpResponseMessage response;

            // Search by id inside the caller's organization. DeploymentAccountId is the "all
            // prices" constant narrowed to short, the same setup most per-site actions here use.
            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // Only checked for null below. The site data in the response comes from
            // GetWebsitesListByWebsiteIds instead.
            var websitesDetailsList = _websitesTransaction.GetSpecificWebsiteAndDefaultServerInformationList(
                websitesSearch);

            // Conditional user id for the Web_Sites resource with View permission. Both the status
            // lookup and the site list below take it, so what this caller may see depends on it.
            int? conditionalApiUserId =
                UserPermissionHelper.GetConditionalApiUserId((int) Apis.Constants.DalConstants.Resources.Web_Sites,
                    (int) Apis.Constants.PermissionSettingId.View, ApiUserInfo);

            // Latest status row for the site. It is used to detect an unfinished provisioning
            // transaction and is also returned in the body.
            var webStatus = _websitesTransaction.GetGetWebsiteStatusByWebsiteId(websiteId,
                conditionalApiUserId);

            if (webStatus != null)
            {
                // While the site's transaction is still running, the site is reported from the
                // permission-limited list with its status, even if the detail query found nothing.
                // If that list has no row, control falls through to the normal path.
                if (_websitesTransaction.GetTransactionInProgress(webStatus.WebsiteTransactionId))
                {
                    var inProgWebsite =
                        _websitesTransaction.GetWebsitesListByWebsiteIds(new List<int> {websiteId},
                            (int) Apis.Constants.PermissionResourceId.Web_Sites, conditionalApiUserId).FirstOrDefault();

                    if (inProgWebsite != null)
                    {
                        //Provider information
                        var provider = _customerSettingTransaction.GetCustomer(inProgWebsite.Owner);

                        // Response shape: the owner's customer record as Provider, the status row,
                        // the site row, and the server information for the site's server id.
                        response = Request.CreateResponse(HttpStatusCode.OK,
                            new
                            {
                                Provider = provider,
                                Status = webStatus,
                                Website = inProgWebsite,
                                Server = _serversTransaction.GetServerInformationByServerId(inProgWebsite.ServerID)
                            });

                        return response;
                    }
                }
            }

            // Normal path. A null detail result and an empty permission-limited list both end as
            // ResourceNotFoundError with BadRequest.
            if (websitesDetailsList != null)
            {
                var webs =
                    _websitesTransaction.GetWebsitesListByWebsiteIds(new List<int> { websiteId },
                        (int)Apis.Constants.PermissionResourceId.Web_Sites, conditionalApiUserId).FirstOrDefault();

                if (webs != null)
                {
                    //Provider information
                    var provider = _customerSettingTransaction.GetCustomer(webs.Owner);

                    response = Request.CreateResponse(HttpStatusCode.OK,
                        new
                        {
                            Provider = provider,
                            Status = webStatus,
                            Website = webs,
                            Server = _serversTransaction.GetServerInformationByServerId(webs.ServerID)
                        });
                }
                else
                {
                    // The site exists in the detail query but is not in the list limited to this
                    // caller. It is reported as not found, not as forbidden.
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.WebsiteNotFoundMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ResourceNotFoundError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }
            return response;
        }



        /// <summary>
        /// Returns only the site record, looked up by id together with the conditional user id for
        /// Websites with View permission, so visibility is decided in that single lookup. A null
        /// result becomes BadRequest with ResourceNotFoundError.
        /// </summary>
        [Route("{websiteId:int:min(1)}/basic-details", Name = "GetWebsiteBasicDetails)")]
        [HttpGet]
        public HttpResponseMessage GetWebsiteBasicDetails(int websiteId)
        {
            HttpResponseMessage response;

            int? conditionalApiUserId =
                UserPermissionHelper.GetConditionalApiUserId((int)Apis.Constants.DalConstants.Resources.Websites,
                    (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);

            var website = _websitesTransaction.GetWebsiteDetails(websiteId, conditionalApiUserId);

            if (website != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                                        new
                                        {
                                            Website = website
                                        });
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Deletes a website
        /// </summary>
        /// <param name="websiteId">The Id of website to be Deleted.</param>
        /// <returns>Status of website deletion</returns>
        [Audit("websites", "DeleteWebsite", "websiteId", "")]
        [Route("{websiteId:int:min(1)}")]
        [HttpDelete]
        public HttpResponseMessage DeleteWebsite(int websiteId)
        {
            // Set in both branches below and returned once at the end.
            HttpResponseMessage response;

            // Computed for Websites with View permission. The deletion call below does not take
            // it.
            int? conditionalApiUserId =
                UserPermissionHelper.GetConditionalApiUserId((int)Apis.Constants.DalConstants.Resources.Websites,
                    (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);



            // First page of up to 10 non-deleted sites in the caller's organization matching the
            // id. Only the first row is used, and an already deleted site is not found.
            WebsitesSearch websitesSearch = new WebsitesSearch
            {
                IsDeleted = false,
                OrganizationId = ApiUserInfo.OrganizationId,
                PageLimit = 10,
                PageNo = 1,
                WebsiteId = websiteId,
                DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All)
            };

            var website = _websitesTransaction.GetWebsitesList(websitesSearch).FirstOrDefault();

            // Deletion always passes the HWC provisioning type constant, together with the
            // caller's owner id and the site's server id, site id and name. A null provider id is
            // sent as 0, and the final argument is null.
            if (website != null)
            {
                //Delete Website
                var result = _websitesTransaction.DeleteWebsite((int)Apis.Constants.DalConstants.ProvisioningType.HWC, ApiUserInfo.OwnerId,
                    website.ServerId, websiteId, website.Name, website.ProviderId == null ? 0 : (int)website.ProviderId, null);

                // The transaction result is returned with 200 and the Success code whatever it
                // holds. Only a missing site gives BadRequest, so callers must look inside the
                // body to see whether removal worked.
                response = Request.CreateResponse(HttpStatusCode.OK, result);

                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }
            return response;
        }

        /// <summary>
        /// Start a website/Provisions service
        /// </summary>
        /// <param name="websiteId">The Id of Website being started.</param>
        /// <returns>Status of website Start</returns>
        [Audit("websites", "StartSite", "websiteId", "")]
        [Route("{websiteId:int:min(1)}/start")]
        [HttpPut]
        public HttpResponseMessage StartSite(int websiteId)
        {
            HttpResponseMessage response;
            // Starts the site through the servers service by id. No site lookup is done here, so
            // the organization scope depends on that service.
            BRARENEX.Provisioning.Endpoints.ServerResult result = _serversTransaction.StartSite(websiteId);

            // Branches on Status being Ok. IsSucceed in the body is worked out separately from
            // ResultTypeMessage, so a 200 answer can still carry IsSucceed false.
            if (result.Status == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    new
                {
                    IsSucceed = result.ResultTypeMessage == Common.Config.ResultType.Success,
                    Status = result.Status,
                    ResultTypeMessage = result.ResultTypeMessage,
                    ResultMessage = result.ResultMessage
                });

                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, new
                {IsSucceed = result.ResultTypeMessage == Common.Config.ResultType.Success,
                Status = result.Status,
                ResultTypeMessage = result.ResultTypeMessage,
                ResultMessage = result.ResultMessage
                });
            }
            return response;
        }

        /// <summary>
        /// Stops a website
        /// </summary>
        /// <param name="websiteId">The Id of Website being stopped.</param>
        /// <returns>Status of website stop</returns>
        [Audit("websites", "StopSite", "websiteId", "")]
        [Route("{websiteId:int:min(1)}/stop")]
        [HttpPut]
        public HttpResponseMessage StopSite(int websiteId)
        {
            HttpResponseMessage response;
            // Stops the site through the servers service by id, with no organization-scoped lookup
            // in this controller.
            BRARENEX.Provisioning.Endpoints.ServerResult result = _serversTransaction.StopSite(websiteId);

            // Branches on ResultTypeMessage instead of Status as StartSite does, so here a 200
            // answer always has IsSucceed true.
            if (result.ResultTypeMessage == BRARENEX.Common.Config.ResultType.Success)
            {
                response =
                    Request.CreateResponse(HttpStatusCode.OK,
                        new
                        {
                            IsSucceed =
                                result.ResultTypeMessage == BRARENEX.Common.Config.ResultType.Success,
                            Status = result.Status,
                            ResultTypeMessage = result.ResultTypeMessage,
                            ResultMessage = result.ResultMessage
                        });

                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, new
                {
                    IsSucceed = result.ResultTypeMessage == Common.Config.ResultType.Success,
                    Status = result.Status,
                    ResultTypeMessage = result.ResultTypeMessage,
                    ResultMessage = result.ResultMessage
                });
            }
            return response;
        }

        /*
         * Websites to be synced from BRARENEX or an external system like - Flipper Panel/TCPanel ....
         */
        [Route("system")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllSystemWebsites([FromUri] ImportWebsiteSearchDto websiteSearchDto)
        {
            // The caller's organization replaces any mapped value. The list is returned with 200
            // whether or not it is empty.
            WebsitesSearch websitesSearch = Mapper.Map<WebsitesSearch>(websiteSearchDto);
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;

            var websitesList = _websitesTransaction.GetAllSystemWebsiteList(websitesSearch);

            return Request.CreateResponse(HttpStatusCode.OK, websitesList);
        }


        /// <summary>
        /// Finds a site on a server chosen for the site's owner and provisioning software, for
        /// syncing or importing. The owner comes from the system user name when one is found,
        /// otherwise from the caller.
        /// </summary>
        [Route("system/details")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetSystemWebsiteDetails([FromUri] ImportWebsiteSearchDto websiteSearchDto)
        {
            HttpResponseMessage response;

            // Every case of the switch below assigns this, including the default.
            ServerResult serverInfo = null;

            // The base-class helper returns -1 when no owner is found for the system user name. In
            // that case the caller's own user id is looked up instead.
            var ownersweb = GetOwnerByWebsiteWithSysUserName(websiteSearchDto.SysUserName);
            // The OwnerId of the resolved user drives server selection in every branch, together
            // with the caller's organization.
            UserV ownerInfo = _userTransaction.GetUser(ownersweb == -1 ? ApiUserInfo.UserId : ownersweb);


            // Three named software cases send the same name-based, non-shared, non-application
            // search with ProvisioningSoftwareId included. The default branch, which also covers
            // the remaining named case, sends that search without it.
            switch ((Apis.Constants.DalConstants.ProvisioningSoftware)websiteSearchDto.ProvisioningSoftwareId)
            {
                case Apis.Constants.DalConstants.ProvisioningSoftware.DirectAdmin:
                    serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {
                            vDir = websiteSearchDto.VDir,
                            ProvisioningPlatformTypeId = websiteSearchDto.ProvisioningPlatformTypeId,
                            ownerId = ownerInfo.OwnerId,
                            OrganizationId = ApiUserInfo.OrganizationId,
                            ServiceId = websiteSearchDto.ServiceId,
                            MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = false,
                            IsSharedHosting = false,
                            IsNameBased = true,
                            ProvisioningSoftwareId =
                                websiteSearchDto.ProvisioningSoftwareId

                        });
                    break;
                case Apis.Constants.DalConstants.ProvisioningSoftware.Plesk:
                    serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {

                            vDir = websiteSearchDto.VDir,
                            ProvisioningPlatformTypeId = websiteSearchDto.ProvisioningPlatformTypeId,
                            ownerId = ownerInfo.OwnerId,
                            OrganizationId = ApiUserInfo.OrganizationId,
                            ServiceId = websiteSearchDto.ServiceId,
                            MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = false,
                            IsSharedHosting = false,
                            IsNameBased = true,
                            ProvisioningSoftwareId =
                                websiteSearchDto.ProvisioningSoftwareId

                        });

                    break;
                case Apis.Constants.DalConstants.ProvisioningSoftware.Lxpanel:
                    serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {

                            vDir = websiteSearchDto.VDir,
                            ProvisioningPlatformTypeId = websiteSearchDto.ProvisioningPlatformTypeId,
                            ownerId = ownerInfo.OwnerId,
                            OrganizationId = ApiUserInfo.OrganizationId,
                            ServiceId = websiteSearchDto.ServiceId,
                            MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = false,
                            IsSharedHosting = false,
                            IsNameBased = true,
                            ProvisioningSoftwareId =
                                websiteSearchDto.ProvisioningSoftwareId

                        });

                    break;
                case Apis.Constants.DalConstants.ProvisioningSoftware.Flipper:
                default:
                    //Use BRARENEX - Software based Serversides and Price Defination

                    serverInfo =
                        _serversTransaction.GetWebserverIpAddress(new WebServerSearchDto
                        {
                            vDir = websiteSearchDto.VDir,
                            ProvisioningPlatformTypeId = websiteSearchDto.ProvisioningPlatformTypeId,

                            ownerId = ownerInfo.OwnerId,
                            OrganizationId = ApiUserInfo.OrganizationId,
                            ServiceId = websiteSearchDto.ServiceId,
                            MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                            IsApplicationBased = false,
                            IsSharedHosting = false,
                            IsNameBased = true,
                        });
                    break;
            }

            // The chosen server, virtual directory and system user name locate the site on that
            // server. The result is returned with 200 even when it is null or empty.
            var result = _websitesTransaction.GetSystemWebsiteDetailsList(serverInfo, websiteSearchDto.VDir,
                websiteSearchDto.SysUserName, (int)Apis.Constants.PermissionResourceId.Website, null,
                websiteSearchDto.ProvisioningPlatformTypeId);

            response = Request.CreateResponse(HttpStatusCode.OK, result);
            return response;
        }

        /// <summary>
        /// Imports an existing website from a server
        /// </summary>
        /// <param name="input">The ImportWebsiteDto object with the import details</param>
        /// <returns></returns>
        [Audit("Websites", "ImportWebsite", "", "input.DisplayName")]
        [Route("import")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage ImportWebsite(ImportWebsiteDto input)
        {
            // Assigned either by the early package failure, the import result, or the final
            // no-match answer.
            HttpResponseMessage response;

            // The caller's owner record. Its UserId selects the application user settings whose
            // Login is passed to the import.
            UserV ownerInfo = _userTransaction.GetUser(ApiUserInfo.OwnerId);


            // Balance id list for the server, filled only on the shared-hosting path. Its element
            // at index 1 is converted to bool and sent as IsModuleBased.
            List<int> bIds = null;
            // Package setup runs only for shared hosting with a positive package id. Otherwise the
            // request goes straight to the server import.
            if (input.IsSharedHosting && input.ServicePackageId > 0)
            {
                ServicePackageInfo servicePackage = null;

                // The package supplies the platform type used to decide whether billing is
                // included for each billing type.
                servicePackage = _customerSettingTransaction.GetServicePackage(input.ServicePackageId);
                var billingTypes =
                    _customerSettingTransaction.GetServicePackageBillingTypes(input.ServicePackageId,
                        (int)Apis.Constants.PermissionResourceId.ServicePackages);



                // Each billing type's IncludeBilling is replaced with "true" or "false", the
                // lower-cased bool reported for the package's platform and that type.
                billingTypes.ForEach(c =>
                {
                    c.IncludeBilling =
                        _customerSettingTransaction.IsBillingIncludedByProduct(servicePackage.ProvisioningPlatformTypeId,
                            c.Id)
                            .ToString()
                            .ToLower();
                });

                List<SharedWebsiteProperties> Pairs = new List<SharedWebsiteProperties>();

                // Each billing type becomes a property pair. A true IsBillingIncluded in the
                // request forces "true", otherwise the value from the package is kept. The
                // disk-space type takes IncludedDisk as its fee and every other type takes
                // IncludedTraffic.
                billingTypes.ForEach(billingType =>
                {
                    Pairs.Add(new SharedWebsiteProperties
                    {
                        Id = billingType.Id.ToString(),
                        Val =billingType.Name,
                        MetricsOptions = billingType.MetricsOptions,
                        IncludeBilling = (input.IsBillingIncluded)
                                            ? input.IsBillingIncluded.ToString().ToLower()
                                            : billingType.IncludeBilling,
                        Fee = (billingType.Id == (int)Apis.Constants.DalConstants.BillTypes.Disk_space)
                                ? input.IncludedDisk
                                : input.IncludedTraffic,

                        Mutable = billingType.Mutable
                    });
                });

                // Allocation settings for this server and platform supply the mail server type and
                // the two package ids, which are passed as strings.
                PackageAllocationSetting packageSettingInfo =
                _customerSettingTransaction.GetPackageAllocationSetting(input.ServerId,input.ProvisioningPlatformTypeId);

                // The list holds only the import server. Index 1 of the result is read below, so
                // the result must have at least two entries.
                List<int> serverIds = new List<int>();
                serverIds.Add(input.ServerId);
                bIds = _serversTransaction.GetBalanceIDlist(serverIds);
                

                
                // Properties are the billing type ids parsed back from each pair's Id string, in
                // the same order. Packages carries the full pairs. The platform type is passed
                // both in the DTO and as the enum argument.
                var trans = _websitesTransaction.SetPackage(new ServicePackageDetailsDto()
                {
                    MailServerTypeId = packageSettingInfo.MailServerTypeId,
                    PleskPackageId = Convert.ToString(packageSettingInfo.PleskPack),
                    LxPackageId = Convert.ToString(packageSettingInfo.LxPackageId),
                    OwnerId = ApiUserInfo.OwnerId,
                    PackageId = input.ServicePackageId,
                    Properties = Pairs.Select(_ => (Apis.Constants.DalConstants.BillType)int.Parse(_.Id)).ToList(),
                    ServerId = input.ServerId,
                    IsModuleBased = Convert.ToBoolean(bIds[1]),
                    WebsiteId = input.WebsiteId,
                    WebsiteName = input.DisplayName,
                    PlatformTypeId = input.ProvisioningPlatformTypeId,
                    Packages = Pairs
                },
                (Apis.Constants.DalConstants.ProvisioningPlatformType)input.ProvisioningPlatformTypeId);

                // A failed package step ends the request with 200, IsSucceed false and the result
                // fields. The server import is not attempted.
                if (trans.ResultTypeMessage != Common.Config.ResultType.Success)
                {

                    response = Request.CreateResponse(HttpStatusCode.OK,
                        new
                        {
                            IsSucceed =
                                trans.ResultTypeMessage == BRARENEX.Common.Config.ResultType.Success,
                            Status = trans.Status,
                            ResultTypeMessage = trans.ResultTypeMessage,
                            ResultMessage = trans.ResultMessage
                        });
                    return response;
                }



            }

            // The ServerManager is created before the branch. HWC uses it as constructed. HA
            // points it at the server's IP and management port with the management credentials.
            // Other platform types leave importserver null and fall through to No_Match_Error.
            using (ServerManager hServer = new ServerManager())
            {
                // Server record by id. It is passed to the import and, for HA, supplies the
                // connection details.
                ServerInfo serverInfo = _serversTransaction.GetServer(input.ServerId);
                ServerManager importserver = null;



                if (input.ProvisioningPlatformTypeId ==
                    (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HWC)
                    importserver = hServer;
                else if (input.ProvisioningPlatformTypeId ==
                    (int)Apis.Constants.DalConstants.ProvisioningPlatformType.HA)
                {

                    importserver = hServer;
                    hServer.SetRemoteServer(serverInfo.IPAddress, serverInfo.ManagementPort);
                    hServer.SetUserNameCredentials(serverInfo.ManagementUserName, serverInfo.ManagementPassword, DeterminePasswordHash(serverInfo.ManagementPasswordHashTypeInfo));
                }


                if (importserver != null)
                {
                    // Imports the site through the chosen manager as the owner's application
                    // login. The answer is 200 whether or not the status equals ServerStatus.Ok,
                    // with only IsSucceed in the body.
                    int statuscode = _provisioningTransaction.Import(input.WebsiteId, importserver, serverInfo, _customerSettingTransaction.GetApplicationUserSettings(ownerInfo.UserId, null).Login, null);
                    response = Request.CreateResponse(HttpStatusCode.OK, new
                    {
                        IsSucceed = statuscode == (int)ServerStatus.Ok

                    });
                    return response;
                }
            }

            // Reached only when the platform is neither HWC nor HA.
            response = Request.CreateResponse(HttpStatusCode.BadRequest, Resources.Resources_V1.No_Match_Error);
            return response;
        }

        /// <summary>
        /// Gets the parked domains of a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/parked-domains")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllParkedDomains(int websiteId)
        {
            ParkedDomainDto parkedDomainsDetails;
            List<ParkedDomain> parkedDomainList;

            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // Checked only for null. The first row is then used as the site for the binding
            // lookup.
            var websitesDetailsList = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);


            if (websitesDetailsList != null)
            {
                // Binding lookup for the first site row on its server, as the caller's user and
                // owner. ParkedDomainId 0 and ProvisioningSoftwareId 0 are passed as given.
                var parkedDomainBinding = _websitesTransaction.GetParkedDomainBinding(new ParkedDomainParam
                {
                    ServerId = websitesDetailsList[0].ServerID,
                    ServerRoleId = (int) Apis.Constants.PermissionResourceId.Website,
                    ParkedDomainId = 0,
                    ApiuserId = ApiUserInfo.UserId,
                    OwnerId = ApiUserInfo.OwnerId,
                    WebsiteObj = websitesDetailsList[0],
                    ProvisioningPlatformTypeId =websitesDetailsList[0].ProvisioningPlatformTypeId,
                    ProvisioningSoftwareId = 0
                });

                // Takes no arguments. Its list is attached unchanged to the mapped binding.
                parkedDomainList = _websitesTransaction.GetParkedDomainsList();

                // AutoMapper builds the DTO from the binding, and then ParkedDomains is
                // overwritten with the list fetched above.
                parkedDomainsDetails = Mapper.Map<ParkedDomainDto>(parkedDomainBinding);
                parkedDomainsDetails.ParkedDomains = parkedDomainList;


                response = Request.CreateResponse(HttpStatusCode.OK, parkedDomainsDetails);
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }
            return response;
        }


        /// <summary>
        /// Moves a site to another owner. The first row of the organization-scoped lookup is used
        /// directly, so the lookup must return at least one row.
        /// </summary>
        [Route("{websiteId:int:min(1)}/transfer")]
        [Audit("Websites", "TransferWebsite", "websiteId", "")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage TransferWebsite(int websiteId, TransferWebsiteDto input)
        {
            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. The record is then changed in memory before it is
            // passed on.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Set owner id
            website.OwnerId = input.OwnerId;

            // The new owner id is passed both on the changed record and as its own argument.
            var transferResult = _websitesTransaction.TransferWebsite(input.OwnerId, website);

            // CRUDResult Ok gives 200 and anything else gives BadRequest. The full transfer result
            // is the body in both cases.
            return Request.CreateResponse(transferResult.CRUDResult == ServerCRUDResult.Ok ? HttpStatusCode.OK : HttpStatusCode.BadRequest, transferResult);
        }


        /// <summary>
        /// Switches web statistics on for the site through the provisioning service, over a
        /// management connection to the site's server. Only the result's status id decides the
        /// answer.
        /// </summary>
        [Route("{websiteId:int:min(1)}/stats/enable")]
        [Audit("websites", "EnableStats", "websiteId", "")]
        [HttpPut]
        public HttpResponseMessage EnableStats(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. Its server, web server and site ids feed the stats
            // call.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // ServerID is narrowed with Convert.ToInt16 before the lookup, so an id above 32767
            // throws OverflowException.
            ServerInfo serverInfo =
                _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));

            // The connection is set to the server's IP and management port with the management
            // user and password. It is disposed when the block ends.
            using (ServerManager hServer = new ServerManager())
            {
                //Used for admin access to server
                hServer.SetRemoteServer(serverInfo.IPAddress, serverInfo.ManagementPort);
                hServer.SetUserNameCredentials(serverInfo.ManagementUserName, serverInfo.ManagementPassword,
                    serverInfo.ManagementPasswordHashTypeInfo);

                Apis.Constants.WebserverInfo returnvalue;
                // true switches statistics on. The caller name comes from varGeneral, not from
                // ApiUserInfo.
                returnvalue = _provisioningTransaction.UpdateStatsStatus(true, website.WebServerId, website.ServerID,
                    website.WebsiteID, varGeneral.CallerUserName,
                    hServer, serverInfo);

                // Status ids 10 and 7 count as success. Any other id gives BadRequest with the
                // statistics error.
                if (returnvalue.StatusId == 10 || returnvalue.StatusId == 7)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK, new
                    {
                        ResultMessage = TextConstants.ServerPushSucceeded
                    });
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, new
                    {
                        ResultMessage = Resources.Resources_V1.StatisticsNotSelected_Error
                    });
                }
            }
            // The Success message code is added after either branch, so clients must use the
            // status code to tell the outcomes apart.
            response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            return response;
        }

        /// <summary>
        /// Disables the statistics in a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns></returns>
        [Audit("websites", "DisableStats", "websiteId", "")]
        [HttpPut]
        [Route("{websiteId:int:min(1)}/stats/disable")]
        public HttpResponseMessage DisableStats(int websiteId)
        {
            // Same flow as EnableStats, with false passed to UpdateStatsStatus.
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            ServerInfo serverInfo =
                _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));

            using (ServerManager hServer = new ServerManager())
            {
                //Used for admin access to server
                hServer.SetRemoteServer(serverInfo.IPAddress, serverInfo.ManagementPort);
                hServer.SetUserNameCredentials(serverInfo.ManagementUserName, serverInfo.ManagementPassword,
                    serverInfo.ManagementPasswordHashTypeInfo);


                Apis.Constants.WebserverInfo returnvalue;
                // false switches statistics off. The arguments are otherwise identical to the
                // enable call.
                returnvalue = _provisioningTransaction.UpdateStatsStatus(false, website.WebServerId, website.ServerID,
                    website.WebsiteID,
                    varGeneral.CallerUserName,
                    hServer, serverInfo);

                // Status ids 10 and 7 are treated as success here as well.
                if (returnvalue.StatusId == 10 || returnvalue.StatusId == 7)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK, new
                    {
                        ResultMessage = TextConstants.ServerPushSucceeded
                    });
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, new
                    {
                        ResultMessage = Resources.Resources_V1.StatisticsNotSelected_Error
                    });
                }
            }
            response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            return response;
        }

        /// <summary>
        /// Views the statistics in a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/stats/view")]
        [HttpGet]
        public HttpResponseMessage ViewStats(int websiteId)
        {
            // Starts as an empty instance. It is replaced by the provisioning call inside the
            // using block before ExtReference is read.
            Apis.Constants.WebserverInfo returnvalue = new Apis.Constants.WebserverInfo();
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            ServerInfo serverInfo =
                _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));
            using (ServerManager hServer = new ServerManager())
            {
                //Used for admin access to server

                hServer.SetRemoteServer(serverInfo.IPAddress, serverInfo.ManagementPort);
                hServer.SetUserNameCredentials(serverInfo.ManagementUserName, serverInfo.ManagementPassword,
                    serverInfo.ManagementPasswordHashTypeInfo);
                // Calls UpdateStatsStatus with true, as EnableStats does, and uses only
                // ExtReference from the result. The status id is not checked, so the answer is
                // always 200 with the Success code.
                returnvalue = _provisioningTransaction.UpdateStatsStatus(true, website.WebServerId, website.ServerID,
                    website.WebsiteID,
                    varGeneral.CallerUserName,
                    hServer, serverInfo);
            }
            response = Request.CreateResponse(HttpStatusCode.OK, new
            {
                ResultMessage = TextConstants.StatisticsViewed,
                ResultExtReference = returnvalue.ExtReference
            });
            response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            return response;
        }

        /// <summary>
        /// Adds a new Shared SSL to the site
        /// </summary>
        /// <param name="input">The SslDto object for Shared SSL creation</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/shared-ssl")]
        [Audit("websites", "AddSharedSsl", "websiteId", "")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddSharedSsl(int websiteId, SslDto input)
        {
            HttpResponseMessage response;

            // Passed to the SSL request itself, which does not take the site.
            int? conditionalApiUserId =
                UserPermissionHelper.GetConditionalApiUserId((int)Apis.Constants.DalConstants.Resources.Websites,
                    (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(
                websitesSearch);

            // The site lookup only gates the call. A null list skips the SSL request and is
            // reported as not found.
            if (websitesData?[0] != null)
            {
               
                // The shared SSL request uses the requested IP and IPv6 values and the conditional
                // user id. Any non-null result counts as success.
                var result = _provisioningTransaction.AddSharedSsl(input.Ip, conditionalApiUserId, input.IpV6);

                if (result != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.AddSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Deletes a Shared SSL from a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <param name="sslId">The Id of Shared SSL to be deleted</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/shared-ssl/{sslId:int:min(1)}")]
        [Audit("websites", "DeleteSharedSsl", "sslId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteSharedSsl(int websiteId, int sslId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData?[0] != null)
            {
                // Deletion is by SSL id alone. The site lookup above only confirms that the site
                // is in the caller's organization.
                var result = _websitesTransaction.DeleteSharedSsl(sslId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    #region Provider Email Notifications
                    // Provider id for the notification. For a provider-root conditional user it is
                    // the site owner. For a provider customer it is that customer's id. For a user
                    // customer it is that customer's owner. Otherwise it stays null.
                    int? ProviderId = null;

                    // Resource info for Offerings_Plans. Its Id is passed to the notification.
                    var _CResourceInfo = _cresTransaction.GetCResourceInfo((int)Apis.Constants.DalConstants.Resources.Offerings_Plans);

                    int? conditionalApiUserId =
                        UserPermissionHelper.GetConditionalApiUserId((int)Apis.Constants.DalConstants.Resources.Websites,
                            (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);

                    // Customer record of the site's owner, read for its account type, id and owner
                    // id.
                    DcCustomer user = _customerSettingTransaction.GetCustomer(websitesData[0].OwnerId);
                    if (varGeneral.IsProviderRoot(conditionalApiUserId))
                    {
                        ProviderId = websitesData[0].OwnerId;
                    }
                    else if (user.AccountTypeId == (byte)Apis.Constants.DalConstants.AccountType.Provider)
                    {
                        ProviderId = user.Id;
                    }
                    else if (user.AccountTypeId == (int)Apis.Constants.DalConstants.AccountType.User)
                    {
                        ProviderId = user.OwnerId;
                    }
                    // Sends the notification as the provider account type, with the websites
                    // balance id, the resource info id, the web-sites report type, the websites
                    // module reference and the site's server id.
                    _commonTransaction.SendEmailOnControllerTransactions((int)Apis.Constants.DalConstants.AccountType.Provider, _apiUserInfo, "", ProviderId, Apis.Constants.DalConstants.BalanceIDs.Websites, _CResourceInfo.Id, Apis.Constants.DalConstants.ReportResourceType.Web_Sites, false, Apis.Constants.DalConstants.ModuleReferenceType.Websites, websitesData[0].ServerID);
                    #endregion
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.DeleteSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Gets a list of Shared SSL
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns>List of SSLs</returns>
        [Route("{websiteId:int:min(1)}/shared-ssl")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetAllSharedSsls(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData?[0] != null)
            {
                int? conditionalApiUserId =
                    UserPermissionHelper.GetConditionalApiUserId((int)Apis.Constants.DalConstants.Resources.Websites, (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);

                // Lists the SSLs by website id and organization. A null list is reported as not
                // found, like a missing site.
                var providerSharedSslsList = _websitesTransaction.GetSharedSsls(websiteId, ApiUserInfo.OrganizationId);
                if (providerSharedSslsList != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK, providerSharedSslsList);
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.WebsiteNotFoundMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ResourceNotFoundError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Adds a new Dedicated SSL to the site
        /// </summary>
        /// <param name="input">The DedicatedSslDto object for Dedicated SSL creation</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/dedicated-ssl")]
        [Audit("websites", "AddDedicatedSsl", "websiteId", "")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddDedicatedSsl(int websiteId, DedicatedSslDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. Its virtual directory decides between the
            // server-level and site-level paths.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // A site without a virtual directory, null or empty, gets the certificate at
            // web-server level for its domain. A site with a virtual directory goes through the
            // site-level AddDedicatedSsl and then sends a provider notification.
            if (website.VDir == null || website.VDir == "")
            {
                ServerInfo serverInfo =
                    _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));
                // The owner's application login is a string passed through Convert.ToInt32, so a
                // non-numeric login throws FormatException and a null login becomes 0.
                string customerLogin =
                    _customerSettingTransaction.GetApplicationUserSettings(ApiUserInfo.OwnerId, null).Login;

                // Contact, certificate and hash fields come from the request. The domain name
                // comes from the site record and the organization from the caller. A non-null
                // result is success.
                Provisioning.Endpoints.Website.SecurityRequestResult result =
                    _websitesTransaction.AddWebServerDedicatedSSL(new ThirdPartySecurityDto
                    {
                        FirstName = input.FirstName,
                        LastName = input.LastName,
                        Email = input.Email,
                        AddressOne = input.AddressOne,
                        DomainName = website.Domain.DomainName,
                        Hash = input.Hash,
                        IpV6 = input.IpV6,
                        PhoneNumber = input.PhoneNumber,
                        State = input.State,
                        Zip = input.Zip,
                        City = input.City,
                        CertBundle = input.CertBundle,
                        CertificateChain = input.CertificateChain,
                        OrganizationId = ApiUserInfo.OrganizationId
                    }, input.ClientIP, serverInfo, Convert.ToInt32(customerLogin));


                if (result != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.AddSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            else
            {
                int? conditionalApiUserId =
                    UserPermissionHelper.GetConditionalApiUserId(
                        (int)Apis.Constants.DalConstants.Resources.Websites, (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);

                // Site-level install by website id with the certificate bundle, chain, hash,
                // client IP, conditional user id and IPv6. The trailing true is passed as given.
                var resultt = _websitesTransaction.AddDedicatedSsl(website.WebsiteID, input.CertBundle,
                    input.CertificateChain,
                    input.Hash, input.ClientIP, conditionalApiUserId, input.IpV6, true);

                if (resultt != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    #region Provider Email Notifications
                    int? ProviderId = null;

                    var _CResourceInfo = _cresTransaction.GetCResourceInfo((int)Apis.Constants.DalConstants.Resources.Offerings_Plans);

                    // Account info for the conditional user id. A null id is converted to 0 before
                    // the lookup.
                    DcAccount user = _customerSettingTransaction.GetCustomerDCAccountInfo(Convert.ToInt32(conditionalApiUserId));
                    // Provider id: the conditional id when it is a provider root or a provider
                    // account, the account's owner for a user account, and null otherwise.
                    if (varGeneral.IsProviderRoot(conditionalApiUserId))
                    {
                        ProviderId = Convert.ToInt32(conditionalApiUserId);
                    }
                    else if (user.AccountTypeId == (byte)Apis.Constants.DalConstants.AccountType.Provider)
                    {
                        ProviderId = Convert.ToInt32(conditionalApiUserId);
                    }
                    else if (user.AccountTypeId == (int)Apis.Constants.DalConstants.AccountType.User)
                    {
                        ProviderId = Convert.ToInt32(user.OwnerId);
                    }
                    // Same notification call as the other SSL actions, with the site's server id.
                    _commonTransaction.SendEmailOnControllerTransactions((int)Apis.Constants.DalConstants.AccountType.Provider, _apiUserInfo, "", ProviderId, Apis.Constants.DalConstants.BalanceIDs.Websites, _CResourceInfo.Id, Apis.Constants.DalConstants.ReportResourceType.Web_Sites, false, Apis.Constants.DalConstants.ModuleReferenceType.Websites, website.ServerID);
                    #endregion
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.AddSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            return response;
        }

        /// <summary>
        /// Generates CSR 
        /// </summary>
        /// <param name="input">The CSRDto object for generation</param>
        /// <returns>Generaed CSR</returns>
        [Route("{websiteId:int:min(1)}/dedicated-ssl/csr")]
        [HttpPost]
        [ValidateModel]
        [Audit("websites", "GenerateCSR", "websiteId", "")]
        public HttpResponseMessage GenerateCSR(int websiteId, CSRDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // The null-conditional index only guards a null list. A non-null list is indexed at 0
            // directly.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                // Generates a certificate signing request from the request's subject fields and
                // the site id. A null result gives CSRGenerationError with the SSLFailure code.
                var csrResult = _websitesTransaction.GenerateCsr(input.CommonName, input.OrganizationName,
                    input.AddressOne, input.City, input.State, input.Zip, input.Country, input.Domain,
                    input.Comment, website.WebsiteID);

                if (csrResult != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK, csrResult);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.CSRGenerationError);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Deletes a Dedicated SSL from  a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns></returns>
        [Audit("websites", "DeleteDedicatedSsl", "websiteId", "")]
        [Route("{websiteId:int:min(1)}/dedicated-ssl")]
        [HttpDelete]
        public HttpResponseMessage DeleteDedicatedSsl(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. Its virtual directory again chooses the server-level
            // or site-level path.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Server-level removal by the site's domain name, using the owner's application login
            // converted to int. Sites with a virtual directory use the site-level
            // DeleteDedicatedSsl.
            if (website.VDir == null || website.VDir == "")
            {
                ServerInfo serverInfo =
                    _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));
                string customerLogin =
                    _customerSettingTransaction.GetApplicationUserSettings(ApiUserInfo.OwnerId, null).Login;

                Provisioning.Endpoints.Website.SecurityRequestResult result =
                    _websitesTransaction.DeleteWebServerDedicatedSSL(website.Domain.DomainName, serverInfo,
                        Convert.ToInt32(customerLogin), ApiUserInfo.OrganizationId);

                if (result != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.DeleteSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            else
            {
                // Site-level removal by website id and organization. Only CRUDResult Ok leads to
                // the notification.
                var result = _websitesTransaction.DeleteDedicatedSsl(website.WebsiteID, ApiUserInfo.OrganizationId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    #region Provider Email Notifications
                    // Provider id for the notification, worked out the same way as in
                    // AddDedicatedSsl.
                    int? ProviderId = null;

                    var _CResourceInfo = _cresTransaction.GetCResourceInfo((int)Apis.Constants.DalConstants.Resources.Offerings_Plans);

                    int? conditionalApiUserId =
                                UserPermissionHelper.GetConditionalApiUserId(
                                (int)Apis.Constants.DalConstants.Resources.Websites, (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);

                    DcAccount user = _customerSettingTransaction.GetCustomerDCAccountInfo(Convert.ToInt32(conditionalApiUserId));
                    if (varGeneral.IsProviderRoot(conditionalApiUserId))
                    {
                        ProviderId = Convert.ToInt32(conditionalApiUserId);
                    }
                    else if (user.AccountTypeId == (byte)Apis.Constants.DalConstants.AccountType.Provider)
                    {
                        ProviderId = Convert.ToInt32(conditionalApiUserId);
                    }
                    else if (user.AccountTypeId == (int)Apis.Constants.DalConstants.AccountType.User)
                    {
                        ProviderId = Convert.ToInt32(user.OwnerId);
                    }
                    _commonTransaction.SendEmailOnControllerTransactions((int)Apis.Constants.DalConstants.AccountType.Provider, _apiUserInfo, "", ProviderId, Apis.Constants.DalConstants.BalanceIDs.Websites, _CResourceInfo.Id, Apis.Constants.DalConstants.ReportResourceType.Web_Sites, false, Apis.Constants.DalConstants.ModuleReferenceType.Websites, website.ServerID);
                    #endregion
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.DeleteSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }


            return response;
        }

        /// <summary>
        /// Returns the value to store as a system user password. For HWC, or for HA when
        /// GetSlaveRemItis is true, it is the CRC32 of the user name, "|" and the plain password,
        /// from PassportHelper. For example, user "site1" with password "pw" on HWC gives CRC32 of
        /// "site1|pw". Other platforms get the plain password unchanged.
        /// </summary>
        private string GetSysUserPassword(string username,string PlainPassword, string CurrentPassword, int platformType)
        {


            if (
                (Convert.ToInt32(
                    Apis.Constants.DalConstants.ProvisioningPlatformType.HWC)
                    ==
                    platformType) ||
                (Convert.ToInt32(BRARENEX.Deployment.Core.Constants.ProvisioningPlatformType.HA)
                    ==
                    platformType && BRARENEX.Deployment.Core.HCDeployConfigHelper.GetSlaveRemItis()
                    && Convert.ToInt32(BRARENEX.Deployment.Core.Constants.ProvisioningPlatformType.HA) == platformType))
            {
                return PassportHelper.CRC32(username + "|" +
                                            PlainPassword);
            }

            return PlainPassword;
        }



        /// <summary>
        /// Updates the IP Address of a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website to be updated.</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/ipaddress")]
        [Audit("websites", "UpdateIPAddress", "websiteId", "")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateIPAddress(int websiteId, IPAddressDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // The null-conditional index guards a null list only.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            // Sites without a virtual directory pick a name-based server by service, offset and
            // platform, and keep their own server id as the target. All other cases search with
            // the caller's owner, the virtual directory and the site's hosting flags, and may move
            // to the selected server.
            if (website != null && website.VDir == null)
            {
                // Selection returns the target server id and an unused IP as both an int and an
                // IP/mask pair.
                ServerResult serverInfo =
                    _provisioningTransaction.GetWebserverIpAddress(new WebServerSearchDto
                    {
                        ServiceId = website.ServiceId,
                        offset = input.Offset,
                        ProvisioningPlatformTypeId = website.ProvisioningPlatformTypeId,
                        MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                        IsNameBased = true
                    });

                //Bug Id : 419 - Cant change IP for local sites
                var bIds = _serversTransaction.GetBalanceIDlist(new List<int> { website.ServerID });

                // Records the quota and IP move. The constants -9999 and -6999 are passed as
                // given. The old and new offsets, the old and new server ids and the chosen unused
                // IP follow. The last argument is balance list element 1 converted to bool.
                var result1 = _websitesTransaction.AddWebsiteQuota(
                    websiteId, 0, website.Name, website.ProvisioningPlatformTypeId, website.ServerID, 
                    -9999, 0,
                    input.Offset, website.offset, website.ServerID, serverInfo.ServerId,
                    serverInfo.UnusedIPAsInt, serverInfo.UnusedIPAsIPMask, BRARENEX.Common.Config.ResultType.Warning, -6999, 0, 0,
                    Convert.ToBoolean(bIds[1]));


                if (result1.CRUDResult == ServerCRUDResult.Ok)
                {
                    // Applies the current and new IP pair returned by the quota step to the site.
                    // The body gives the offsets and is serialized with null values kept.
                    var result2 = _websitesTransaction.UpdateWebsiteIP(new ServerResult
                    {
                        CurrentIPAsInt = result1.ResultCurrentIPAsInt,
                        CurrentIPAsIPMask = result1.ResultCurrentIPAsIP,
                        NewIPAsInt = result1.ResultNewIPAsInt,
                        NewIPAsIPMask = result1.ResultNewIPAsIP
                    }, website, ApiUserInfo);

                    if (result2.CRUDResult == ServerCRUDResult.Ok)
                    {
                        response = Request.CreateResponse(HttpStatusCode.OK,
                            new ResultantStatus
                            {
                                CRUDResult = ServerCRUDResult.Ok,
                                StartingOffset = result2.StartingOffset,
                                EndingOffset = result2.EndingOffset
                            },
                            SerializerHelper.GetSerializerSettingsWithNullValues());
                        response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    }
                    else
                    {
                        //Updateion failure in DB
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            new ResultantStatus
                            {
                                CRUDResult = result2.CRUDResult
                            },
                            SerializerHelper.GetSerializerSettingsWithNullValues());
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.GenericError));
                    }
                }
                else
                {
                    // NoServerAvailable or ExecFailed return the IP details without a message-code
                    // header. Any other failure returns the same details with the
                    // NoServerAvailable code.
                    if (result1 != null && (result1.CRUDResult == ServerCRUDResult.NoServerAvailable ||
                                            result1.CRUDResult == ServerCRUDResult.ExecFailed))
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, new ResultantStatus
                        {
                            CRUDResult = result1.CRUDResult,
                            CurrentIPAsInt = result1.ResultCurrentIPAsInt,
                            CurrentIPAsIPMask = result1.ResultCurrentIPAsIP,
                            NewIPAsInt = result1.ResultNewIPAsInt,
                            NewIPAsIPMask = result1.ResultNewIPAsIP
                        });
                    }
                    else
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, new ResultantStatus
                        {
                            CRUDResult = result1.CRUDResult,
                            CurrentIPAsInt = result1.ResultCurrentIPAsInt,
                            CurrentIPAsIPMask = result1.ResultCurrentIPAsIP,
                            NewIPAsInt = result1.ResultNewIPAsInt,
                            NewIPAsIPMask = result1.ResultNewIPAsIP
                        });

                        response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.NoServerAvailable));
                    }
                }
            }
            else
            {
                // The new instance is replaced right away by the selection result.
                ServerResult serverInfo = new ServerResult();
                serverInfo =
                    _provisioningTransaction.GetWebserverIpAddress(new WebServerSearchDto
                    {
                        
                        ownerId = ApiUserInfo.OwnerId,
                        ServiceId = website.ServiceId,
                        offset = input.Offset,
                        ProvisioningPlatformTypeId =website.ProvisioningPlatformTypeId,
                        MethodTypeId = (int)Apis.Constants.DalConstants.MethodType.CreateWebsite,
                        vDir = website.VDir,
                        IsApplicationBased = website.IsApplicationBased,
                        IsModuleBased = website.IsModuleBased,
                        IsNameBased = website.IsNameBased,
                        IsSharedHosting = website.IsSharedHosting
                    });

                // The target server id is narrowed to short here. The last argument comes from the
                // site's own IsModuleBased flag instead of the balance list.
                var result1 = _websitesTransaction.AddWebsiteQuota(
                    websiteId, 0, website.Name, website.ProvisioningPlatformTypeId, 
                    Convert.ToInt16(serverInfo.ServerId),
                    -9999, 0,
                    input.Offset, website.offset, website.ServerID, serverInfo.ServerId,
                    serverInfo.UnusedIPAsInt, serverInfo.UnusedIPAsIPMask, BRARENEX.Common.Config.ResultType.Warning, -6999, 0, 0,
                    website.IsModuleBased);

                // Same two-step quota-then-IP update as the branch above.
                if (result1.CRUDResult == ServerCRUDResult.Ok)
                {
                    var result2 = _websitesTransaction.UpdateWebsiteIP(new ServerResult
                    {
                        CurrentIPAsInt = result1.ResultCurrentIPAsInt,
                        CurrentIPAsIPMask = result1.ResultCurrentIPAsIP,
                        NewIPAsInt = result1.ResultNewIPAsInt,
                        NewIPAsIPMask = result1.ResultNewIPAsIP
                    }, website, ApiUserInfo);

                    if (result2.CRUDResult == ServerCRUDResult.Ok)
                    {
                        response = Request.CreateResponse(HttpStatusCode.OK,
                            new ResultantStatus
                            {
                                CRUDResult = ServerCRUDResult.Ok,
                                StartingOffset = result2.StartingOffset,
                                EndingOffset = result2.EndingOffset
                            },
                            SerializerHelper.GetSerializerSettingsWithNullValues());
                        response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    }
                    else
                    {
                        //Updateion failure in DB
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            new ResultantStatus
                            {
                                CRUDResult = result2.CRUDResult
                            },
                            SerializerHelper.GetSerializerSettingsWithNullValues());
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.GenericError));
                    }
                }
                else
                {
                    // In this branch NoServerAvailable and ExecFailed carry the GenericError code,
                    // while other failures carry NoServerAvailable with the null-keeping
                    // serializer.
                    if (result1 != null && (result1.CRUDResult == ServerCRUDResult.NoServerAvailable ||
                                            result1.CRUDResult == ServerCRUDResult.ExecFailed))
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, new ResultantStatus
                        {
                            CRUDResult = result1.CRUDResult,
                            CurrentIPAsInt = result1.ResultCurrentIPAsInt,
                            CurrentIPAsIPMask = result1.ResultCurrentIPAsIP,
                            NewIPAsInt = result1.ResultNewIPAsInt,
                            NewIPAsIPMask = result1.ResultNewIPAsIP
                        });

                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.GenericError));
                    }
                    else
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            new ResultantStatus
                            {
                                CRUDResult = result1.CRUDResult,
                                CurrentIPAsInt = result1.ResultCurrentIPAsInt,
                                CurrentIPAsIPMask = result1.ResultCurrentIPAsIP,
                                NewIPAsInt = result1
                                    .ResultNewIPAsInt,
                                NewIPAsIPMask = result1
                                    .ResultNewIPAsIP
                            },
                            SerializerHelper.GetSerializerSettingsWithNullValues());
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.NoServerAvailable));
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Updates the details of a existing Website
        /// </summary>
        /// <param name="input">The websiteDto object with updated website details</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}")]
        [Audit("websites", "EditWebsite", "websiteId", "")]
        [HttpPut]
        public HttpResponseMessage EditWebsite(int websiteId, WebsiteUpdateDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. The update below takes only request values and the
            // organization.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Notes, URL, start date, payment period, fee, website name and the host-header flag
            // are sent as one update.
            var result = _websitesTransaction.UpdateWebsite(input.Notes, input.Url, input.SiteStartsAt,
                input.PaymentPeriodId,
                input.Fee, input.Website, ApiUserInfo.OrganizationId, input.IsUrlHostHeader);

            // Exists means the domain is already used. Ok returns a packet with an empty message.
            // Any other result returns a packet with the CRUD result and the generic error text,
            // joined with "|".
            switch (result.CRUDResult)
            {
                case ServerCRUDResult.Exists:
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteDomainExists);
                    break;
                case ServerCRUDResult.Ok:
                    response = Request.CreateResponse(HttpStatusCode.OK,
                        new ResponsePacket<ServerCRUDResult> { Result = result.CRUDResult, ResponseMessage = "" });
                    break;
                default:
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        new ResponsePacket<ServerCRUDResult>
                        {
                            Result = result.CRUDResult,
                            ResponseMessage = TextConstants.GenericErrorMessage + "|" + Resources.Resources_V1.Error
                        });
                    break;
            }

            return response;
        }

        /// <summary>
        /// Adds a new Parked Domain to the site
        /// </summary>
        /// <param name="input">The ParkedDomainDto object for Parked Domain addition.</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/parked-domains")]
        [Audit("Websites", "AddParkedDomain", "", "input.ParkedDomainName")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddParkedDomain(int websiteId, ParkedDomainDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // The null-conditional index guards a null list only.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                // Adds the parked domain name to the site's record and server.
                var result = _websitesTransaction.AddParkedDomain(input.ParkedDomainName, website,
                    ApiUserInfo.OrganizationId);

                // Ok gives the Success code. UnableToConnect gives NoServerAvailable with texts
                // joined by "||". ExecFailed gives an empty body with the ExecFailed code.
                // Anything else gives TransactionError with the binding-error text.
                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ParkedDomainBindingCreationFailure + "||" +
                        Resources.Resources_V1.UnableToConnect);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.NoServerAvailable));
                }
                else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ExecFailed));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ParkedDomainBindingCreationFailure + "||" +
                        Resources.Resources_V1.Website_ParkedDomain_Creation_Binding_Error +
                        Resources.Resources_V1.Error);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.TransactionError));
                }
            }
            else
            {
                // A missing site is reported with the same "||"-joined prefix as the binding
                // failures.
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.ParkedDomainBindingCreationFailure + "||" + TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }


        /// <summary>
        /// Deletes a Parked Domain from  a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <param name="parkedDomainId">The Id of Parked Domain to be deleted</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/parked-domains/{parkedDomainId:int:min(1)}")]
        [Audit("websites", "DeleteParkedDomain", "parkedDomainId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteParkedDomain(int websiteId, int parkedDomainId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // The null-conditional index guards a null list only.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                // Conditional user id for Websites with View permission. It is used both in the
                // binding lookup and in the server-management check.
                int? conditionalApiUserId =
                    UserPermissionHelper.GetConditionalApiUserId((int)Apis.Constants.DalConstants.Resources.Websites, (int)Apis.Constants.PermissionSettingId.View, ApiUserInfo);
                // Looks up the binding for this parked domain id on the site's server. Its owner
                // decides whether the caller may delete it, and its name is what is removed.
                var parkedDomainBindingList = _websitesTransaction.GetParkedDomainBinding(new ParkedDomainParam
                {
                    ServerId = website.ServerID,
                    ServerRoleId = (int)Apis.Constants.PermissionResourceId.Website,
                    ParkedDomainId = parkedDomainId,
                    ApiuserId = conditionalApiUserId,
                    OwnerId = ApiUserInfo.OwnerId,
                    WebsiteObj = website,
                    ProvisioningPlatformTypeId = website.ProvisioningPlatformTypeId,
                    ProvisioningSoftwareId = website.ProvisioningSoftwareId
                });

                // Deletion is allowed when the conditional user has server management, or when the
                // caller's owner owns the binding. Otherwise the answer matches a missing site,
                // but with a single "|".
                if (parkedDomainBindingList != null &&
                    (varGeneral.IsServerManagement(conditionalApiUserId) ||
                     ApiUserInfo.OwnerId == parkedDomainBindingList.OwnerId))
                {
                    // Removes by the binding's name and the parked domain id, on the site's
                    // server, for the organization.
                    var result = _websitesTransaction.DeleteParkedDomain(
                        parkedDomainBindingList.ParkedDomainName, parkedDomainId, website, ApiUserInfo.OrganizationId);

                    // Result mapping as in AddParkedDomain, using the deletion texts.
                    if (result.CRUDResult == ServerCRUDResult.Ok)
                    {
                        response = Request.CreateResponse(HttpStatusCode.OK);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.Success));
                    }
                    else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            TextConstants.ParkedDomainBindingDeletionFailure + "||" +
                            Resources.Resources_V1.UnableToConnect);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.NoServerAvailable));
                    }
                    else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.ExecFailed));
                    }
                    else
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            TextConstants.ParkedDomainBindingDeletionFailure + "||" +
                            Resources.Resources_V1.ParkedDomain_BindingDeletion_Error);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.TransactionError));
                    }
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ParkedDomainBindingDeletionFailure + "|" + TextConstants.WebsiteNotFoundMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ResourceNotFoundError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.ParkedDomainBindingDeletionFailure + "||" + TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Adds a new Host header to the site
        /// </summary>
        /// <param name="input">The HostHeaderDto object for Host header addition.</param>
        /// <returns></returns>
        [Audit("Websites", "AddHostHeader", "", "input.HostHeaderName")]
        [Route("{websiteId:int:min(1)}/host-headers")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddHostHeader(int websiteId, HostHeaderDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Adds the host header name to the site. Every non-Ok result gives the same generic
            // error.
            var result = _websitesTransaction.AddHostHeader(input.HostHeaderName, website, ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }
            return response;
        }

        /// <summary>
        /// Gets a list of host headers
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website </param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/host-headers")]
        [HttpGet]
        public HttpResponseMessage GetAllHostHeaders(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            // A null list is not found. A non-null list is indexed at 0 directly.
            if (websitesData != null)
            {
                // Host headers of the site's server as key/value pairs, for the site's platform
                // and the caller.
                HostHeaderInfo returnValues = _websitesTransaction.GetHostHeadersKeyValuePair(
                    websitesData[0].ServerID,
                    websitesData[0].ProvisioningPlatformTypeId,
                    websitesData[0],
                    PermissionResourceId.Website,
                    ApiUserInfo
                    );

                if (returnValues != null)
                {
                    List<KeyValuePair<string, int>> keyValuesList = returnValues.KeyValuesList;
                    // Configured local host value. Its pair is hidden from the list returned to
                    // the client.
                    var getLocalHostValue = _providersTransaction.GetLocalHostValue();

                    // When no key matches, Find returns the default pair (null key, 0). Remove
                    // then finds nothing equal to it in the usual case and leaves the list
                    // unchanged.
                    KeyValuePair<string, int> pairObj = keyValuesList.Find(x => x.Key == getLocalHostValue);
                    keyValuesList.Remove(pairObj);

                    response = Request.CreateResponse(HttpStatusCode.OK, keyValuesList);
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.WebsiteNotFoundMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ResourceNotFoundError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Deletes a host header from a specified website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <param name="hostHeaderName">The hostHeaderName of website to be deleted</param>
        /// <returns></returns>
        [Audit("websites", "DeleteHostHeader", "", "hostHeaderName")]
        [Route("{websiteId:int:min(1)}/host-headers/{hostHeaderName}")]
        [HttpDelete]
        public HttpResponseMessage DeleteHostHeader(int websiteId, string hostHeaderName)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. The header name comes from the route.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Removes the named header from the site. Any non-Ok result gives the generic error.
            var result = _websitesTransaction.DeleteHostHeader(hostHeaderName, website, ApiUserInfo.OrganizationId);
            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Adds a new Virtual Directory to the site
        /// </summary>
        /// <param name="input">The VirtualDirectoryDto object for Virtual Directory addition.</param>
        /// <returns></returns>
        [Audit("Websites", "AddVirtualDirectory", "", "input.VirtualDirectoryName")]
        [Route("{websiteId:int:min(1)}/virtual-directories")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddVirtualDirectory(int websiteId, VirtualDirectoryDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Adds the virtual directory by name to the site. Every non-Ok result gives the
            // generic error.
            var result = _websitesTransaction.AddVirtualDirectory(input.VirtualDirectoryName, website,
                ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Updates a Virtual Directory with specific settings
        /// </summary>
        /// <param name="input">The VirtualDirectoryDto object for updation</param>
        /// <returns>Status of updation</returns>
        [Audit("Websites", "UpdateVirtualDirectory", "", "input.VirtualDirectoryName")]
        [Route("{websiteId:int:min(1)}/virtual-directories")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateVirtualDirectory(int websiteId, VirtualDirectoryDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Only the directory name from the request is passed, along with the site and
            // organization.
            var result = _websitesTransaction.UpdateVirtualDirectory(input.VirtualDirectoryName, website,
                    ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }


        /// <summary>
        /// Gets a list of Virtual Directories
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns>Collection of Virtual Directories</returns>
        [Route("{websiteId:int:min(1)}/virtual-directories")]
        [HttpGet]
        public HttpResponseMessage GetAllVirtualDirectories(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            // A null list is not found. The first row is then used for the server, platform,
            // system user and DNS owner.
            if (websitesData?[0] != null)
            {
                // Lists virtual directories on the site's server, as the caller's user, owner and
                // organization, for that site's record.
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetVirtualDirectoryInfoByProvisioning(websitesData[0].ServerID,
                        websitesData[0].ProvisioningPlatformTypeId,
                        websitesData[0].sysUserName,
                        websitesData[0].DnsOwnerId,
                        ApiUserInfo.UserId,
                        ApiUserInfo.OwnerId,
                        ApiUserInfo.OrganizationId,
                        websitesData[0]));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Gets the details of a Virtual Directory
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <param name="virtualDirectoryName">A Virtual Directory name</param>
        /// <returns>Details of the Virtual Directory</returns>
        [Route("{websiteId:int:min(1)}/virtual-directories/vdName/{virtualDirectoryName}")]
        [HttpGet]
        public HttpResponseMessage GetVirtualDirectoryDetails(int websiteId, string virtualDirectoryName)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData?[0] != null)
            {
                // Details for one directory name, from the site's server and platform, as the
                // caller's owner and organization.
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetVirtualDirectoryDetails(websitesData[0].ServerID,
                        websitesData[0].ProvisioningPlatformTypeId,
                        virtualDirectoryName, websitesData[0].sysUserName,
                        websitesData[0].DnsOwnerId,
                        ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId, websiteId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Deletes a Virtual Directory from a specified website
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <param name="virtualDirectoryName">The name of Virtual Directory to be deleted</param>
        /// <returns></returns>
        [Audit("websites", "DeleteVirtualDirectory", "", "virtualDirectoryName")]
        [Route("{websiteId:int:min(1)}/virtual-directories/vdName/{virtualDirectoryName}")]
        [HttpDelete]
        public HttpResponseMessage DeleteVirtualDirectory(int websiteId, string virtualDirectoryName)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Removes the named directory from the site. Any non-Ok result gives the generic
            // error.
            var result =
                _websitesTransaction.DeleteVirtualDirectory(virtualDirectoryName, website,
                    ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Changes the password of a system user
        /// </summary>
        /// <param name="input"></param>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <returns></returns>
        [Audit("Websites", "ChangeSysUserPassword", "websiteId", "")]
        [Route("{websiteId:int:min(1)}/virtual-directories/change-password")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage ChangeSysUserPassword(int websiteId, SysUserChangePasswordDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup. Its server, site and web server ids go to the
            // password change.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Account type of the caller. It is used only to choose a server in the non-admin
            // branch.
            int dcAccountTypeId = (int)_userTransaction.GetUserAccountTypeInfo(
                ApiUserInfo.UserId,
                ApiUserInfo.OwnerId);

            int statusCode;
            // Organization resource settings for Websites decide whether the change runs against
            // the site's own server or a server chosen by method type.
            OrganizationResource org =
                _customerSettingTransaction.GetOrganizationResource(
                    Convert.ToInt16(Apis.Constants.DalConstants.PermissionResourceId.Websites));

            // The ServerManager is shared by both branches and disposed at the end of the block.
            // Only the non-admin branch sets a remote target on it.
            using (ServerManager hServer = new ServerManager())
            {
                //Used for admin/org user access to server                               
                if (org.ProvisionOnAdmin == true || org.DeleteOnAdmin == true || org.UpdateOnAdmin == true)
                {
                    ServerInfo serverInfo =
                        _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));

                    var result = _provisioningTransaction.ChangeSysUserPassword(input.UserName, input.NewPassword, website.WebsiteID,
                    website.ServerID, website.WebServerId, ApiUserInfo.UserId, serverInfo, hServer, out statusCode);


                }
                else
                {
                    // Server choice for the non-admin branch. Its server id is narrowed to short
                    // for the information lookup.
                    ServerResult server =
                        _providersTransaction.GetWebserverIpAddressByMethodTypeId(website.ServerRoleId,
                            (int)Apis.Constants.DalConstants.MethodType.ChangeSysUserPassword,
                            dcAccountTypeId, website.ProvisioningPlatformTypeId);

                    ServerInfo serverInfo =
                        _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(server.ServerId));

                    hServer.SetRemoteServer(serverInfo.IPAddress, serverInfo.ManagementPort);
                    hServer.SetUserNameCredentials(serverInfo.ManagementUserName, serverInfo.ManagementPassword,
                        serverInfo.ManagementPasswordHashTypeInfo);

                    var result = _provisioningTransaction.ChangeSysUserPassword(input.UserName, input.NewPassword, website.WebsiteID,
                        website.ServerID, website.WebServerId, ApiUserInfo.UserId,
                        serverInfo, hServer, out statusCode);            
                }

                // Only the out statusCode decides the answer. Ok gives a packet with status Ok,
                // and anything else gives the generic error.
                if (statusCode == (int)ServerStatus.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK,
                        new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok });
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
                }
            }

            return response;
        }
        /// <summary>
        /// Lists application pools for the site's server and platform. The route is the only input;
        /// the first row of the scoped lookup supplies every argument.
        /// </summary>
        [Route("{websiteId:int:min(1)}/app-pools")]
        [HttpGet]
        public HttpResponseMessage GetApplicationPool(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData?[0] != null)
            {
                // The leading true and trailing null are passed as given, along with the Web_Sites
                // resource id and the caller.
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetApplicationPool(true,
                        websitesData[0].ServerID,
                        websitesData[0].ProvisioningPlatformTypeId,
                        websitesData[0].WebsiteID,
                        websitesData[0],
                        (int)Apis.Constants.DalConstants.PermissionResourceId.Web_Sites,
                        ApiUserInfo,
                        null));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }
        /// <summary>
        /// Returns details of one application pool by name on the site's server. No check ties the
        /// pool to the site beyond using the site's server and system user.
        /// </summary>
        [Route("{websiteId:int:min(1)}/app-pools/{appPoolName}")]
        [HttpGet]
        public HttpResponseMessage GetApplicationPoolDetails(int websiteId, string appPoolName)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData?[0] != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetApplicationPoolDetails(websitesData[0].ServerID,
                        websitesData[0].ProvisioningPlatformTypeId,
                        appPoolName, websitesData[0].sysUserName,
                        websitesData[0].DnsOwnerId,
                        ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Creates or updates an application pool from the request for the site. Failures are split
        /// by CRUD result into connection, execution and other errors.
        /// </summary>
        [Audit("Websites", "UpdateApplicationPoolDetails", "", "input.ApplicationPoolName")]
        [Route("{websiteId:int:min(1)}/app-pools")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage UpdateApplicationPoolDetails(int websiteId, ApplicationPoolDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // The null-conditional index guards a null list only.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                var result = _websitesTransaction.UpdateApplicationPoolDetails(input, website, ApiUserInfo.OwnerId,
                    ApiUserInfo.OrganizationId);
                // UnableToConnect joins the creation failure text, SyncErrorString and the
                // connection text, with NoServerAvailable. ExecFailed returns an empty body. Other
                // failures use TransactionError.
                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ApplicationPoolCreationFailure + TextConstants.SyncErrorString +
                        Resources.Resources_V1.UnableToConnect);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.NoServerAvailable));
                }
                else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ExecFailed));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ApplicationPoolCreationFailure +
                        Resources.Resources_V1.ApplicationPool_Creation_Error);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.TransactionError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.ApplicationPoolCreationFailure + TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }
        /// <summary>
        /// Recycles the named application pool of the site. Result mapping follows
        /// UpdateApplicationPoolDetails, using the recycle texts.
        /// </summary>
        [Route("{websiteId:int:min(1)}/app-pools/{appPoolName}/recycle")]
        [Audit("websites", "RecycleApplicationPool", "websiteId", "appPoolName")]
        [HttpPut]
        public HttpResponseMessage RecycleApplicationPool(int websiteId, string appPoolName)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                // The pool name comes from the route, not from the site record.
                var result = _websitesTransaction.RecycleApplicationPool(appPoolName, website, ApiUserInfo.OwnerId,
                    ApiUserInfo.OrganizationId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ApplicationPoolRecycleFailure + TextConstants.SyncErrorString +
                        Resources.Resources_V1.UnableToConnect);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.NoServerAvailable));
                }
                else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ExecFailed));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ApplicationPoolRecycleFailure +
                        Resources.Resources_V1.ApplicationPoolError_Recycling_Error);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.TransactionError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.ApplicationPoolRecycleFailure + TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }
        /// <summary>
        /// Returns process information for the named pool on the site's server. A null list is not
        /// found, and an empty list is indexed at 0 directly.
        /// </summary>
        [Route("{websiteId:int:min(1)}/app-pools/{appPoolName}/process-info", Name = "GetApplicationPoolProcessInfo")]
        [HttpGet]
        public HttpResponseMessage GetApplicationPoolProcessInfo(int websiteId,
            string appPoolName)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetApplicationPoolProcessInfo(
                        websitesData[0].ServerID, appPoolName, websitesData[0].sysUserName, websitesData[0].DnsOwnerId,
                        ApiUserInfo.OrganizationId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Saves the Redirection setting of a particular Website
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/url-redirection")]
        [Audit("Websites", "SaveURLRedirectionSettings", "input.WebsiteId", "")]
        [ValidateModel]
        [HttpPost]
        public HttpResponseMessage SaveUrlRedirectionSettings(int websiteId, UrlRedirectionDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            if (input.Url.StartsWith("http://"))
                input.Url = input.Url.Remove(0, 7);
            if (input.Url.EndsWith("/"))
                input.Url = input.Url.Remove(input.Url.Length - 1);

            // Saves the cleaned URL and the redirect status code for the site id and organization.
            var result = _websitesTransaction.SaveUrlRedirectionSettings(input.Url, website.WebsiteID,
                input.StatusCode, ApiUserInfo.OrganizationId);

            // Result mapping: UnableToConnect joins the failure text with "|", ExecFailed returns
            // an empty body, and other failures use GenericError.
            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.RedirectionSettingSaveFailure + "|" + Resources.Resources_V1.UnableToConnect);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.NoServerAvailable));
            }
            else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ExecFailed));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.RedirectionSettingSaveFailure);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Gets the Redirection setting of a particular Website
        /// </summary>
        /// <param name="websiteId"></param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/url-redirection", Name = "GetURLRedirectionSettings)")]
        [HttpGet]
        public HttpResponseMessage GetUrlRedirectionSettings(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                // Reads redirection settings from the site's server for its system user and DNS
                // owner, as the caller's owner and organization.
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetUrlRedirectionSettings(websitesData[0].ServerID,
                        websitesData[0].sysUserName,
                        websitesData[0].DnsOwnerId,
                        ApiUserInfo.OwnerId,
                        ApiUserInfo.OrganizationId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Saves the access permission setting of a particular Website
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/access-permissions")]
        [Audit("Websites", "SaveAccessPermissionsSettings", "input.WebsiteId", "")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage SaveAccessPermissionsSettings(int websiteId, AccessPermissionDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Saves the IP list and its allow or deny status for the site id and organization.
            var result = _websitesTransaction.SaveAccessPermissionSettings(input.IpAddresses, website.WebsiteID, input.IpStatus,
                ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.AccessPermissionSettingSaveFailure + "|" + Resources.Resources_V1.UnableToConnect);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.NoServerAvailable));
            }
            else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ExecFailed));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.AccessPermissionSettingSaveFailure);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.TransactionError));
            }

            return response;
        }

        /// <summary>
        /// Gets the Access Permissions setting of a particular Website
        /// </summary>
        /// <param name="websiteId"></param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/access-permissions", Name = "GetAccessPermissionsSettings)")]
        [HttpGet]
        public HttpResponseMessage GetAccessPermissionsSettings(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            // A null list is not found. The first row is passed whole to the lookup.
            if (websitesData?[0] != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetAccessPermissionsSettings(websitesData[0]));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }
        /// <summary>
        /// Saves the site's custom error codes from the request. The result mapping follows the
        /// redirection action and reuses its failure texts.
        /// </summary>
        [HttpPost]
        [Route("{websiteId:int:min(1)}/custom-errors")]
        [Audit("Websites", "UpdateCustomErrors", "input.WebsiteId", "")]
        [ValidateModel]
        public HttpResponseMessage UpdateCustomErrors(int websiteId, CustomErrorDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            var result = _websitesTransaction.UpdateCustomErrors(input.CustomErrorCodes, website.WebsiteID,
                ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.RedirectionSettingSaveFailure + "|" + Resources.Resources_V1.UnableToConnect);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.NoServerAvailable));
            }
            else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ExecFailed));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.RedirectionSettingSaveFailure);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }
        /// <summary>
        /// Returns the custom error list from the site's server for its system user and DNS owner.
        /// A null list is not found.
        /// </summary>
        [Route("{websiteId:int:min(1)}/custom-errors", Name = "GetCustomErrorsList)")]
        [HttpGet]
        public HttpResponseMessage GetCustomErrorsList(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetCustomErrorsList(websitesData[0].ServerID,
                        websitesData[0].sysUserName,
                        websitesData[0].DnsOwnerId,
                        ApiUserInfo.OwnerId,
                        ApiUserInfo.OrganizationId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        #region FTP

        /// <summary>
        /// Adds a new FTP user to a site
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <param name="input">The FtpUserDto object that contains FTP user details</param>
        /// <returns></returns>
        [Audit("FtpUsers", "AddFtpUser", "", "input.FtpUserName")]
        [Route("{websiteId:int:min(1)}/ftp-users")]
        [HttpPost]
        [ValidateModel]
        public HttpResponseMessage AddFtpUser(int websiteId, FtpUserDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Creates the FTP user with root directory, name, password, active flag and five
            // permission flags, under the Add permission on the Ftp_Users resource, for the
            // caller's owner and organization. The final argument is null.
            var result = _websitesTransaction.AddFtpUser(input.RootDirectory, input.FtpUserName,
                input.Password,
                (int)Apis.Constants.DalConstants.PermissionSettingId.Add,
                (int)Apis.Constants.DalConstants.PermissionResourceId.Ftp_Users,
                input.IsFtpUserActive, input.CanAdd, input.CanDelete, input.CanWrite,
                input.CanRead, input.CanList, ApiUserInfo.OwnerId, website, ApiUserInfo.OrganizationId, null);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Gets the list of FTP users available for a specific website
        /// </summary>
        /// <param name="websiteId">The Id of website</param>
        /// <returns>Collection of FTP users</returns>
        [Route("{websiteId:int:min(1)}/ftp-users")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage ListAllFtpUsers(int websiteId, [FromUri] FtpUserSearchDto searchDto)
        {
            HttpResponseMessage response;
            string filterValue;
            // The literal string "null" from the query is treated as no filter. Any other value,
            // including an empty string, is passed through.
            if (searchDto.FilterValue == "null")
            {
                filterValue = null;
            }
            else
            {
                filterValue = searchDto.FilterValue;
            }

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                int permSettingId = 0;
                // The permission type is matched case-insensitively against each enum name. The
                // last match wins, and no match leaves 0. For example "add" matches an Add member
                // and sends its value.
                foreach (var itr in (Apis.Constants.DalConstants.PermissionSettingId[]) Enum.GetValues(typeof (Apis.Constants.DalConstants.PermissionSettingId)))
                {
                    if (itr.ToString().ToLower().Equals(searchDto.PermissionType.ToLower()))
                        permSettingId = (int)itr;
                }

                // Lists FTP users on the site's server with the filter, permission, paging,
                // ordering and filter-source options from the query. The site's own id is passed
                // twice, once from the record and once from the route.
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.ListAllFtpUsers(websitesData[0].ServerID, filterValue, permSettingId,
                            (int)Apis.Constants.DalConstants.PermissionResourceId.Ftp_Users,
                        websitesData[0].sysUserName, websitesData[0].DnsOwnerId, ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId,
                        websitesData[0].WebsiteID, websiteId, searchDto.GetAll,
                        websitesData[0].ProvisioningPlatformTypeId,
                        websitesData[0], ApiUserInfo.UserId,
                        searchDto.PageNumber,
                    searchDto.PageSize,
                        searchDto.OrderBy,
                    searchDto.Descending,
                    searchDto.filtersource,
                    searchDto.filteroperator));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Gets the details of a specific FTP user
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <param name="ftpUserId" from_uri="true">The Id of FTP user</param>
        /// <returns></returns>
        [Route("{websiteId:int:min(1)}/ftp-users/{ftpUserId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetFtpUserDetail(int websiteId, int ftpUserId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                // Details of one FTP user on the site's server. The fourth argument is null, and
                // both the site owner and the caller's owner are passed.
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetFtpUserInfo(websitesData[0].ServerID, ftpUserId, websitesData[0].sysUserName,
                        null, ApiUserInfo.OrganizationId, websitesData[0].OwnerId, ApiUserInfo.OwnerId,
                        websitesData[0].ProvisioningPlatformTypeId, websitesData[0], websiteId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Updates an FTP user status
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <param name="ftpUserId" from_uri="true">The Id of FTP user</param>
        /// <param name="input">The UpdateFtpUserStatusDto object containing update details</param>
        /// <returns></returns>
        [Audit("FtpUser", "UpdateFtpUserStatus", "", "")]
        [Route("{websiteId:int:min(1)}/ftp-users/{ftpUserId:int:min(1)}/status")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateFtpUserStatus(int websiteId, int ftpUserId, UpdateFtpUserStatusDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                // Changes only the active flag, under the Update permission on Ftp_Users. The true
                // argument is passed as given. No message-code header is set for any outcome.
                var result = _websitesTransaction.UpdateFtpUserStatus(websitesData[0].ServerID, ftpUserId, (int)Apis.Constants.DalConstants.PermissionSettingId.Update,
                  (int)Apis.Constants.DalConstants.PermissionResourceId.Ftp_Users, input.IsFtpUserActive, websitesData[0].sysUserName,
                    websitesData[0].DnsOwnerId, ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId, websitesData[0].WebsiteID, true,
                    websitesData[0].ProvisioningPlatformTypeId, websitesData[0], websiteId);

                // Exists and every other failure return the same status error text.
                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                }
                else if (result.CRUDResult == ServerCRUDResult.Exists)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        Resources.Resources_V1.FtpUser_Status_Error +"||" + TextConstants.GenericErrorMessage);
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        Resources.Resources_V1.FtpUser_Status_Error + "||" + TextConstants.GenericErrorMessage);
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Updates the password for an already existing FTP user
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <param name="ftpUserId" from_uri="true">The Id of FTP user</param>
        /// <param name="input">The UpdateFtpUserPasswordDto object containing the details for updating password</param>
        /// <returns></returns>
        [Audit("FtpUser", "UpdateFtpUserPassword", "", "")]
        [Route("{websiteId:int:min(1)}/ftp-users/{ftpUserId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateFtpUserPassword(int websiteId, int ftpUserId, UpdateFtpUserPasswordDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                // Sets the new password under the Update permission on Ftp_Users. As with the
                // status update, failures share one text and no headers are added.
                var result = _websitesTransaction.UpdateFtpUserPassword(websitesData[0].ServerID, ftpUserId, (int)Apis.Constants.DalConstants.PermissionSettingId.Update,
             (int)Apis.Constants.DalConstants.PermissionResourceId.Ftp_Users, input.Password, websitesData[0].sysUserName,
             websitesData[0].DnsOwnerId, ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId, websitesData[0].WebsiteID,
             websitesData[0].ProvisioningPlatformTypeId, websitesData[0], websiteId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                }
                else if (result.CRUDResult == ServerCRUDResult.Exists)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        Resources.Resources_V1.FtpUser_Password_Updation_Error + "||" + TextConstants.GenericErrorMessage);
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        Resources.Resources_V1.FtpUser_Password_Updation_Error + "||" + TextConstants.GenericErrorMessage);
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Updates the permissions of an already existing FTP user
        /// </summary>
        /// <param name="websiteId" from_uri="true">The Id of website</param>
        /// <param name="ftpUserId" from_uri="true">The Id of FTP user</param>
        /// <param name="input">The UpdateFtpUserPermissionDto object for storing updated permissions</param>
        /// <returns></returns>

        [Audit("FtpUser", "UpdateFtpUserPermission", "", "")]
        [Route("{websiteId:int:min(1)}/ftp-users/{ftpUserId:int:min(1)}/permissions")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage UpdateFtpUserPermission(int websiteId, int ftpUserId,
            UpdateFtpUserPermissionDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                // Replaces the five permission flags for the FTP user under the Update permission
                // on Ftp_Users.
                var result = _websitesTransaction.UpdateFtpUserPermissions(websitesData[0].ServerID, ftpUserId, (int)Apis.Constants.DalConstants.PermissionSettingId.Update,
               (int)Apis.Constants.DalConstants.PermissionResourceId.Ftp_Users, input.CanAdd, input.CanDelete, input.CanWrite,
               input.CanRead, input.CanList, websitesData[0].sysUserName, websitesData[0].DnsOwnerId, ApiUserInfo.OwnerId,
               ApiUserInfo.OrganizationId, websitesData[0].WebsiteID, websitesData[0].ProvisioningPlatformTypeId,
               websitesData[0], websiteId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                }
                else if (result.CRUDResult == ServerCRUDResult.Exists)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        Resources.Resources_V1.FtpUser_Permissions_Update_Error + "||" + TextConstants.GenericErrorMessage);
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        Resources.Resources_V1.FtpUser_Permissions_Update_Error + "||" + TextConstants.GenericErrorMessage);
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Deletes an existing FTP user
        /// </summary>
        /// <param name="ftpUserId" from_uri="true">The Id of FTP user</param>
        /// <returns></returns>
        [Audit("FtpUser", "DeleteFtpUser", "ftpUserId", "")]
        [Route("{websiteId:int:min(1)}/ftp-users/{ftpUserId:int:min(1)}")]
        [HttpDelete]
        public HttpResponseMessage DeleteFtpUser(int websiteId, int ftpUserId)
        {
            HttpResponseMessage response;

            {
                // No site lookup is done here. The route's website id, the FTP user id and the
                // organization go straight to the deletion, so scoping is left to that call.
                var result = _websitesTransaction.DeleteFtpUser(websiteId, ftpUserId, ApiUserInfo.OrganizationId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.GenericErrorMessage + "|" + Resources.Resources_V1.FtpUser_Error_Deleting);
                }
            }


            return response;
        }

        #endregion

        /// <summary>
        /// Runs one direct server script on the site, chosen by the exact, case-sensitive
        /// scriptingType route value. Each branch creates its own ServersTransaction instead of
        /// using the injected services, and turns any exception into BadRequest with
        /// UnableToConnect.
        /// </summary>
        [ValidateModel]
        [Audit("websites", "Scripting", "websiteId", "")]
        [Route("{websiteId:int:min(1)}/scripting/{scriptingType}")]
        [HttpPut]
        public HttpResponseMessage Scripting(int websiteId, ScriptingInputModel input, string scriptingType)
        {
            HttpResponseMessage response = null;
            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // The null-conditional index guards a null list only.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];
            if (website != null)
            {
                // Sent as the ResponseMessage on both success and failure. Catch blocks replace it
                // with the exception text where they assign it.
                string failureMessage = "Unable to make site live";

                if (scriptingType == "recycleappplicationpool")
                {
                    try
                    {
                        Transactions.Interfaces.IServersTransaction serverT = new Transactions.ServersTransaction();
                        string errReason = "";
                       
                        // The error reason is passed by ref but not read after the call. Only an
                        // exception counts as failure.
                        serverT.PushRecycleAppPool(website.WebsiteID, website.WebsiteName, website.OwnerRecordId, website.ServerType, website.VDir, ref errReason);

                        response = Request.CreateResponse(HttpStatusCode.OK,
                           new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok, ResponseMessage = failureMessage });

                    }
                    catch (Exception ex)
                    {
                        // This branch reports the outer exception's message. The other branches
                        // prefer the inner exception's message when there is one.
                        failureMessage = ex.Message;
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.UnableToConnect, ResponseMessage = failureMessage });
                    }

                    return response;
                }

                // This check is a separate if rather than part of the else-if chain below, and it
                // has no return of its own. Its response reaches the final return.
                if (scriptingType == "blockid1forwardscripting")
                {
                    Transactions.Interfaces.IServersTransaction serverT = new Transactions.ServersTransaction();
                    try
                    {
                        // Turns request blocking on or off from the request flag, for the site id
                        // and owner record.
                        serverT.PushBlockAllRequestToWebsite(website.WebsiteID, input.enableBlockForward, website.OwnerRecordId);

                        response = Request.CreateResponse(HttpStatusCode.OK,
                           new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok, ResponseMessage = failureMessage });
                    }
                    catch (Exception ex)
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                              new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.UnableToConnect, ResponseMessage = (ex.InnerException ?? ex).Message });
                    }
                }
                else if (scriptingType == "startwebsite")
                {
                    try
                    {
                        Transactions.Interfaces.IServersTransaction serverT = new Transactions.ServersTransaction();
                        string errReason = "";
                        // Starts the site on its server for its platform. As in the other
                        // branches, only an exception marks failure.
                        serverT.PushStartWebisite(website.WebsiteID, website.WebsiteName, website.OwnerRecordId, website.ServerID, website.ProvisioningPlatformTypeId, ref errReason);

                        response = Request.CreateResponse(HttpStatusCode.OK,
                           new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok, ResponseMessage = failureMessage });
                    }
                    catch (Exception ex)
                    {
                        failureMessage = ex.Message;
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                              new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.UnableToConnect, ResponseMessage = (ex.InnerException ?? ex).Message });
                    }

                    return response;
                }
                else if (scriptingType == "stopwebsite")
                {
                    try
                    {
                        Transactions.Interfaces.IServersTransaction serverT = new Transactions.ServersTransaction();
                        string errReason = "";
                        // Stops the site on its server for its platform.
                        serverT.PushStopWebisite(website.WebsiteID, website.WebsiteName, website.OwnerRecordId, website.ServerID, website.ProvisioningPlatformTypeId, ref errReason);

                        response = Request.CreateResponse(HttpStatusCode.OK,
                           new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok, ResponseMessage = failureMessage });
                    }
                    catch (Exception ex)
                    {
                        failureMessage = ex.Message;
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                              new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.UnableToConnect, ResponseMessage = (ex.InnerException ?? ex).Message });
                    }

                    return response;
                }
                else if (scriptingType == "startapplicationpool")
                {
                    try
                    {
                        Transactions.Interfaces.IServersTransaction serverT = new Transactions.ServersTransaction();
                        string errReason = "";
                        // State value 1 is passed for starting the pool. The stop branch passes 0
                        // to the same method.
                        serverT.PushAppPoolStateChange(website.OwnerId,1, website.WebsiteID, website.WebsiteName,website.ServerID,website.ProvisioningPlatformTypeId, ref errReason);

                        response = Request.CreateResponse(HttpStatusCode.OK,
                           new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok, ResponseMessage = failureMessage });
                    }
                    catch (Exception ex)
                    {
                        failureMessage = ex.Message;
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                              new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.UnableToConnect, ResponseMessage = (ex.InnerException ?? ex).Message });
                    }

                    return response;
                }
                else if (scriptingType == "stopapplicationpool")
                {
                    try
                    {
                        Transactions.Interfaces.IServersTransaction serverT = new Transactions.ServersTransaction();
                        string errReason = "";
                        // State value 0 is passed for stopping the pool.
                        serverT.PushAppPoolStateChange(website.OwnerId,0, website.WebsiteID, website.WebsiteName,website.ServerID,website.ProvisioningPlatformTypeId, ref errReason);

                        response = Request.CreateResponse(HttpStatusCode.OK,
                           new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.Ok, ResponseMessage = failureMessage });
                    }
                    catch (Exception ex)
                    {
                        failureMessage = ex.Message;
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                              new ResponsePacket<string> { Result = null, Status = ServerCRUDResult.UnableToConnect, ResponseMessage = (ex.InnerException ?? ex).Message });
                    }

                    return response;
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }


        /// <summary>
        /// Recycles the pool named after the site itself. This differs from RecycleApplicationPool,
        /// which takes the pool name from the route.
        /// </summary>
        [Route("{websiteId:int:min(1)}/app-pools-recycle")]
        [Audit("websites", "RecycleApplicationPool", "websiteId", "")]
        [HttpPut]
        public HttpResponseMessage RecycleWebsiteApplicationPool(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                // The site's Name is used as the application pool name.
                var result = _websitesTransaction.RecycleApplicationPool(website.Name, website, ApiUserInfo.OwnerId,
                    ApiUserInfo.OrganizationId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else if (result.CRUDResult == ServerCRUDResult.UnableToConnect)
                {
                    // UnableToConnect is answered with the recycle failure and website-not-found
                    // texts, together with the NoServerAvailable code.
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ApplicationPoolRecycleFailure + TextConstants.WebsiteNotFoundMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.NoServerAvailable));
                }
                else if (result.CRUDResult == ServerCRUDResult.ExecFailed)
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest, "");
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.ExecFailed));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.ApplicationPoolRecycleFailure +
                        Resources.Resources_V1.ApplicationPoolError_Recycling_Error);
                    response.Headers.Add(HttpHeaderConstants.MessageCode,
                        Convert.ToString(HttpErrorCode.TransactionError));
                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.ApplicationPoolRecycleFailure + TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }
		/// <summary>
		/// Restores the site to its defaults. When the caller's MediaInGroup is zero or null this
		/// runs on the server; otherwise only a finished status is recorded.
		/// </summary>
		[Audit("websites", "RestoreDefault", "websiteId", "")]
        [Route("{websiteId:int:min(1)}/restore-default")]
        [HttpPut]
        public HttpResponseMessage RestoreDefault(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];
            // A null MediaInGroup counts as 0 and leads to the server restore.
            int mediaingroup = Convert.ToInt32(ApiUserInfo.MediaInGroup ?? 0);
            if (website != null)
            {
               
                if (mediaingroup==0)
                {
                    var result = _websitesTransaction.RestoreDefault(website, ApiUserInfo.OwnerId,
                        ApiUserInfo.OrganizationId);
                    // Several failure codes (role not found, ExecFailed, NoServerAvailable,
                    // UnableToConnect) are still answered with 200 and the Success code. The real
                    // code is returned in the body's Status, so clients must check it.
                    if (result.CRUDResult == ServerCRUDResult.Ok ||
                        result.CRUDResult == ServerCRUDResult.AllocationServerRoleNotFound ||
                        result.CRUDResult == ServerCRUDResult.ExecFailed ||
                        result.CRUDResult == ServerCRUDResult.NoServerAvailable ||
                        result.CRUDResult == ServerCRUDResult.UnableToConnect)
                    {
                        response = Request.CreateResponse(HttpStatusCode.OK, new
                        {
                            Status = result.CRUDResult,
                        });
                        response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    }
                    else if ((result.CRUDResult == ServerCRUDResult.InsufficientQuota))
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest,
                            Resources.Resources_V1.Restore_Default_InsufficentQuota_Error);

                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.InsufficientQuotaError));
                    }
                    else
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.GenericError));
                    }
                }
                else
                {
                     // No server call is made. A fixed result with status id 9 and an empty
                     // transaction id is built and then recorded as done.
                     var result = new ResponsePacket<WebsiteRestoreDefaultResult>()
                     {
                         Result = new WebsiteRestoreDefaultResult
                         {
                             StatusId = 9,
                             TxnId = ""
                         },
                         Status = ServerCRUDResult.Ok,
                         ResponseMessage = ""
                     };

                    // Writes the status row for the RestoreDefault process type with status code
                    // "s", the 9.gif image and a success summary. CmdOwnerId is the caller's
                    // ultimate parent at provider account type.
                    var sResult =_websitesTransaction.WebsiteStatusUpdate(new WebsiteStatusUpdateParam
                     {
                         WebsiteId = website.WebsiteID,
                         TxnProcessType = (int)Apis.Constants.DalConstants.TxnProcessType.RestoreDefault,
                         TransactionCode = result.Result.TxnId,
                         Comment = "",
                         IsDone = true,
                         Summary = "Restore default success",
                         StatusId = result.Result.StatusId,
                         TransactionStatusCode = "s",
                         CmdOwnerId = _userTransaction.GetCListUltimateParent(ApiUserInfo.UserId, ApiUserInfo.OwnerId,
                             Convert.ToInt16(Apis.Constants.DalConstants.AccountType.Provider)),
                         ByUserId = ApiUserInfo.UserId,
                         ImagePath = @"Deployment/images/Buttons/webinfostatus/9.gif"
                     });

                    // Only a saved status row returns the fixed result. Otherwise the answer is
                    // the generic error.
                    if (sResult.CRUDResult == ServerCRUDResult.Ok)
                    {
                        response = Request.CreateResponse(HttpStatusCode.OK,
                            new ResponsePacket<WebsiteRestoreDefaultResult>
                            {
                                Result = new WebsiteRestoreDefaultResult
                                {
                                    StatusId = result.Result.StatusId,
                                    TxnId = result.Result.TxnId
                                }
                                , Status = result.Status, ResponseMessage = result.ResponseMessage
                            });
                        response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    }
                    else
                    {
                        response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                        response.Headers.Add(HttpHeaderConstants.MessageCode,
                            Convert.ToString(HttpErrorCode.GenericError));
                    }


                }
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        /// <summary>
        /// Lists system users of the site's server for its platform. The site is found first so the
        /// server comes from a record in the caller's organization.
        /// </summary>
        [Route("{websiteId:int:min(1)}/system-users")]
        [ValidateModel]

        [HttpGet]
        public HttpResponseMessage GetSystemUsers(int websiteId)
        {
            HttpResponseMessage response;
            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)?[0];

            if (website != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetSystemUsers(website.ServerID, website.ProvisioningPlatformTypeId));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        #region CRON_JOB

        /// <summary>
        /// Creates a cron job on the site. PermissionId and Timeout get minimum values before the
        /// call; any other failure gives the generic error.
        /// </summary>
        [ValidateModel]

        [Route("{websiteId:int:min(1)}/cronjob")]
        [Audit("Websites", "AddCronJob", "websiteId", "")]
        [HttpPost]
        public HttpResponseMessage AddCronJob(int websiteId, CronJobDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // A missing or non-positive permission id falls back to the User permission level. For
            // example 0 or -1 both become User.
            if (input.PermissionId <= 0)
                input.PermissionId = (int)Apis.Constants.DalConstants.PermissionLevels.User;

            // Timeout is raised to at least 1. For example -5 becomes 1 and 0 becomes 1, while 30
            // stays 30.
            if (input.Timeout <= 0)
                input.Timeout = 1;

            // The argument order differs from UpdateCronJob. Here the organization is followed by
            // false and then the owner; there the organization is followed by the owner and then
            // true.
            var result = _websitesTransaction.AddCronJob(input.Name, input.Command, input.Schedule, input.Timeout,
                input.PermissionId, input.Restart, input.TimeUnit, input.CronSource, input.MachineName, input.IntervalScheduleType, 
                website, ApiUserInfo.OrganizationId, false, ApiUserInfo.OwnerId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Lists cron jobs from the site's server for its system user and owners. A null list is
        /// not found. The platform type is passed twice, in two argument positions.
        /// </summary>
        [Route("{websiteId:int:min(1)}/cronjob")]
        [HttpGet]
        public HttpResponseMessage GetAllCronJobs(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                response = Request.CreateResponse(HttpStatusCode.OK,
                    _websitesTransaction.GetCronJobsListByProvisioning(websitesData[0].ServerID,
                        websitesData[0].ProvisioningPlatformTypeId,
                        websitesData[0].sysUserName,
                        websitesData[0].DnsOwnerId,
                        websitesData[0].OwnerId,
                        websitesData[0].ProvisioningPlatformTypeId,
                        websitesData[0], ApiUserInfo.UserId,
                        ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId));

                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }

        [Route("{websiteId:int:min(1)}/cronjob/{cronJobId:int:min(1)}")]
        [Audit("websites", "DeleteCronJob", "cronJobId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteCronJob(int websiteId, int cronJobId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Removes the cron job by id from the site, as the caller's owner and organization.
            var result =
                _websitesTransaction.DeleteCronJob(cronJobId, website, ApiUserInfo.OwnerId,
                    ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Updates an existing cron job by id. PermissionId and Timeout get the same minimum values
        /// as on creation.
        /// </summary>
        [ValidateModel]

        [Route("{websiteId:int:min(1)}/cronjob/{cronJobId:int:min(1)}")]
        [Audit("websites", "UpdateCronJob", "cronJobId", "")]
        [HttpPut]
        public HttpResponseMessage UpdateCronJob(int websiteId, int cronJobId, CronJobDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // Same defaults as AddCronJob: a non-positive permission id becomes User and a
            // non-positive timeout becomes 1.
            if (input.PermissionId <= 0)
                input.PermissionId = (int)Apis.Constants.DalConstants.PermissionLevels.User;

            if (input.Timeout <= 0)
                input.Timeout = 1;

            var result = _websitesTransaction.UpdateCronJob(cronJobId, input.Name, input.Command, input.Schedule,
                input.Timeout, input.PermissionId, input.Restart, input.TimeUnit, input.CronSource, input.MachineName, 
                input.IntervalScheduleType, website, ApiUserInfo.OrganizationId, ApiUserInfo.OwnerId, true);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest, TextConstants.GenericErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.GenericError));
            }

            return response;
        }

        /// <summary>
        /// Returns one cron job wrapped with status Ok. The first element of the list returned for
        /// the job id is taken directly.
        /// </summary>
        [Route("{websiteId:int:min(1)}/cronjob/{cronJobId:int:min(1)}", Name = "GetCronJobDetails)")]
        [HttpGet]
        public HttpResponseMessage GetCronJobDetails(int websiteId, int cronJobId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            var websitesData = _websitesTransaction.GetSpecificWebsiteList(websitesSearch);

            if (websitesData != null)
            {
                // The lookup returns a list, and only its first entry is sent, so an empty list
                // throws instead of giving not found.
                var cResult =
                    _websitesTransaction.GetCronJob(websitesData[0].ServerID, websitesData[0].ProvisioningPlatformTypeId,
                        cronJobId, websitesData[0].sysUserName, websitesData[0].DnsOwnerId, websitesData[0].OwnerId, websitesData[0],
                        ApiUserInfo.OwnerId, ApiUserInfo.OrganizationId)[0];

                response = Request.CreateResponse(HttpStatusCode.OK,
                    new { Result = cResult, Status = ServerCRUDResult.Ok });
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.WebsiteNotFoundMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode,
                    Convert.ToString(HttpErrorCode.ResourceNotFoundError));
            }

            return response;
        }
        #endregion
        /// <summary>
        /// Installs an automated SSL certificate for the site. A non-Ok result gives the add-SSL
        /// failure text with the SSLFailure code.
        /// </summary>
        [ValidateModel]
        [Route("{websiteId:int:min(1)}/automated-ssl")]
        [Audit("websites", "InstallAutomatedSsl", "websiteId", "")]
        [HttpPost]
        public HttpResponseMessage InstallAutomatedSsl(int websiteId, AutomatedSslDto input)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            int conditionalApiUserId =
                _userPermTransaction.GetConditionalApiUserId(
                    (int)Apis.Constants.DalConstants.PermissionLevels.ServerManager,
                    (int)Apis.Constants.DalConstants.Resources.Websites, (int)PermissionSettingId.View, ApiUserInfo);
            
            // Only the site record and the organization are passed. The request body is not read.
            var result = _websitesTransaction.InstallAutomatedSSL(website, ApiUserInfo.OrganizationId);

            if (result.CRUDResult == ServerCRUDResult.Ok)
            {
                response = Request.CreateResponse(HttpStatusCode.OK);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
            }
            else
            {
                response = Request.CreateResponse(HttpStatusCode.BadRequest,
                    TextConstants.AddSslFailedErrorMessage);
                response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
            }
            return response;
        }


        /// <summary>
        /// Removes the automated SSL certificate. Sites without a virtual directory use the same
        /// server-level domain removal as the dedicated certificate. Sites with one use
        /// DeleteAutomatedSsl and then notify the provider.
        /// </summary>
        [Route("{websiteId:int:min(1)}/automated-ssl")]
        [Audit("websites", "UninstallAutomatedSsl", "websiteId", "")]
        [HttpDelete]
        public HttpResponseMessage UninstallAutomatedSsl(int websiteId)
        {
            HttpResponseMessage response;

            WebsitesSearch websitesSearch = new WebsitesSearch();
            websitesSearch.OrganizationId = ApiUserInfo.OrganizationId;
            websitesSearch.WebsiteId = websiteId;
            websitesSearch.DeploymentAccountId = Convert.ToInt16(BRARENEX.Deployment.Core.Constants.PriceTypes.Prices.All);

            // First row of the scoped lookup.
            var website = _websitesTransaction.GetSpecificWebsiteList(websitesSearch)[0];

            // A null or empty virtual directory means server-level removal by domain name, with
            // the owner's application login converted to int.
            if (website.VDir == null || website.VDir == "")
            {
                ServerInfo serverInfo =
                    _serversTransaction.GetServerInformationByServerId(Convert.ToInt16(website.ServerID));
                string customerLogin =
                    _customerSettingTransaction.GetApplicationUserSettings(ApiUserInfo.OwnerId, null).Login;

                Provisioning.Endpoints.Website.SecurityRequestResult result =
                    _websitesTransaction.DeleteWebServerDedicatedSSL(website.Domain.DomainName, serverInfo,
                        Convert.ToInt32(customerLogin), ApiUserInfo.OrganizationId);

                if (result != null)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.DeleteSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }
            else
            {
                // Site-level removal by website id and organization. Only an Ok result leads to
                // the provider notification.
                var result = _websitesTransaction.DeleteAutomatedSsl(website.WebsiteID, ApiUserInfo.OrganizationId);

                if (result.CRUDResult == ServerCRUDResult.Ok)
                {
                    response = Request.CreateResponse(HttpStatusCode.OK);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.Success));
                    #region Provider Email Notifications
                    int? ProviderId = null;

                    var _CResourceInfo = _cresTransaction.GetCResourceInfo((int)BRARENEX.Workflow.Apis.Constants.DalConstants.Resources.Offerings_Plans);
                    // Here the conditional id comes from the permission service at server-manager
                    // level, while the SSL actions above use UserPermissionHelper. It then feeds
                    // the same provider id rules as the other SSL actions.
                    int conditionalApiUserId =
                                _userPermTransaction.GetConditionalApiUserId(
                                (int)Apis.Constants.DalConstants.PermissionLevels.ServerManager,
                                (int)Apis.Constants.DalConstants.Resources.Websites, (int)PermissionSettingId.View, ApiUserInfo);
                    
                    DcAccount user = _customerSettingTransaction.GetCustomerDCAccountInfo(Convert.ToInt32(conditionalApiUserId));
                    if (varGeneral.IsProviderRoot(conditionalApiUserId))
                    {
                        ProviderId = Convert.ToInt32(conditionalApiUserId);
                    }
                    else if (user.AccountTypeId == (byte)BRARENEX.Workflow.Apis.Constants.DalConstants.AccountType.Provider)
                    {
                        ProviderId = Convert.ToInt32(conditionalApiUserId);
                    }
                    else if (user.AccountTypeId == (int)BRARENEX.Workflow.Apis.Constants.DalConstants.AccountType.User)
                    {
                        ProviderId = Convert.ToInt32(user.OwnerId);
                    }
                    // Same notification arguments as the other SSL actions, with the site's server
                    // id.
                    _commonTransaction.SendEmailOnControllerTransactions((int)Apis.Constants.DalConstants.AccountType.Provider, _apiUserInfo, "", ProviderId, Apis.Constants.DalConstants.BalanceIDs.Websites, _CResourceInfo.Id, Apis.Constants.DalConstants.ReportResourceType.Web_Sites, false, Apis.Constants.DalConstants.ModuleReferenceType.Websites, website.ServerID);
                    #endregion
                }
                else
                {
                    response = Request.CreateResponse(HttpStatusCode.BadRequest,
                        TextConstants.DeleteSslFailedErrorMessage);
                    response.Headers.Add(HttpHeaderConstants.MessageCode, Convert.ToString(HttpErrorCode.SSLFailure));
                }
            }

            return response;
        }
    }
}
