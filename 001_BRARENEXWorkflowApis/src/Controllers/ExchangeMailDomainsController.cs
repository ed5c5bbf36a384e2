/*
 * Serves the HTTP endpoints that list, add, read, edit, delete and enable or disable Exchange mail
 * domains. Each action follows one pattern: it runs its checks through the injected transaction
 * services, hands the work to IExchangeMailDomainTransaction, and passes an anonymous object with
 * Message, Success and StatusCode to GetResponse. Any exception is logged and answered with an
 * internal-server-error payload. The list, add and detail actions choose between
 * ConditionalApiUserId and OriginalApiUserId from the base controller, partly through the
 * CanViewAllDomains customer setting. The detail action does the most work: it joins the domain
 * with its Exchange application record, decrypts the provisioning password, and prunes the
 * organization's server-role rows to one site and one entry per virtual machine before attaching
 * them.
 */
using BRARENEX.Common.Logging;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Helpers;
using BRARENEX.Workflow.Apis.Models.ResourcesReport;
using BRARENEX.Workflow.Apis.Models.Exchange;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Common.Constants;
using System.Collections.Generic;
using BRARENEX.Workflow.Apis.Models.ApplicationProvisioning;
using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Every action here combines its route with the exchange prefix, so the endpoints are
    /// exchange/mail-domains and exchange/mail-domains/{id} with their suffixes. ValidateRights
    /// sits on the class and therefore applies to every action below.
    /// </summary>
    [RoutePrefix("exchange")]
    [ValidateRights]
    public class ExchangeMailDomainsController : BaseController
    {

        #region Private Variables

        /// <summary>
        /// The controller keeps no per-request state of its own. Each action works only through
        /// these services and the two user ids inherited from the base controller.
        /// </summary>
        private readonly IExchangeMailDomainTransaction _mailDomainTransaction;
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IApplicationsTransaction _applicationsTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly ICustomerSettingTransaction _customerSettingTransaction;
        private readonly IServerResourcesReportTransaction _serverResourceTransaction;
        #endregion

        #region Constructor

        /// <summary>
        /// Parameterised ctor
        /// </summary>
        /// <param name="mailDomainTransaction"></param>
        /// <param name="userPermTransaction"></param>
        /// <param name="applicationsTransaction"></param>
        /// <param name="organizationTransaction"></param>
        /// <param name="userTransaction"></param>
        /// <param name="serversTransaction"></param>
        /// <param name="customerSettingTransaction"></param>
        public ExchangeMailDomainsController(IExchangeMailDomainTransaction mailDomainTransaction,
                                             IApplicationsTransaction applicationsTransaction,
                                             IOrganizationTransaction organizationTransaction,
                                             IUserPermissionsTransaction userPermTransaction,
                                             IUserTransaction userTransaction, IServersTransaction serversTransaction,
                                             ICustomerSettingTransaction customerSettingTransaction, IServerResourcesReportTransaction serverResourceTransaction)
        {
            // Only assignments happen here. Every lookup is left to the actions, so constructing
            // the controller reads no data.
            this._mailDomainTransaction = mailDomainTransaction;
            this._userPermTransaction = userPermTransaction;
            this._organizationTransaction = organizationTransaction;
            this._applicationsTransaction = applicationsTransaction;
            this._serversTransaction = serversTransaction;
            this._customerSettingTransaction = customerSettingTransaction;
            this._serverResourceTransaction = serverResourceTransaction;
        }

        #endregion

        #region Public Methods

        #region Api To Get Exchange Mail Domains

        /// <summary>
        /// Api To Get Exchange Mail Domains
        /// </summary>
        /// <param name="exgMdSearch">model ExchangeMailDomainSearchDto</param>
        /// <returns>
        /// 1.Exchange Mail Domains List
        /// 2.Success Flag
        /// 3.Status Code
        /// </returns>
        [HttpGet]
        [Route("mail-domains")]
        [ValidateModel]
        public HttpResponseMessage GetAllExchangeMailDomains([FromUri]ExchangeMailDomainSearchDto exgMdSearch)
        {
            // Every path below returns from inside this try. Any exception from the transactions,
            // the id cast or the setting conversion therefore ends in the catch block's
            // internal-server-error payload.
            try
            {
                // The organization filter is optional. When OrganizationId has a value, the
                // organization must exist and be owned by the caller, or the listing stops with
                // NotFound or Forbidden before any domains are read. Without it, the flow goes
                // straight to the setting check.
                if (exgMdSearch.OrganizationId != null)
                {
                    // The (int) cast unwraps the nullable id; the null check above ensures it has
                    // a value at this point.
                    if (this._organizationTransaction.GetOrganizationByOrganizationId((int)exgMdSearch.OrganizationId) == null)
                    {
                        // The NotFound reply carries no Data property, unlike the Forbidden reply
                        // below, and it formats the requested id into the OrganizationNotExist
                        // text.
                        return GetResponse(new
                        {

                            Message = string.Format(Messages.OrganizationNotExist, (int)exgMdSearch.OrganizationId),
                            Success = false,
                            StatusCode = HttpStatusCode.NotFound
                        }
                            );
                    }
                    else
                    {
                        var user = this._organizationTransaction.GetUserByOrganizationId((int)exgMdSearch.OrganizationId);

                        // Ownership is compared against ConditionalApiUserId, not
                        // OriginalApiUserId. The organization filter is therefore accepted only
                        // when that organization's OwnerId equals ConditionalApiUserId.
                        if (ConditionalApiUserId != user.OwnerId)
                        {
                            return GetResponse(new
                            {
                                Data = new { },
                                Message = Messages.PermissionDenied,
                                Success = false,
                                StatusCode = HttpStatusCode.Forbidden
                            });
                        }
                    }

                }

                // Reads the CanViewAllDomains setting stored for ConditionalApiUserId. Through the
                // null-conditional, a missing setting reaches Convert.ToBoolean as null, which
                // yields false.
                bool canViewAllDomains = Convert.ToBoolean(this._customerSettingTransaction.GetCustomerSettingByOwnerIdAndKey(ConditionalApiUserId, CustomerSettingKeyConstants.CanViewAllDomains)?.Value);
                int userId;

                // Example: with the setting true, the domains of ConditionalApiUserId are listed;
                // with it false or absent, those of OriginalApiUserId are listed. The search model
                // is passed on unchanged, so any further filtering by its fields happens in the
                // transaction.
                userId = canViewAllDomains ? ConditionalApiUserId : OriginalApiUserId;

                var exchangeMailDomains = this._mailDomainTransaction.GetExchangeMailDomainsForUser(userId, exgMdSearch);

                // A null result and an empty list are handled alike. Both give a success reply
                // with the NoMailDomains message and no exchangeMailDomains or totalCount
                // properties, so clients cannot count on those fields being present.
                if (exchangeMailDomains != null && exchangeMailDomains.exchangeMailDomains.Count() > 0)
                {
                    // totalCount is returned as the transaction reports it and is not recomputed
                    // from the list here.
                    return GetResponse(new
                    {
                        exchangeMailDomains.exchangeMailDomains,
                        exchangeMailDomains.totalCount,
                        Message = "",
                        Success = true,
                        StatusCode = HttpStatusCode.OK
                    }
                        );
                }
                else
                {
                    return GetResponse(new
                    {
                        Message = Messages.NoMailDomains,
                        Success = true,
                        StatusCode = HttpStatusCode.OK
                    }
                        );
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ExchangeMailDomainsController.GetAllExchangeMailDomains", ex);
                // The catch payload carries ErrorCodeEnum.InternalServerError and the exception's
                // own message in ErrorDetails, alongside the generic Error message.
                return GetResponse(new
                {
                    Data = new { },
                    Error = new
                    {
                        ErrorCode = (int)ErrorCodeEnum.InternalServerError,
                        ErrorDetails = ex.Message
                    },
                    Message = Messages.Error,
                    Success = false,
                    StatusCode = HttpStatusCode.InternalServerError
                }
                );
            }
        }

        #endregion

        #region Api To Add Exchange Mail Domain

        /// <summary>
        /// Api To Add Exchange Mail Domain
        /// </summary>
        /// <param name="input">Model ExchangeMailDomainDto</param>
        /// <returns>
        /// 1.Message
        /// 2.Success Flag
        /// 3.Status Code
        /// </returns>
        [HttpPost]
        [Route("mail-domains")]
        [ValidateModel]
        [Audit("ExchangeMailDomains", "AddExchangeMailDomain", "", "input.MailDomain")]
        public HttpResponseMessage AddExchangeMailDomain(ExchangeMailDomainDto input)
        {
            // The checks run in a fixed order, and each returns at once. First the organization
            // must exist (NotFound), then the caller must own it (Forbidden), then the passwords
            // must match (BadRequest), then the domain name must be free (BadRequest with a
            // Duplicate code). Only after all four is the insert attempted.
            try
            {
                if (this._organizationTransaction.GetOrganizationByOrganizationId(input.OrganizationId) == null)
                {
                    return GetResponse(new
                    {

                        Message = string.Format(Messages.OrganizationNotExist, input.OrganizationId),
                        Success = false,
                        StatusCode = HttpStatusCode.NotFound
                    }
                        );
                }

                // Ownership is checked against ConditionalApiUserId, as in the listing, while the
                // insert below records both user ids.
                var organizationUser = this._organizationTransaction.GetUserByOrganizationId(input.OrganizationId);
                if (ConditionalApiUserId != organizationUser.OwnerId)
                {
                    return GetResponse(new
                    {
                        Data = new { },
                        Message = Messages.PermissionDenied,
                        Success = false,
                        StatusCode = HttpStatusCode.Forbidden
                    });
                }

                // This is plain string inequality, so the comparison is ordinal and
                // case-sensitive. Two null values count as equal and pass this step.
                if (input.Password != input.ConfirmPassword)
                {
                    return GetResponse(
                      new
                      {
                          Data = new { },
                          Message = Messages.PasswordAndConfirmPasswordNotMatch,
                          Success = false,
                          StatusCode = HttpStatusCode.BadRequest
                      }
                      );
                }
                // The name is looked up before inserting. A taken domain then gets a BadRequest
                // with ErrorCodeEnum.Duplicate and the domain named in the message, which sets it
                // apart from the generic insert failure below.
                if (!this._mailDomainTransaction.CheckIfMailDomainExists(input.MailDomain))
                {
                    // OriginalApiUserId is passed first and ConditionalApiUserId second. A false
                    // result becomes a BadRequest with the generic error message and no further
                    // detail.
                    if (this._mailDomainTransaction.AddExchangeMailDomain(input, OriginalApiUserId, ConditionalApiUserId))
                    {
                        return GetResponse(new
                        {
                            Data = new { },
                            Message = Messages.MailDomainAdded,
                            Success = true,
                            StatusCode = HttpStatusCode.OK
                        }
                            );
                    }
                    else
                    {
                        return GetResponse(new
                        {
                            Data = new { },
                            Message = Messages.Error,
                            Success = false,
                            StatusCode = HttpStatusCode.BadRequest
                        }
                      );
                    }

                }
                else
                {
                    return GetResponse(new
                    {
                        Data = new { },
                        Error = new
                        {
                            ErrorCode = (int)ErrorCodeEnum.Duplicate,
                            ErrorDetails = Messages.MailDomainExists
                        },
                        Message = string.Format(Messages.DuplicateEntry, input.MailDomain),
                        Success = false,
                        StatusCode = HttpStatusCode.BadRequest
                    }
               );
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ExchangadeMailDomainsController.AddExchangeMailDomain", ex);
                // Same internal-server-error shape as the other actions, with the exception
                // message placed in ErrorDetails.
                return GetResponse(new
                {
                    Data = new { },
                    Error = new
                    {
                        ErrorCode = (int)ErrorCodeEnum.InternalServerError,
                        ErrorDetails = ex.Message
                    },
                    Message = Messages.Error,
                    Success = false,
                    StatusCode = HttpStatusCode.InternalServerError
                }
                );
            }

        }

        #endregion

        #region Api To Get Exchange MailDomain Details

        /// <summary>
        /// Api To Get Exchange MailDomain Details
        /// </summary>
        /// <param name="exgMaildomainId">Int32</param>
        /// <returns>
        /// 1.Exchange MailDomain Details
        /// 2.Message
        /// 3.Success Flag
        /// 4.Status Code
        /// </returns>
        [HttpGet]
        [Route("mail-domains/{exgMaildomainId:int:min(0)}", Name = "GetExchangemailDomainDetails")]
        public HttpResponseMessage GetExchangemailDomainDetails(int exgMaildomainId)
        {
            // Flow: load the domain (NotFound if absent), authorize the caller against its
            // organization (Forbidden if refused), then build the credentials and the
            // virtual-machine entry from the Exchange application record and the organization's
            // server-role rows.
            try
            {
                // The route constraint min(0) keeps negative ids from reaching this action. A
                // non-negative id with no matching record gets NotFound with the id in the
                // message.
                var exchangeDomainEntity = this._mailDomainTransaction.GetExchangeMailDomainById(exgMaildomainId);

                if (exchangeDomainEntity == null)
                {
                    return GetResponse(
                        new
                        {
                            Data = new { },
                            Message = string.Format(Messages.MailDomainNotExists, exgMaildomainId),
                            Success = false,
                            StatusCode = HttpStatusCode.NotFound
                        }
                    );
                }

                // Same setting as in the listing, here used to decide whose authority is checked.
                // Example: with CanViewAllDomains true, IsUserAuthorized is asked about
                // ConditionalApiUserId and the domain's OrganizationId; with it false or missing,
                // about OriginalApiUserId.
                bool canViewAllDomains = Convert.ToBoolean(this._customerSettingTransaction.GetCustomerSettingByOwnerIdAndKey(ConditionalApiUserId, CustomerSettingKeyConstants.CanViewAllDomains)?.Value);
                bool isUserAuthorized = false;

                if (canViewAllDomains)
                {
                    isUserAuthorized = this._organizationTransaction.IsUserAuthorized(ConditionalApiUserId, exchangeDomainEntity.OrganizationId);
                }
                else
                {
                    isUserAuthorized = this._organizationTransaction.IsUserAuthorized(OriginalApiUserId, exchangeDomainEntity.OrganizationId);
                }

                if (isUserAuthorized)
                {
                    // The application record is fetched by the mail-domain id and the Exchange
                    // application type. Its OrganizationId, not the domain entity's, selects the
                    // server-role rows.
                    var getApplicationRole = this._applicationsTransaction.GetApplications(exgMaildomainId, Convert.ToInt32(ApplicationTypeEnum.Exchange));
                    List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> serverRoleDetails = this._serversTransaction.GetExchangeServerRolesForOrganization(getApplicationRole.OrganizationId);
                    // Zero stays the site code when there are no rows or when no Exchange row
                    // qualifies below.
                    int exchangeSiteCode = 0;
                    if (!(serverRoleDetails == null))
                    {
                        // The first Exchange row that is in service, active and published fixes
                        // the site code, and every row from another site is dropped. Example: rows
                        // at sites 3, 3 and 5 whose first qualifying Exchange row is at site 3
                        // leave the two site-3 rows. If no row qualifies, only rows with site code
                        // 0 survive.
                        exchangeSiteCode = serverRoleDetails.Where(w => w.Role == ProductTypeEnum.Exchange && w.ServerTypeId == ServerTypeEnum.InService && w.ServerStatusId == ServerStatusEnum.Active && w.IsPublished == true).FirstOrDefault()?.ExchangeSiteCode ?? 0;
                        serverRoleDetails.RemoveAll(w => w.ExchangeSiteCode != exchangeSiteCode);
                    }
                    // The public IP falls back to NotAvailable when no rows are left. Otherwise it
                    // comes from the first remaining Exchange row, taken before the status filter
                    // and pruning below. The stored application password is decrypted from Base64
                    // with the shared provisioning key and returned in these credentials.
                    var provisioningCredentialsDto = new ApplicationProvisioningCredentialsDto
                    {
                        ServerPublicIpAddress = (serverRoleDetails == null || !serverRoleDetails.Any()) ? Messages.NotAvailable : serverRoleDetails.FirstOrDefault(w => w.Role == ProductTypeEnum.Exchange).PublicIP,
                        OrganizationId = getApplicationRole.OrganizationId,
                        OrganizationName = getApplicationRole.OrganizationName,
                        DomainName = getApplicationRole.ApplicationNode ?? Messages.NotAvailable,
                        FirstName = getApplicationRole.FirstName,
                        LocationCode = getApplicationRole.LocationCode,
                        LastName = getApplicationRole.LastName,
                        UserPrincipalName = getApplicationRole.UserPrincipalName,
                        Password = ProvisioningEncryption.DecryptStringFromBase64String(getApplicationRole.Password, ProvisioningEncryption.PasswordSharedKey)
                    };

                    // SiteStatus falls back to the description text of
                    // ApplicationSiteStatus.InProgress when unset. IsActive is turned into the
                    // Active or InActive message text, and ProductCost is copied as it is.
                    var provisioningDetailsDto = new
                    {
                        provisioningCredentialsDto,
                        SiteStatus = getApplicationRole.SiteStatus ?? ApplicationSiteStatus.InProgress.ToDescription(),
                        IsApplicationActive = (bool)getApplicationRole.IsActive ? Messages.Active : Messages.InActive,
                        getApplicationRole.ProductCost
                    };
                    // VirtualMachines is typed as object so that the later assignment, which holds
                    // a single report entry, produces the same anonymous type and can be stored in
                    // this variable. Until that happens it holds an empty list.
                    var exchangeMailDomain = new
                    {
                        exchangeDomainEntity,
                        VirtualMachines = (object)new List<ServerResourceDto>(),
                        ExchangeCredentials = provisioningDetailsDto
                    };

                    // Keeps only in-service, active and published rows for the pruning and the
                    // report. The ?? also turns a null list into an empty one, so
                    // serverRoleDetails is not null from here on.
                    serverRoleDetails = (serverRoleDetails ?? new List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut>()).Where(serverRole => (serverRole.ServerTypeId == ServerTypeEnum.InService && serverRole.ServerStatusId == ServerStatusEnum.Active && serverRole.IsPublished == true)).ToList();

                    // Pruning depends on whose rows are present. Rows owned by
                    // ConditionalApiUserId take precedence, then rows owned by OriginalApiUserId;
                    // when neither owns a row, the list reaches the report unpruned. The
                    // IsModified flag of the first owned row chooses between merging dedicated
                    // roles and the single-permission clean-up.
                    if (serverRoleDetails != null && serverRoleDetails.Any(serverRole => serverRole.UserId == ConditionalApiUserId))
                    {

                        // If user is a dedicated user no need for grouping
                        if (serverRoleDetails.FirstOrDefault(serverRole => serverRole.UserId == ConditionalApiUserId).IsModified == true)
                        {
                            // The merged list replaces the current one before the per-VM Exchange
                            // clean-up runs over it.
                            serverRoleDetails = this._serversTransaction.MergeDedicatedServerRoles(serverRoleDetails);

                            // To handle single vm as per new permission for both server copied as dedicated
                            for (int i = 0; i < serverRoleDetails.Count; i++)
                            {
                                // For each Exchange row, the inner loop scans every row on the
                                // same VmIpAddress, the row itself included. It records which
                                // Exchange and DC rows have a ServerIpAddress with a dot and which
                                // have one without.
                                if (serverRoleDetails[i].Role == ProductTypeEnum.Exchange)
                                {
                                    bool isFoundExchange = false;
                                    bool isFoundDedicatedExchange = false;
                                    bool isDedicatedServerAvailable = false;
                                    bool isInHouseVMAvailable = false;

                                    for (int j = 0; j < serverRoleDetails.Count; j++)
                                    {
                                        if (serverRoleDetails[j].VmIpAddress == serverRoleDetails[i].VmIpAddress)
                                        {
                                            if (serverRoleDetails[j].Role == ProductTypeEnum.Exchange)
                                            {
                                                // The dot test is what tells the two kinds of row
                                                // apart: a dotted ServerIpAddress sets the in-house
                                                // flags, and an undotted one sets the dedicated
                                                // flags.
                                                if (serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isFoundExchange = true;
                                                }
                                                else if (!serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isFoundDedicatedExchange = true;
                                                }
                                            }

                                            if (serverRoleDetails[j].Role == ProductTypeEnum.DC)
                                            {
                                                if (serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isInHouseVMAvailable = true;
                                                }
                                                else if (!serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isDedicatedServerAvailable = true;
                                                }
                                            }
                                        }
                                    }

                                    // When a dedicated DC shares the VM and an undotted Exchange
                                    // row was found there, the dotted copy of this Exchange row is
                                    // dropped. When only an in-house DC shares it and a dotted
                                    // Exchange row was found, the undotted copy is dropped instead.
                                    // Either way a single Exchange entry per VM remains.
                                    if (isDedicatedServerAvailable)
                                    {
                                        if (isFoundDedicatedExchange == true)
                                        {
                                            if (serverRoleDetails[i].ServerIpAddress.Contains("."))
                                            {
                                                // RemoveAt shifts later rows down, so i is stepped
                                                // back to revisit the same index. Example: Exchange
                                                // dotted, Exchange undotted and DC undotted on one
                                                // VM. At i=0 all the dedicated flags are set and the
                                                // dotted row goes; i returns to 0, where the
                                                // undotted Exchange row stays.
                                                serverRoleDetails.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                    }
                                    else if (!isDedicatedServerAvailable && isInHouseVMAvailable)
                                    {
                                        if (isFoundExchange == true)
                                        {
                                            if (!serverRoleDetails[i].ServerIpAddress.Contains("."))
                                            {
                                                // Example: Exchange dotted, Exchange undotted and DC
                                                // dotted on one VM. There is no dedicated DC, but
                                                // there is an in-house DC and a dotted Exchange row.
                                                // At i=0 the dotted row stays, and at i=1 the
                                                // undotted row is removed and i steps back.
                                                serverRoleDetails.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Without IsModified, every row whose owner is a single-permission
                            // user claims its VmId, and other rows on that VmId with a different
                            // UserId are removed. IsSinglePermissionUser is called once per outer
                            // step, so the number of service calls grows with the row count.
                            for (int counterRole = 0; counterRole < serverRoleDetails.Count; counterRole++)
                            {
                                bool isSingleUser = this._serversTransaction.IsSinglePermissionUser(serverRoleDetails[counterRole].UserId);

                                if (isSingleUser)
                                {
                                    for (int betweenCounterRole = 0; betweenCounterRole < serverRoleDetails.Count; betweenCounterRole++)
                                    {
                                        if (serverRoleDetails[counterRole].VmId == serverRoleDetails[betweenCounterRole].VmId
                                            && serverRoleDetails[counterRole].UserId != serverRoleDetails[betweenCounterRole].UserId)
                                        {
                                            // After RemoveAt, betweenCounterRole steps back to
                                            // recheck the shifted index. counterRole moves down
                                            // when the removed row lay before it, so it still
                                            // points at the same row; it can never equal the
                                            // removed index, because that row's UserId differs.
                                            // Example: rows A (VmId 1, user 2) and B (VmId 1,
                                            // single user 1). At counterRole=1, A at index 0 is
                                            // removed and counterRole becomes 0, still on B.
                                            serverRoleDetails.RemoveAt(betweenCounterRole);
                                            betweenCounterRole--;

                                            if (counterRole > betweenCounterRole)
                                            {
                                                counterRole--;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (serverRoleDetails != null && serverRoleDetails.Any(serverRole => serverRole.UserId == OriginalApiUserId))
                    {
                        // Same pruning as the branch above, applied when no row belongs to
                        // ConditionalApiUserId but one belongs to OriginalApiUserId. The
                        // IsModified flag of that user's first row chooses the path.
                        if (serverRoleDetails.FirstOrDefault(serverRole => serverRole.UserId == OriginalApiUserId).IsModified == true)
                        {
                            serverRoleDetails = this._serversTransaction.MergeDedicatedServerRoles(serverRoleDetails);

                            // To handle single vm as per new permission for both server copied as dedicated
                            for (int i = 0; i < serverRoleDetails.Count; i++)
                            {
                                if (serverRoleDetails[i].Role == ProductTypeEnum.Exchange)
                                {
                                    bool isFoundExchange = false;
                                    bool isFoundDedicatedExchange = false;
                                    bool isDedicatedServerAvailable = false;
                                    bool isInHouseVMAvailable = false;

                                    for (int j = 0; j < serverRoleDetails.Count; j++)
                                    {
                                        if (serverRoleDetails[j].VmIpAddress == serverRoleDetails[i].VmIpAddress)
                                        {
                                            if (serverRoleDetails[j].Role == ProductTypeEnum.Exchange)
                                            {
                                                if (serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isFoundExchange = true;
                                                }
                                                else if (!serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isFoundDedicatedExchange = true;
                                                }
                                            }

                                            if (serverRoleDetails[j].Role == ProductTypeEnum.DC)
                                            {
                                                if (serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isInHouseVMAvailable = true;
                                                }
                                                else if (!serverRoleDetails[j].ServerIpAddress.Contains("."))
                                                {
                                                    isDedicatedServerAvailable = true;
                                                }
                                            }
                                        }
                                    }

                                    // Here too the dedicated-DC rule outranks the in-house rule. A
                                    // VM that has both kinds of DC therefore only ever loses its
                                    // dotted Exchange rows.
                                    if (isDedicatedServerAvailable)
                                    {
                                        if (isFoundDedicatedExchange == true)
                                        {
                                            if (serverRoleDetails[i].ServerIpAddress.Contains("."))
                                            {
                                                // Same step-back as above, so the row that shifted
                                                // into index i is not skipped.
                                                serverRoleDetails.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                    }
                                    else if (!isDedicatedServerAvailable && isInHouseVMAvailable)
                                    {
                                        if (isFoundExchange == true)
                                        {
                                            if (!serverRoleDetails[i].ServerIpAddress.Contains("."))
                                            {
                                                serverRoleDetails.RemoveAt(i);
                                                i--;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            for (int counterRole = 0; counterRole < serverRoleDetails.Count; counterRole++)
                            {
                                bool isSingleUser = this._serversTransaction.IsSinglePermissionUser(serverRoleDetails[counterRole].UserId);

                                if (isSingleUser)
                                {
                                    for (int betweenCounterRole = 0; betweenCounterRole < serverRoleDetails.Count; betweenCounterRole++)
                                    {
                                        if (serverRoleDetails[counterRole].VmId == serverRoleDetails[betweenCounterRole].VmId
                                            && serverRoleDetails[counterRole].UserId != serverRoleDetails[betweenCounterRole].UserId)
                                        {
                                            // Same index correction as in the first branch,
                                            // keeping counterRole on the same row after an earlier
                                            // row is removed.
                                            serverRoleDetails.RemoveAt(betweenCounterRole);
                                            betweenCounterRole--;

                                            if (counterRole > betweenCounterRole)
                                            {
                                                counterRole--;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The report is built from the pruned rows and reduced to the Exchange role by
                    // ExtractRolesList. It is requested even when no rows remain.
                    var getServerProductList = this._serversTransaction.GetRolesProductWiseReport(serverRoleDetails).ExtractRolesList(ProductTypeEnum.Exchange);

                    // Both branches return the same shape. VirtualMachines is replaced by the
                    // first Exchange entry only when at least one row remains and the report holds
                    // such an entry; otherwise the empty list set earlier stays.
                    if (serverRoleDetails.Count > 0)
                    {
                        if (getServerProductList != null && getServerProductList.Any(w => w.Role == ProductTypeEnum.Exchange))
                        {
                            exchangeMailDomain = new
                            {
                                exchangeDomainEntity,
                                VirtualMachines = (object)getServerProductList.Where(w => w.Role == ProductTypeEnum.Exchange).FirstOrDefault(),
                                ExchangeCredentials = provisioningDetailsDto
                            };
                        }

                        return GetResponse(
                            new
                            {
                                ExchangeMailDomain = exchangeMailDomain,
                                Message = "",
                                Success = true,
                                StatusCode = HttpStatusCode.OK
                            }
                            );
                    }
                    else
                    {
                        return GetResponse(new
                        {
                            ExchangeMailDomain = exchangeMailDomain,
                            Message = "",
                            Success = true,
                            StatusCode = HttpStatusCode.OK
                        }
                        );
                    }

                }
                else
                {

                    // Reached when IsUserAuthorized is false for the chosen user id. The domain's
                    // existence was confirmed first, so an unknown id (NotFound) stays distinct
                    // from a refused one (Forbidden).
                    return GetResponse(
                        new
                        {
                            Data = new { },
                            Message = Messages.PermissionDenied,
                            Success = false,
                            StatusCode = HttpStatusCode.Forbidden
                        }
                        );
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ExchangeMailDomainsController.GetExchangemailDomainDetails", ex);
                return GetResponse(new
                {
                    Data = new { },
                    Error = new
                    {
                        ErrorCode = (int)ErrorCodeEnum.InternalServerError,
                        ErrorDetails = ex.Message
                    },
                    Message = Messages.Error,
                    Success = false,
                    StatusCode = HttpStatusCode.InternalServerError
                }
                    );
            }
        }

        #endregion

        #region Api To Edit Exchange Mail Domain

        /// <summary>
        /// Api To Edit Exchange Mail Domain
        /// </summary>
        /// <param name="exgMaildomainId">Int32</param>
        /// <param name="input">model UpdateMailDomainDto</param>
        /// <returns>
        /// 1.Message
        /// 2.Success Flag
        /// 3.Status Code
        /// </returns>
        [HttpPut]
        [Audit("ExchangeMailDomains", "EditExchangeMailDomain", "exgMaildomainId", "")]
        [ValidateModel]
        [Route("mail-domains/{exgMaildomainId:int:min(0)}")]
        public HttpResponseMessage EditExchangeMailDomain(int exgMaildomainId, UpdateMailDomainDto input)
        {
            try
            {
                // The controller does no lookup of its own here; every check is left to
                // UpdateExchangeMailDomain. That call receives ConditionalApiUserId before
                // OriginalApiUserId, the reverse of the add call. Any false result is reported as
                // NotFound for this id, whatever the cause.
                if (this._mailDomainTransaction.UpdateExchangeMailDomain(exgMaildomainId, input, ConditionalApiUserId, OriginalApiUserId))
                {
                    return GetResponse((new
                    {
                        Data = new { },
                        Message = Messages.MailDomainEdited,
                        Success = true,
                        StatusCode = HttpStatusCode.OK
                    }
                      ));

                }
                else
                {
                    return GetResponse((new
                    {
                        Data = new { },
                        Message = string.Format(Messages.MailDomainNotExists, exgMaildomainId),
                        Success = false,
                        StatusCode = HttpStatusCode.NotFound
                    }
                       ));
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ExchangeMailDomainsController.EditExchangeMailDomain", ex);
                return GetResponse(new
                {
                    Data = new { },
                    Error = new
                    {
                        ErrorCode = (int)ErrorCodeEnum.InternalServerError,
                        ErrorDetails = ex.Message
                    },
                    Message = Messages.Error,
                    Success = false,
                    StatusCode = HttpStatusCode.InternalServerError
                }
                    );
            }
        }

        #endregion

        #region Api To Delete Exchange Mail Domain

        /// <summary>
        /// Api To Delete Exchange Mail Domain
        /// </summary>
        /// <param name="exgMaildomainId">Int32</param>
        /// <returns>
        /// 1.Message
        /// 2.Success Flag
        /// 3.Status Code
        /// </returns>
        [HttpDelete]
        [Route("mail-domains/{exgMaildomainId:int:min(0)}")]
        [ValidateModel]
        [Audit("ExchangeMailDomains", "DeleteExchangeMailDomain", "exgMaildomainId", "")]
        public HttpResponseMessage DeleteExchangeMailDomain(int exgMaildomainId)
        {
            try
            {
                // Only OriginalApiUserId is passed. As with editing, every false result becomes a
                // NotFound reply naming the id.
                if (this._mailDomainTransaction.DeleteExchangeMailDomain(exgMaildomainId, OriginalApiUserId))
                {
                    return GetResponse((new
                    {
                        Data = new { },
                        Message = Messages.MailDomainDeleted,
                        Success = true,
                        StatusCode = HttpStatusCode.OK
                    }
                      ));

                }
                else
                {
                    return GetResponse((new
                    {
                        Data = new { },
                        Message = string.Format(Messages.MailDomainNotExists, exgMaildomainId),
                        Success = false,
                        StatusCode = HttpStatusCode.NotFound
                    }
                       ));
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ExchangeMailDomainsController.DeleteExchangeMailDomain", ex);
                return GetResponse(new
                {
                    Data = new { },
                    Error = new
                    {
                        ErrorCode = (int)ErrorCodeEnum.InternalServerError,
                        ErrorDetails = ex.Message
                    },
                    Message = Messages.Error,
                    Success = false,
                    StatusCode = HttpStatusCode.InternalServerError
                }
                    );
            }
        }

        #endregion

        #region Api To EnableDisable Exchange Mail Domain

        /// <summary>
        /// Api To EnableDisable Exchange Mail Domain
        /// </summary>
        /// <param name="exgMaildomainId">Int32</param>
        /// <param name="input">UpdateMailDomainDto</param>
        /// <returns>
        /// 1.Message
        /// 2.Success flag
        /// 3.Status Code
        /// </returns>
        [HttpPut]
        [Route("mail-domains/{exgMaildomainId:int:min(0)}/enable-disable")]
        [ValidateModel]
        [Audit("ExchangeMailDomains", "EnableDisableExchangeMailDomain", "exgMaildomainId", "")]
        public HttpResponseMessage EnableDisableExchangeMailDomain(int exgMaildomainId, UpdateMailDomainDto input)
        {
            try
            {
                // Only IsActive is read from the update model; its other fields play no part in
                // this action. A false result is reported as NotFound for the id.
                if (this._mailDomainTransaction.EnableDisableExchangeMailDomain(exgMaildomainId, input.IsActive, OriginalApiUserId))
                {
                    return GetResponse((new
                    {
                        Data = new { },
                        Message = Messages.MailDomainEnabledDisabled,
                        Success = true,
                        StatusCode = HttpStatusCode.OK
                    }
                      ));

                }
                else
                {
                    return GetResponse((new
                    {
                        Data = new { },
                        Message = string.Format(Messages.MailDomainNotExists, exgMaildomainId),
                        Success = false,
                        StatusCode = HttpStatusCode.NotFound
                    }
                       ));
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ExchangadeMailDomainsController.EnableDisableExchangadeMailDomain", ex);
                // Same error payload as the other actions, carrying the exception message in
                // ErrorDetails.
                return GetResponse(new
                {
                    Data = new { },
                    Error = new
                    {
                        ErrorCode = (int)ErrorCodeEnum.InternalServerError,
                        ErrorDetails = ex.Message
                    },
                    Message = Messages.Error,
                    Success = false,
                    StatusCode = HttpStatusCode.InternalServerError
                }
                    );
            }
        }

        #endregion

        #endregion
    }
}
