/*
 * Serves the "panel-users" HTTP endpoints: creating, updating, reading and deleting panel users,
 * managing their billing profiles and settings, changing document ownership, the two-step password
 * reset, and the caller's sign-in devices. Each action takes the caller's id from
 * ConditionalApiUserId and passes the work to the injected transaction services, to a WorkFlow
 * helper created for that request, or to Internal* helpers of this class. ValidateRights on the
 * class applies to every action, and only the two password-reset steps carry AllowAnonymous.
 * AddUser runs in a fixed order: validation, user creation, organization link, billing profile, an
 * optional billing config, and then onboarding. Password reset takes two requests:
 * ReterievePassword issues a confirmation hash, and SendPasswordConfirm uses that hash once,
 * within a time window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using BRARENEX.Common.Constants;
using BRARENEX.Common.Helpers;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Http;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.BillingConfig;
using BRARENEX.Workflow.Apis.Models.BillingService;
using BRARENEX.Workflow.Apis.Models.User;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Common;
using ZARegistry;
using BRARENEX.Provisioning.BIL.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Models.TierConfig;
using BRARENEX.Workflow.Apis.Models.Token;
using BRARENEX.Workflow.Apis.Models.Features;
using BRARENEX.Workflow.Apis.Models.OrganizationUsers;

namespace BRARENEX.Workflow.Apis.Controllers
{
    using Constants = BRARENEX.Common.Constants.Constants;

    [RoutePrefix("panel-users")]
    [ValidateRights]
    public partial class UsersController : BaseController
    {
        /// <summary>
        /// The transaction services the actions use. Each is readonly and is set only in the
        /// constructor, so all requests handled by one controller instance share the same service
        /// objects.
        /// </summary>
        private readonly IEmailHelperTransaction _emailHelperTransaction;
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IUserTransaction _userTransaction;
        private readonly IQueuedOperationTransaction _queuedOperationTransaction;
        private readonly ITokenTransaction _tokenTransaction;
        private readonly IBillingConfigTransaction _billingConfigTransaction;
        private readonly IQuotaReportTransaction _quotaReportTransaction;
        private readonly IUserRoleTransaction _userRoleTransaction;
        private readonly IBillingServicesTransaction _billingServicesTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IDatabasesTransaction _databaseTransaction;

        /// <summary>
        /// Stores each incoming service in its matching field and makes no calls. A null argument
        /// therefore causes no error here and only fails when an action first uses that field.
        /// </summary>
        public UsersController(IUserTransaction userTransaction, IUserPermissionsTransaction userPermTransaction
                    , IEmailHelperTransaction emailHelperTransaction,
                IQueuedOperationTransaction queuedOperationTransaction,
                ITokenTransaction tokenTransaction, IBillingConfigTransaction billingConfigTransaction,
                IQuotaReportTransaction quotaReportTransaction, IUserRoleTransaction userRoleTransaction,
                IBillingServicesTransaction billingServicesTransaction, IOrganizationTransaction organizationTransaction,
                IServersTransaction serversTransaction, IDatabasesTransaction databaseTransaction)
        {
            _userTransaction = userTransaction;
            _userPermTransaction = userPermTransaction;
            _emailHelperTransaction = emailHelperTransaction;
            _queuedOperationTransaction = queuedOperationTransaction;
            _tokenTransaction = tokenTransaction;
            _billingConfigTransaction = billingConfigTransaction;
            _quotaReportTransaction = quotaReportTransaction;
            _userRoleTransaction = userRoleTransaction;
            _billingServicesTransaction = billingServicesTransaction;
            _organizationTransaction = organizationTransaction;
            _serversTransaction = serversTransaction;
            _databaseTransaction = databaseTransaction;
        }

        /// <summary>
        /// User Add with Requriements
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost, Audit("Users", "AddUser", "", "input.UserName")]
        [ValidateModel]
        [Route("")]
        public HttpResponseMessage AddUser(AddUserDto input)
        {
            // Created fresh for this request. It is used for the caller lookup, the load-balancer
            // lookup and the default-tier step below.
            WorkFlow helper = new WorkFlow();
            // Becomes true only when the request has no User_OrganizationDto at all. It later
            // decides whether onboarding runs for the new user.
            bool isDefaultOrg = false;
            // For the client features management role, a partner is required, and both null and 0
            // count as missing. The rejection is sent with HTTP status 500 but carries ErrorCode
            // 400 in the body, as do most of the checks below.
            if (UserHelper.IsClientFeaturesMangApp(input.RoleId) && (input.PartnerId == null || input.PartnerId == 0))
            {
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                {
                    Message = "Parnter required to create M/N user",
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }
            // The same role also needs Config.SubscriberPerId. The null-conditional operator makes
            // a null Config count as missing instead of throwing.
            if (UserHelper.IsClientFeaturesMangApp(input.RoleId) && (input.Config?.SubscriberPerId == null || input.Config.SubscriberPerId == 0))
            {
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                {
                    Message = "Subscriber Per is Required to create M/N User",
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }

            // Finance-app roles need at least one billing config. A null list and an empty list
            // are both rejected.
            if (UserHelper.IsClientFinanceApp(input.RoleId) && (input.BillingConfigs == null || input.BillingConfigs.Count == 0))
            {
                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                {
                    Message = "Billing config required to create a client of type finance",
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }

            // With no organization given, only two callers may create a client: the caller whose
            // id equals its load balancer's DefaultOrganizationId, or user 1. For example, caller
            // 42 passes when DefaultOrganizationId is 42 and is rejected when it is 7.
            if (input.User_OrganizationDto == null || input.User_OrganizationDto.OrganizationId == null)
            {
                // The lookup returns a Task, so reading Result blocks the request thread until it
                // finishes. The task, its result and UserDetail are all null-checked before the
                // cast below.
                var apiUserOrgResponse = helper.GetAPIUserByIdAsync(ConditionalApiUserId);
                if (apiUserOrgResponse == null || apiUserOrgResponse.Result == null || apiUserOrgResponse.Result.UserDetail == null)
                {
                    return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                    {
                        Message = "User Not Found To Create a Client",
                        ErrorCode = (int)HttpStatusCode.InternalServerError
                    });
                }
                // Finds the caller's load balancer so that its default organization id can be
                // compared with the caller's own user id in the next line.
                var response = helper.GetLoadBalancerByIdAsync((int)apiUserOrgResponse.Result.UserDetail.LoadBalancerId);
                if (!(response.Result.DefaultOrganizationId == ConditionalApiUserId || apiUserOrgResponse.Result.UserDetail.UserId == 1))
                {
                    return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                    {
                        Message = "Organization is Required to Create a Client",
                        ErrorCode = (int)HttpStatusCode.BadRequest
                    });
                }
            }
            // A tier id of 0 is rejected. When Config is null this check is skipped, and the tier
            // step further down asks for no tier, which gives the default tier.
            if (input.Config != null && input.Config.TierId == 0)
            {

                return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                {
                    Message = AccountProvisioningConstants.RequiredTierID,
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }

            // Creates the user. Only an OK response goes on to the follow-up steps, which read the
            // created UserDetailDto out of this response's content.
            var resp = InternalAddUser(input, ConditionalApiUserId);
            if (resp.StatusCode == HttpStatusCode.OK)
            {
                // A missing organization object is replaced by one with a null OrganizationId, so
                // the organization link below can still be built. If the request sent an object
                // whose OrganizationId is null, isDefaultOrg stays false and onboarding is
                // skipped.
                if (input.User_OrganizationDto == null)
                {
                    input.User_OrganizationDto = new User_OrganizationDto();
                    input.User_OrganizationDto.OrganizationId = null;
                    isDefaultOrg = true;
                }
                // Builds the billing profile from the request's address, plan and resource counts.
                // UserId is taken from input.UserId, not from the newly created user. Both
                // timestamps are set to the current UTC time, and the caller is recorded as
                // creator and modifier.
                BillingProfileDto billingProfileDto = new BillingProfileDto
                {
                    AddressLine1 = input.AddressLine1,
                    AddressLine2 = input.AddressLine2,
                    Zip = input.Zip,
                    City = input.City,
                    BillingTypeId = input.BillingTypeId,
                    PlanPrice = input.PlanPrice,
                    NoOfServers = input.NoOfServers,
                    NoOfDatabases = input.NoOfDatabases,
                    IPAddress = input.IPAddress,
                    Domain = input.Domain,
                    Country = input.Country,
                    Name = input.Name,
                    UserId = input.UserId,
                    CreatedDate = DateTimeOffset.UtcNow,
                    ModifiedDate = DateTimeOffset.UtcNow,
                    IsActive = true,
                    CreatedBy = ConditionalApiUserId,
                    ModifiedBy = ConditionalApiUserId
                };
                // Assumes that an OK response from InternalAddUser holds an ObjectContent whose
                // value is a UserDetailDto. Any other content makes these casts throw
                // InvalidCastException.
                var content = (ObjectContent)resp.Content;
                UserDetailDto user = (UserDetailDto)content.Value;
                // Receives the resolved tier through the out parameter of SetUserDefaultTier. The
                // starting value 0 is always overwritten by that call.
                Int32? TierIdkey = 0;
                // An absent Config is created here, so its TierId is 0 when passed to
                // SetUserDefaultTier.
                input.Config = input.Config ?? new TierConfigDto();
                var TierIdObj = helper.SetUserDefaultTier(user.UserId, user.OrgId, input.Config.TierId, ConditionalApiUserId, out TierIdkey);

                // Writes the resolved tier back into Config, so TierIdkey and Config.TierId hold
                // the same value when they are passed on. Casting a null TierIdkey to int would
                // throw.
                input.Config.TierId = (int)TierIdkey;
                OrganizationUserDto req = new OrganizationUserDto();
                req.UserId = user.UserId;
                req.OrganizationId = input.User_OrganizationDto.OrganizationId;
                req.Comment = CommonConstants.AddingNewClientToOrganization;
                OrganizationUserDto res = null;

                // Links the new user to the organization. In the default-organization case the
                // OrganizationId is null. This happens before the billing steps, and nothing in
                // this method undoes the user or the link if a later step returns an error.
                res = _organizationTransaction.AddClientOrganization(req, ConditionalApiUserId, req.UserId);

                // This AddBillingProfile overload receives the profile plus the tier twice. Only a
                // 400 or 500 result stops AddUser. A null result or any other status lets it
                // continue.
                var result = AddBillingProfile(billingProfileDto, TierIdkey, input.Config.TierId);
                if (result != null)
                {
                    if (result.StatusCode == HttpStatusCode.BadRequest || result.StatusCode == HttpStatusCode.InternalServerError)
                    {

                        return result;
                    }
                }
                // Only the first billing config is used, and only when its AddCreditOnTotalStorage
                // is true. Any further entries in the list are ignored here.
                if (input.BillingConfigs != null && input.BillingConfigs.Any() && input.BillingConfigs[0].AddCreditOnTotalStorage)
                {
                    var billingResult = AddBillingConfig(input.BillingConfigs[0], user.UserId);
                    if (billingResult != null)
                    {
                        if (billingResult.StatusCode == HttpStatusCode.BadRequest || billingResult.StatusCode == HttpStatusCode.InternalServerError)
                        {
                            return billingResult;
                        }
                    }
                }


                // setting lead applicant in organization for first user only.
                if (isDefaultOrg)
                {
                    // Onboarding gets the new user as its only id. The selected user type is the
                    // role id as a string, and the caller is passed both as the acting user and as
                    // the API user.
                    var users = new[] { user.UserId };
                    var userSelectedType = new UserTypeSelectedDto { SelectedUserType = Convert.ToString(user.RoleId), UserId = user.UserId, ApiUserId = ConditionalApiUserId };
                    _userTransaction.OnBoardingWorkflow(users, ConditionalApiUserId, ConditionalApiUserId, userSelectedType);
                }

                // On success the client receives the original creation response. Billing and
                // onboarding results do not change it, except for the early error returns above.
                return resp;
            }
            else
            {
                // If the failed creation carried an ErrorDetail, it is replaced by a 409 Conflict
                // with a fixed message, so the original message does not reach the client.
                // Otherwise the failed response is returned as is, at the end of the method.
                var errorResponse = ((ObjectContent)resp.Content).Value as ErrorDetail;
                if (errorResponse != null)
                {
                    var err = Increment(errorResponse).ToList();
                    return Request.CreateResponse(HttpStatusCode.Conflict, new ErrorDetail
                    {
                        ErrorCode = (int)HttpStatusCode.Conflict,
                        Message = Constants.ConflictErrorMessage
                    });
                }
            }
            return resp;
        }

        /// <summary>
        /// Update User Profile
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        [HttpPut, Route("{userId:int:min(0)}"), Audit("Users", "UpdateUser", "userId", ""), ValidateModel]
        public HttpResponseMessage UpdateUser(int userId, UserUpdateDto user)
        {
            // Loads the roles the user already has, so a requested RoleId can be checked against
            // them. A role the user does not have gives 400.
            List<UserRoleDto> userRoles = _userRoleTransaction.GetUserRoles(userId);

            if (user.RoleId != null)
            {
                var userRoleCheck = userRoles.FirstOrDefault(x => x.RoleId == user.RoleId) != null;
                if (!userRoleCheck)
                {
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, new ErrorDetail
                    {
                        Message = CommonConstants.UserNotContainRole,
                        ErrorCode = (int)HttpStatusCode.BadRequest
                    });
                }

                // Update user select type
                _userPermTransaction.UpdateUserTypeSelected(new UserTypeSelectedDto
                {
                    SelectedUserType = Convert.ToString(user.RoleId),
                    UserId = userId,
                    ApiUserId = ConditionalApiUserId
                });
            }

            // Get user status
            var userStatus = _emailHelperTransaction.GetUserStatus(userId);

            // For collaborator roles the IsDemo flag cannot change. Any difference from the stored
            // value is rejected with 400.
            if (UserHelper.IsCollaboratorApp(userStatus.RoleId) && (user.IsDemo != userStatus.IsDemo))
            {
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, new ErrorDetail
                {
                    Message = "Collaborator IsDemo can not updates",
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }

            // The caller check from AddUser applies only when an organization id is given. The
            // selected user type above has already been saved by the time this check can reject
            // the request.
            if (user.OrganizationId != null)
            {
                WorkFlow helper = new WorkFlow();
                var apiUserOrgResponse = helper.GetAPIUserByIdAsync(ConditionalApiUserId);
                if (apiUserOrgResponse == null || apiUserOrgResponse.Result == null || apiUserOrgResponse.Result.UserDetail == null)
                {
                    return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                    {
                        Message = "User Not Found To Create a Client",
                        ErrorCode = (int)HttpStatusCode.InternalServerError
                    });
                }
                var response = helper.GetLoadBalancerByIdAsync((int)apiUserOrgResponse.Result.UserDetail.LoadBalancerId);
                if (!(response.Result.DefaultOrganizationId == ConditionalApiUserId || apiUserOrgResponse.Result.UserDetail.UserId == 1))
                {
                    return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                    {
                        Message = "Organization is Required to Create a Client",
                        ErrorCode = (int)HttpStatusCode.BadRequest
                    });
                }
            }

            // The actual profile update, shared with UpdateUserProfile.
            return UpdateSubscriber(userId, user);
        }

        /// <summary>
        /// Update Subscribe Profile on Panels - SA/AM/SSE
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{userId:int:min(0)}/general-profile"), Audit("Users", "UpdateUserProfile", "userId", ""), ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateUserProfile(int userId, UserProfileDto input)
        {
            // Same role validation as UpdateUser, but this action has no collaborator IsDemo
            // check.
            List<UserRoleDto> userRoles = _userRoleTransaction.GetUserRoles(userId);

            if (input.RoleId != null)
            {
                var userRoleCheck = userRoles.FirstOrDefault(x => x.RoleId == input.RoleId) != null;
                if (!userRoleCheck)
                {
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, new ErrorDetail
                    {
                        Message = CommonConstants.UserNotContainRole,
                        ErrorCode = (int)HttpStatusCode.BadRequest
                    });
                }

                // Update user select type
                _userPermTransaction.UpdateUserTypeSelected(new UserTypeSelectedDto
                {
                    SelectedUserType = Convert.ToString(input.RoleId),
                    UserId = userId,
                    ApiUserId = ConditionalApiUserId
                });
            }

            // Same caller rule as in UpdateUser. The role-type update above has already been
            // written before this check runs.
            if (input.OrganizationId != null)
            {
                WorkFlow helper = new WorkFlow();
                var apiUserOrgResponse = helper.GetAPIUserByIdAsync(ConditionalApiUserId);
                if (apiUserOrgResponse == null || apiUserOrgResponse.Result == null || apiUserOrgResponse.Result.UserDetail == null)
                {
                    return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                    {
                        Message = "User Not Found To Create a Client",
                        ErrorCode = (int)HttpStatusCode.InternalServerError
                    });
                }
                var response = helper.GetLoadBalancerByIdAsync((int)apiUserOrgResponse.Result.UserDetail.LoadBalancerId);
                if (!(response.Result.DefaultOrganizationId == ConditionalApiUserId || apiUserOrgResponse.Result.UserDetail.UserId == 1))
                {
                    return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, new ErrorDetail
                    {
                        Message = "Organization is Required to Create a Client",
                        ErrorCode = (int)HttpStatusCode.BadRequest
                    });
                }
            }

            // Only the listed profile fields are copied into the update. Any other UserUpdateDto
            // property keeps its default value when UpdateSubscriber runs.
            return UpdateSubscriber(userId, new UserUpdateDto
            {
                FirstName = input.FirstName,
                LastName = input.LastName,
                Email = input.Email,
                Phone = input.Phone,
                City = input.City,
                UserName = input.UserName,
                IsTestAccount = input.IsTestAccount,
                IsDemo = input.IsDemo,
                RoleId = input.RoleId,
                TimeZoneId = input.TimeZoneId,
                OrganizationId = input.OrganizationId
            });
        }

        /// <summary>
        /// Get Subscribe Profile on Panels
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        [Route("{userId:int:min(0)}/general-profile")]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetUserProfileDetails(int userId)
        {
            // AllowDefaulter on this action lets it be reached in cases the other update actions
            // are not marked for.
            return InternalGetUserProfileDetails(userId);
        }

        /// <summary>
        /// Update Microsoft Profile on Panels - SA/AM/SSE
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("{userId:int:min(0)}/microsoft-profile"), Audit("Users", "UpdateUserMicrosoftProfile", "userId", ""), ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateUserMicrosoftProfile(int userId, UserMicrosoftProfileDto input)
        {
            // Both locals are reassigned below. The empty UserDetailDto is replaced by the lookup
            // at the user-details step.
            UserDetailDto userDetailDto = new UserDetailDto();
            Task<HCOrganizationUserDetailsDto> result = null;

            // Runs before the user-existence check. The call receives only the tenant id, not
            // userId, and any match it reports rejects the request with 400.
            if (input.MicrosoftTenentId != null && _userTransaction.CheckForMicrosoftTenantIdExists(input.MicrosoftTenentId))
            {
                return Request.CreateErrorResponse(HttpStatusCode.BadRequest, new ErrorDetail
                {
                    Message = CommonConstants.TenantIdMappedToAnotherUser,
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }

            // A null result or a UserId of 0 both mean the user was not found.
            userDetailDto = _userTransaction.GetDetailsById(userId);

            if (userDetailDto == null || userDetailDto.UserId == 0)
            {
                return Request.CreateErrorResponse(HttpStatusCode.NotFound, new ErrorDetail
                {
                    Message = $"User Id {userId} Not Found",
                    ErrorCode = (int)System.Net.HttpStatusCode.NotFound
                });
            }

            // Users that are not Microsoft users also get 404, with a message that says why.
            if(userDetailDto.IsMicrosoftUser == false)
            {
                return Request.CreateErrorResponse(HttpStatusCode.NotFound, new ErrorDetail
                {
                    Message = $"User Id {userId} Is Not A Microsoft User",
                    ErrorCode = (int)System.Net.HttpStatusCode.NotFound
                });
            }

            // check user status is Disabled then not change the status 
            var newStatus = userDetailDto.StatusId == Constants.DisableSubscriber ? Constants.DisableSubscriber : input.StatusId;

            // IsTestAccount and IsDemo are always sent as false, whatever the client asks for. The
            // caller is recorded both as the modifier and as the conditional API user.
            result = _userTransaction.UpdateMicrosoftProfile(new UpdateMicrosoftUserProfileRequest
            {
                UserId = userId,
                FirstName = input.FirstName,
                LastName = input.LastName,
                Email = input.Email,
                Phone = input.Phone,
                IsTestAccount = false,
                StatusId = newStatus,
                Notes = input.Notes,
                City = input.City,
                TimeZoneId = input.TimeZoneId,
                DataCenterId = input.DataCenterId,
                CurrencyId = input.CurrencyId,
                // M/P/Virtual CPU/RAM are used for client application not for panelusers 
                DedicatedSite = input.DedicatedSite,
                IsDemo = false,
                ModifiedBy = ConditionalApiUserId,
                ConditionalApiUserId = ConditionalApiUserId,
                RoleId = input.RoleId,
                MicrosoftTenentId = input.MicrosoftTenentId,
                ExternalUserId = input.ExternalUserId,
            });

            // Reading Result blocks until the update finishes. Emails go out only when it reports
            // IsSuccess.
            if (result.Result.IsSuccess)
            {
                WorkFlow helper = new WorkFlow();
                // Get WFM users from BRARENEX Panels
                var principalTask = helper.GetOrganizationUserDetailsAsync(principalUserId: userId);
                // Waits for the organization users of this principal. Their plan and customer
                // values fill every email below.
                Task.WaitAll(principalTask);

                // One email request is made per organization user. The Emails list holds that
                // user's address only when IsEmailOn is true; otherwise the request is still made,
                // with an empty list.
                foreach (var user in principalTask.Result.Users)
                {
                    List<string> Emails = new List<string>();
                    if (user.IsEmailOn == true)
                    {
                        Emails.Add(user.Email);
                    }

#pragma warning disable 4014
                    _emailHelperTransaction.SendMicrosoftUserUpdationEmail(new AlterMicrosoftUserDetailApiRequest
                    {
                        ApiUserId = ConditionalApiUserId,
                        FirstName = principalTask.Result.FirstName,
                        LastName = principalTask.Result.LastName,
                        PlanPrice = principalTask.Result.PlanPrice,
                        AddUpdatePlanPrice = principalTask.Result.AddUpdatedPlanPrice,
                        NoOfCustomer = principalTask.Result.NoOfCustomers,
                        AddUpdateNoOfCustomer = principalTask.Result.AddUpdatedNoOfCustomers,
                        Emails = Emails,
                        MicrosoftTenentId = principalTask.Result.MicrosoftTenentId
                    });
#pragma warning restore 4014
                }
            }

            // Returns 200 with the update result even when IsSuccess is false, so callers must
            // read the body to know whether the update worked.
            return Request.CreateResponse(HttpStatusCode.OK, result.Result);
        }

        /// <summary>
        /// Add Billing Profile
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateModel, Audit("Users", "AddBillingProfile", "userId", "input.UserName")]
        [Route("billing-profiles")]
        public HttpResponseMessage AddBillingProfile(BillingProfileDto input)
        {
            // Stays null unless adding the profile counters throws. The return statements choose
            // between it and resp.
            HttpResponseMessage resultResponseMessage = null;
            // Saves the billing profile. Only an OK response goes on to the counters.
            var resp = InternalAddBillingProfile(input);
            if (resp.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // Add-on profiles skip the counter steps and return resp directly.
                    if (!input.IsAddon)
                    {
                        WorkFlow handyWorkFLow = new WorkFlow();
                        // Both counter calls get 0 as the old billing type. The virtual-machine
                        // step returns a price level through its out parameter, and that value is
                        // passed to the file-storage step. For example, a PriceLevel of 2 in the
                        // request may come back adjusted, and the adjusted value is what file
                        // storage uses.
                        int oldbillingtype = 0;
                        int priceLevel = 0;
                        AddVirtualMachineProfileCount(input.UserId, ConditionalApiUserId, ConditionalApiUserId, oldbillingtype,
                                handyWorkFLow, input.PriceLevel, out priceLevel);

                        AddFileStorageProfileCount(input.UserId, ConditionalApiUserId, ConditionalApiUserId, oldbillingtype,
                                handyWorkFLow, priceLevel);

                    }
                }
                catch (Exception ex)
                {
                    // A failure while adding the counters builds a 400 error response, which the OK
                    // branch returns instead of resp.
                    var newMessage = new HttpResponseMessage(HttpStatusCode.BadRequest)
                    {
                        Content = new StringContent(HttpStatusCode.InternalServerError.ToString(), Encoding.UTF8)
                    };

                    // The error detail travels in a custom header. The body only holds the text of
                    // the 500 status name.
                    newMessage.Headers.Add(CommonConstants.RequestMessage, CommonConstants.ProfileCounterAdditionError);

                    resultResponseMessage = newMessage;
                }


                // The profile may already have been saved when a counter failure turns the result
                // into 400. Nothing here removes it.
                return resultResponseMessage ?? resp;
            }
            else
            {
                // As in AddUser, an ErrorDetail failure becomes a 409 Conflict with a fixed
                // message.
                var errorResponse = ((ObjectContent)resp.Content).Value as ErrorDetail;
                if (errorResponse != null)
                {
                    var err = Increment(errorResponse).ToList();
                    return Request.CreateResponse(HttpStatusCode.Conflict, new ErrorDetail
                    {
                        ErrorCode = (int)HttpStatusCode.Conflict,
                        Message = Constants.ConflictErrorMessage
                    });
                }
            }
            // Reached only for a non-OK response whose body is not an ErrorDetail.
            // resultResponseMessage is still null then, so resp is returned.
            return resultResponseMessage != null ? resultResponseMessage : resp;
        }


        /// <summary>
        /// Update Billing Profile
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Route("billing-profiles/{billingProfileId:int:min(1)}")]
        [HttpPut, Audit("Users", "UpdateBillingProfile", "input.UserId", ""), ValidateModel]
        public HttpResponseMessage UpdateBillingProfile(int billingProfileId, BillingProfileDto input)
        {
            // The route id and the body are passed separately, and the route value is the one
            // handed to the update.
            return InternalUpdateBillingProfileDetail(input, billingProfileId);
        }

        /// <summary>
        /// Active a user billing porfile
        /// </summary>
        /// <param name="billingProfileId"></param>
        /// <returns></returns>
        [Route("billing-profiles/{billingProfileId:int:min(1)}/activate"), Audit("Users", "ActivateBillingProfile", "billingProfileId", "")]
        [HttpPut]
        public HttpResponseMessage ActivateBillingProfile(int billingProfileId)
        {
            // Passing true activates the profile. An ErrorCode of 0 means success, and any other
            // code returns the result object itself as the 400 body.
            var res = _billingServicesTransaction.UpdateBillingProfilebyId(billingProfileId, true, ConditionalApiUserId);
            return res.ErrorCode == 0 ? Request.CreateResponse(HttpStatusCode.OK) :
                Request.CreateErrorResponse(HttpStatusCode.BadRequest, res);
        }

        /// <summary>
        /// Deactive a user billing porfile
        /// </summary>
        /// <param name="billingProfileId"></param>
        /// <returns></returns>
        [Route("billing-profiles/{billingProfileId:int:min(1)}/deactivate"), Audit("Users", "DeactivateBillingProfile", "billingProfileId", "")]
        [HttpPut]
        public HttpResponseMessage DeactivateBillingProfile(int billingProfileId)
        {
            // Same call as ActivateBillingProfile with false, and the same rule that ErrorCode 0
            // means success.
            var res = _billingServicesTransaction.UpdateBillingProfilebyId(billingProfileId, false, ConditionalApiUserId);
            return res.ErrorCode == 0 ? Request.CreateResponse(HttpStatusCode.OK) :
                Request.CreateErrorResponse(HttpStatusCode.BadRequest, res);
        }

        /// <summary>
        /// Set default billing profile
        /// </summary>
        /// <param name="billingProfileId"></param>
        /// <returns></returns>
        [Route("billing-profiles/{billingProfileId:int:min(1)}/default"), Audit("Users", "SetDefaultBillingProfile", "billingProfileId", "")]
        [HttpPut]
        public HttpResponseMessage SetDefaultBillingProfile(int billingProfileId)
        {
            // Marks this profile as the caller's default, with the same ErrorCode-0 success rule.
            var res = _billingServicesTransaction.UpdateDefaultBillingProfile(billingProfileId, ConditionalApiUserId);
            return res.ErrorCode == 0 ? Request.CreateResponse(HttpStatusCode.OK) :
                Request.CreateErrorResponse(HttpStatusCode.BadRequest, res);
        }

        /// <summary>
        /// Get details of billing profile
        /// </summary>
        /// <param name="billingProfileId"></param>
        /// <returns></returns>
        [Route("billing-profiles/{billingProfileId:int:min(1)}", Name = "GetBillingProfileDetails")]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetBillingProfileDetails(int billingProfileId)
        {
            // The route is named GetBillingProfileDetails, so other code can build links to it by
            // that name.
            return InternalGetBillingProfileDetail(billingProfileId);
        }

        /// <summary>
        /// Get all billing profiles of a user
        /// </summary>
        /// <returns></returns>
        [Route("billing-profiles")]
        [ValidateModel]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetAllBillingProfiles([FromUri] BillingProfileSearchDto searchDto)
        {
            // Search values come from the query string because of FromUri, and ValidateModel
            // checks them before the lookup.
            return InternalGetAllBillingProfile(searchDto);
        }

        /// <summary>
        /// Delete a billing profile
        /// </summary>
        /// <param name="billingProfileId"></param>
        /// <returns></returns>
        [Route("billing-profiles/{billingProfileId:int:min(1)}"), Audit("Users", "DeleteBillingProfile", "billingProfileId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteBillingProfile(int billingProfileId)
        {
            // The removal itself happens in InternalDeleteBillingProfileDetail.
            return InternalDeleteBillingProfileDetail(billingProfileId);
        }


        /// <summary>
        /// Enable a user by userId
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        [Route("{userId:int:min(1)}/enable"), Audit("Users", "EnableUser", "userId", "")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage EnableUser(int userId)
        {
            // Enabling sends empty notes, price level 0 and the whitelist-enable constant.
            return UpdateUserStatus(userId, Constants.EnableSubscriber, string.Empty, 0, Constants.SudoerWhitelistEnable);
        }

        /// <summary>
        /// Disable a user by userId and diable option
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        [Route("{userId:int:min(1)}/disable"), Audit("Users", "DisableUser", "userId", "")]
        [HttpPut]
        public HttpResponseMessage DisableUser(int userId, UserDisableOptionDto disableOptionDto)
        {
            // Disabling takes notes and a plan price level from the body. A request without a body
            // leaves disableOptionDto null, and reading Notes then throws.
            return UpdateUserStatus(userId, Constants.DisableSubscriber, disableOptionDto.Notes, disableOptionDto.PlanPriceLevelNo, Constants.SudoerWhitelistDisable);
        }

        /// <summary>
        /// Change password of a user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="userPasswordDto"></param>
        /// <returns></returns>
        [Route("{userId:int:min(0)}/change-password"), Audit("Users", "ChangePassword", "userId", "")]
        [HttpPut, ValidateModel]
        public HttpResponseMessage ChangePassword(int userId, UserChangePasswordDto userPasswordDto)
        {
            // Password rules and the update are handled by InternalChangePassword.
            return InternalChangePassword(userId, userPasswordDto);
        }

        [HttpPut, Route("{userId:int:min(1)}/change-ownership")]
        public HttpResponseMessage ChangeOwnership(int userId)
        {
            // Checks the caller, not the target user. A caller that is missing, has id 0 or is
            // user 1 is rejected, unlike in AddUser, where user 1 is always let through.
            WorkFlow handyWorkFLow = new WorkFlow();
            var userResult = handyWorkFLow.GetAPIUserByIdAsync(ConditionalApiUserId);
            if (userResult.Result.UserDetail == null || userResult.Result.UserDetail.UserId == 0 || userResult.Result.UserDetail.UserId == 1)
            {
                return Request.CreateErrorResponse(HttpStatusCode.NotFound, new ErrorDetail
                {
                    Message = CommonConstants.CheckApiUserId,
                    ErrorCode = (int)HttpStatusCode.NotFound
                });
            }

            var result = handyWorkFLow.GetLoadBalancerByIdAsync((int)userResult.Result.UserDetail.LoadBalancerId);
            // A caller that belongs to an organization must be the default organization of its
            // load balancer. Callers with OrgId 0 skip this check. The rejection is sent as 404
            // with ErrorCode 400.
            if (userResult.Result.UserDetail.OrgId != 0 && (result.Result.DefaultOrganizationId != ConditionalApiUserId && userResult.Result.UserDetail.UserId != 1))
            {
                return Request.CreateErrorResponse(HttpStatusCode.NotFound, new ErrorDetail
                {
                    Message = CommonConstants.InvalidOwnerShip,
                    ErrorCode = (int)HttpStatusCode.BadRequest
                });
            }

            // Ownership moves to userId. The result of the call is not checked, so the action
            // answers 200 once the caller checks pass.
            handyWorkFLow.UpdateDocsOwnerShip(userId);
            return Request.CreateResponse(HttpStatusCode.OK);
        }
        /// <summary>
        /// Get a user
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="addRole">if user list response requires roles specify addRole=true</param>
        /// <returns>all user details based on useId</returns>
        [Route("{userId:int:min(0)}", Name = "GetUserDetails")]
        [Route("{userId:int:min(0)}/{addRole}")]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetUserDetails(int userId, bool addRole = false)
        {
            // Two routes lead here, and the second takes addRole from the path. A null result
            // gives 404.
            UserSubscriber user = _userTransaction.GetUserById(userId, addRole);

            if (user == null)
            {
                return Request.CreateResponse(HttpStatusCode.NotFound, new ErrorDetail
                {
                    Message = Constants.UserIdNotExist,
                    ErrorCode = (int)HttpStatusCode.NotFound
                });
            }
            // Read only for AuthyId in the response.
            var authResult = _userTransaction.GetUserCredentials(userId);

            // Users listed in POWERAPPSID_USERIDS skip the feature and finance lookups, so
            // IsFinanceAdmin stays false for them.
            bool inMFVersion = POWERAPPSID_USERIDS.Contains(userId);
            bool isFinanceAdmin = false;
            if (!inMFVersion)
            {
                // For everyone else, the active flag of the user's feature record decides the
                // flag, and finance admins are then always set to true.
                User_FeatureDto featuresResult = _userTransaction.GetUserFeatureById(userId);
                inMFVersion = featuresResult.FeatureIsActive;

                // This lookup is by the user's email, not by the id.
                var authResults = _userTransaction.GetUserInfoById(user.Email);
                isFinanceAdmin = authResults.IsFinanceAdmin;
                if (isFinanceAdmin)
                {
                    inMFVersion = true;

                }

            }
            // The registration date is formatted in the user's own time zone. DedicatedSite is
            // worked out from the user name, not read from the stored details.
            return Request.CreateResponse(HttpStatusCode.OK, new UserDetailsDto
            {
                UserId = user.UserDetail.UserId,
                OrganizationId = user.UserDetail.OrganizationId,
                FirstName = user.UserDetail.FirstName,
                LastName = user.UserDetail.LastName,
                Email = user.UserDetail.Email,
                City = user.UserDetail.City,
                Phone = user.UserDetail.Phone,
                Roles = user.Roles,
                UserName = user.UserDetail.UserName,
                RegistrationDate = CommonHelper.GetServerShareableDateFormat(user.UserDetail.RegistrationDate, user.UserDetail.TimeZoneValue),
                IsTestAccount = user.UserDetail.IsTestAccount,
                StatusId = user.UserDetail.StatusId,
                IsDemo = user.UserDetail.IsDemo,
                Notes = user.UserDetail.Notes,
                CurrencyId = user.UserDetail.CurrencyId,
                TimeZoneId = user.UserDetail.TimeZoneId,
                DataCenterId = user.UserDetail.DataCenterId,
                IsGoPortalUser = user.UserDetail.IsGoPortalUser,
                IsMicrosoftUser = user.UserDetail.IsMicrosoftUser,
                MicrosoftTenentId = user.UserDetail.MicrosoftTenentId,
                Source = user.UserDetail.Source,
                AuthyId = authResult.AuthyId,
                DedicatedSite = AppConfigHelper.GetDedicatedSiteCreationDetails(user.UserDetail.UserName),
                InVersion = false && inMFVersion,
                OrganizationName = user.UserDetail.OrganizationName,
                WhiteLabel = user.UserDetail.WhiteLabel,
                ExternalUserId = user.UserDetail.ExternalUserId,
                IsFinanceAdmin = isFinanceAdmin
            });
        }

        /// <summary>
        /// Delete or Archive a User
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="advanceDelete"></param>
        /// <returns>based on focefully delete documents of customers</returns>
        [Route("{userId:int:min(1)}"), Audit("Users", "DeleteUser", "userId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteUser(int userId, bool advanceDelete = false)
        {
            // advanceDelete defaults to false when the query string leaves it out. The caller id
            // is passed along with the target.
            return InternalDeleteUser(userId, ConditionalApiUserId, advanceDelete);
        }

        /// <summary>
        /// Check is user name available
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        [Route("user-names/{userName}")]
        [HttpGet]
        public HttpResponseMessage IsLoginNameAvailable(string userName)
        {
            // Trim end spaces in username before proceed forword
            userName = userName.TrimEnd();

            // Only trailing spaces are removed above, so a name with leading spaces is checked as
            // it stands. The answer is 200 with true or 409 with false.
            var isAvailable = _userTransaction.IsLoginNameAvailable(userName);
            if (isAvailable)
                return Request.CreateResponse(HttpStatusCode.OK, isAvailable);

            return Request.CreateResponse(HttpStatusCode.Conflict, isAvailable);
        }

        /// <summary>
        /// Get all users
        /// </summary>
        /// <returns></returns>
        [Route("")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetAllUsers([FromUri] UsersSearchDto searchDto)
        {
            // The caller is looked up by the signed-in identity name.
            UserLoginInfo UserInfo = _userTransaction.GetUserInfoById(User.Identity.Name);
            // For the FreeMarkOne role, the caller's own id is always placed first in the filter,
            // and the requested ids follow without repeating it. Example: caller 5 asking for [3,
            // 5, 8] becomes [5, 3, 8], and no ids at all becomes [5].
            if (UserInfo.RoleId == (int)HCCommonConstants.Roles.FreeMarkOne)
            {
                List<int> Ids = new List<int>();
                Ids.Add(UserInfo.UserId);
                if (searchDto.UserIds != null)
                {
                    searchDto.UserIds.ForEach(use =>
                    {
                        if (use != UserInfo.UserId)
                            Ids.Add(use);
                    });
                }
                searchDto.UserIds = Ids;
            }
            return InternalGetAll(searchDto);
        }

        [Route("{userId:int:min(0)}/billing-detail", Name = "GetUserBillingDetails")]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetUserBillingDetails(int userId)
        {
            // Reads the billing detail that is chosen by option for this user.
            return InternalGetBillingProfileDetailByOption(userId);
        }





        /// <summary>
        /// Get User Billing config
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        [Route("{userId:int:min(0)}/billing-settings", Name = "GetUserBillingSettings")]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetUserBillingSettings(int userId)
        {
            // Each stored config keeps only its remaining credit, and its usage type is cast to
            // the resource-type enum.
            List<BillingConfigDto> billingConfigs = _billingConfigTransaction.GetUserBillingConfigs(userId).Select(x => new BillingConfigDto
            {
                CreditRemaining = x.CreditRemaining,
                BillingProductUsageType = (CommonConstants.TierResoureTypeText)x.BillingProductUsageType,
            }).ToList();
            // Example: credits of 10, 0 and 5 give a CreditCurrent of 15 and a CreditCurrentCount
            // of 2, because only positive credits are counted.
            decimal creditLimitOn = billingConfigs.Sum(x => x.CreditRemaining);
            return Request.CreateResponse(HttpStatusCode.OK, new UserBillingSettingsDto
            {
                CreditCurrent = creditLimitOn,
                CreditCurrentCount = billingConfigs.Count(x => x.CreditRemaining > 0),
                ExpirationSetting = _billingConfigTransaction.GetUserExpirationSetting(userId),
                PurchaseLimitSetting = _billingConfigTransaction.GetUserPurchaseLimitSetting(userId),
                Configs = billingConfigs
            });
        }

        /// <summary>
        /// Get User Billing config
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        [Route("{userId:int:min(0)}/user-billing-config", Name = "GetUserBillingConfig")]
        [AllowDefaulter]
        [HttpGet]
        public HttpResponseMessage GetUserBillingConfig(int userId)
        {
            // Always answers 400 with the invalid-request header and a fixed message, whatever
            // userId is.
            var resultResponseMessage = new HttpResponseMessage(HttpStatusCode.BadRequest);

            resultResponseMessage.Headers.Add(CommonConstants.RequestMessage, CommonConstants.InvalidRequestMessage);
            resultResponseMessage.Content = new ObjectContent(typeof(string), CommonConstants.GetUserLinkedToBillingProfile, new JsonMediaTypeFormatter());

            return resultResponseMessage;
        }




        [Route("{userId:int:min(0)}/purchase-limit", Name = "GetUserPurchaseLimit")]
        [HttpGet]
        public HttpResponseMessage GetUserPurchaseLimit(int userId)
        {
            // Same fixed 400 answer as GetUserBillingConfig, and userId is not used.
            var resultResponseMessage = new HttpResponseMessage(HttpStatusCode.BadRequest);

            resultResponseMessage.Headers.Add(CommonConstants.RequestMessage, CommonConstants.InvalidRequestMessage);
            resultResponseMessage.Content = new ObjectContent(typeof(string), CommonConstants.GetUserLinkedToBillingProfile, new JsonMediaTypeFormatter());

            return resultResponseMessage;
        }


        /// <summary>
        /// Add new User credit
        /// </summary>
        /// <returns></returns>
        [Route("{userId:int:min(1)}/user-billing-config", Name = "UpdateUserBillingConfig"), Audit("Users", "UpdateUserBillingConfig", "userId", "")]
        [HttpPut]
        public HttpResponseMessage UpdateUserBillingConfig(int userId, UserBillingCreditDto userBillingConfig)
        {
            // Same fixed 400 answer, and the body and userId are not used.
            var resultResponseMessage = new HttpResponseMessage(HttpStatusCode.BadRequest);

            resultResponseMessage.Headers.Add(CommonConstants.RequestMessage, CommonConstants.InvalidRequestMessage);
            resultResponseMessage.Content = new ObjectContent(typeof(string), CommonConstants.GetUserLinkedToBillingProfile, new JsonMediaTypeFormatter());

            return resultResponseMessage;
        }

        [Route("{userId:int:min(1)}/resumebillingcycle")]
        [AllowDefaulter]
        [HttpPost, Audit("billingConfig", "ResumeBillingCycle", "userId", ""), ValidateModel]
        public HttpResponseMessage ResumeBillingCycle(int userId)
        {
            // The result is not checked, so the action answers 200 whenever the call does not
            // throw.
            _billingConfigTransaction.ResumeBillingCyclebyUserId(userId, ConditionalApiUserId);
            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Get storage summary report
        /// </summary>
        /// <returns></returns>
        [Route("summary/{statstype}")]
        [HttpGet]
        public HttpResponseMessage GetAllStats(string statstype = "Users-Customers")
        {
            // The stats type string is passed through unchanged to InternalGetAllStats.
            return InternalGetAllStats(statstype: statstype);
        }

        /// <summary>
        /// Fetch user record from database against user name
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        [Route("passwords/{userName}/request")]
        [AllowAnonymous]
        [HttpGet]
        public HttpResponseMessage ReterievePassword(string userName)
        {
            // An unknown name gives 404 with a plain-text body and a reason header, not an
            // ErrorDetail.
            var user = _userTransaction.SearchUserDetail(userName);

            if (user == null || user.UserId == 0)
            {
                var httpResponseResult = new HttpResponseMessage(HttpStatusCode.NotFound)
                {
                    Content = new StringContent(Constants.RetrieveNotFoundMessage, Encoding.UTF8)
                };

                httpResponseResult.Headers.Add(CommonConstants.ReasonPhrase, ErrorMessages.UserNameOrEmailNotFound);
                return httpResponseResult;
            }

            // Account managers get the same success body as the end of this method, but no email
            // is sent.
            if (user.RoleId == (int)HCCommonConstants.Roles.AccountManager) // Don't send email to AM users
            {
                return Request.CreateResponse(HttpStatusCode.OK, new
                {
                    ActiveDuration = Constants.SavedRecordsPasswordActiveDurationMinutes,
                    LockoutTime = Constants.EmailLockoutAttepmtsTimeLimitMinutes
                });
            }

            // A CreatedDate of DateTime.MinValue means no hash has been saved yet, and then the
            // lockout test is skipped.
            var savedUser = _emailHelperTransaction.GetConfirmationHashUsingUserId(user.UserId);

            if (savedUser.CreatedDate != DateTime.MinValue)
            {
                // Example with a 10-minute limit: a hash created 4 minutes ago with AttemptsCount
                // 1 blocks the request, while one created 12 minutes ago, or one with 0 attempts,
                // does not.
                if (((DateTime.UtcNow - savedUser.CreatedDate).TotalMinutes < Constants.EmailLockoutAttepmtsTimeLimitMinutes) && savedUser.AttemptsCount != 0)
                {
                    var requestMessage = new HttpResponseMessage(HttpStatusCode.BadRequest)
                    {
                        Content = new StringContent(Constants.RetrievePasswordRequestExceedMessage, Encoding.UTF8)
                    };

                    requestMessage.Headers.Add(CommonConstants.RequestMessage, ErrorMessages.SpamProcessDetected);
                    return requestMessage;
                }
            }

            // Any unknown attempts also block the request. This 400 has only the header and no
            // body.
            if (_emailHelperTransaction.IsUnknownAttemptCountGreaterThanZero(user.UserId))
            {
                var requestMessage = new HttpResponseMessage(HttpStatusCode.BadRequest);
                requestMessage.Headers.Add(CommonConstants.RequestMessage, ErrorMessages.SpamProcessDetected);
                return requestMessage;
            }

            // Inactive users get a JSON ErrorDetail plus the same message in a reason header. The
            // message is the same whether or not the status is DisableSubscriber.
            if (!user.IsActiveUser)
            {
                var errorMessage = "Your account is currently disabled. Please contact your system administrator.";
                if (user.StatusId == Constants.DisableSubscriber)
                {
                    errorMessage = "Your account is currently disabled. Please contact your system administrator.";
                }

                var response = new HttpResponseMessage(HttpStatusCode.BadRequest)
                {
                    Content = new ObjectContent(typeof(ErrorDetail), new ErrorDetail()
                    {
                        ErrorCode = 3276,
                        Message = errorMessage
                    }, WorkFlowConstants.DefaultJsonMediaTypeFormatter)
                };

                response.Headers.Add(CommonConstants.ReasonPhrase, errorMessage);
                return response;
            }

            // Sends the confirmation hash only after every check above has passed.
            _emailHelperTransaction.SendUserConformationHashCode(user);

            // The body tells the client how long the hash stays valid and how long the lockout
            // lasts.
            return Request.CreateResponse(HttpStatusCode.OK, new
            {
                ActiveDuration = Constants.SavedRecordsPasswordActiveDurationMinutes,
                LockoutTime = Constants.EmailLockoutAttepmtsTimeLimitMinutes
            });
        }

        /// <summary>
        /// Fetch record from database against hash
        /// </summary>
        /// <param name="confirmationHash"></param>
        /// <returns></returns>
        [Route("passwords/{confirmationHash}/confirm"), Audit("Users", "SendPasswordConfirm", "confirmationHash", "")]
        [AllowAnonymous]
        [HttpGet]
        public HttpResponseMessage SendPasswordConfirm(string confirmationHash)
        {
            // A null UUID or a UserId of 0 means the hash is unknown, which gives 404.
            var savedUser = _emailHelperTransaction.GetConfirmationHashUsingUUID(confirmationHash);

            if (savedUser.UUID == null || savedUser.UserId == 0)
            {
                var httpResponseResult = new HttpResponseMessage(HttpStatusCode.NotFound)
                {
                    Content = new StringContent(Constants.RetrieveNotFoundMessage, Encoding.UTF8)
                };

                httpResponseResult.Headers.Add(CommonConstants.ReasonPhrase, ErrorMessages.UuidNotExist);
                return httpResponseResult;
            }

            // Example with a 30-minute validity: a hash created 31 minutes ago is deleted and
            // answered with 404 and the expiry message.
            if ((DateTime.UtcNow - savedUser.CreatedDate).TotalMinutes > Constants.SavedRecordsPasswordActiveDurationMinutes)
            {
                var timeDiff = (DateTime.UtcNow - savedUser.CreatedDate).TotalMinutes;
                _emailHelperTransaction.DeleteConfirmationHash(confirmationHash);

                var httpResponseResult = new HttpResponseMessage(HttpStatusCode.NotFound)
                {
                    Content = new StringContent(Constants.PasswordExpiryMessage, Encoding.UTF8)
                };

                httpResponseResult.Headers.Add(CommonConstants.ReasonPhrase, ErrorMessages.PasswordExpiry);
                return httpResponseResult;
            }
            // If the user cannot be loaded, the status check is skipped and the reset email is
            // still sent.
            var userInfo = _userTransaction.GetUserById(savedUser.UserId);
            if (userInfo != null)
            {
                // Users that are not active get 404, and their hash is not deleted.
                if (userInfo.UserDetail.StatusId != CommonConstants.ActiveSubscriber)
                {
                    return Request.CreateResponse(HttpStatusCode.NotFound, new ErrorDetail
                    {
                        Message = Constants.UserIsInactive,
                        ErrorCode = (int)HttpStatusCode.NotFound
                    });
                }
            }
            // The email is sent before the hash is deleted, so each hash leads to at most one
            // reset email.
            _emailHelperTransaction.SendResetPasswordEmail(savedUser);

            _emailHelperTransaction.DeleteConfirmationHash(confirmationHash);

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        /// <summary>
        /// Sends user password to user_panel username
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        [Route("passwords/{userName}")]
        [HttpPost]
        public HttpResponseMessage SendPasswordToUser(string userName)
        {
            // Sending is handled by InternalSendPasswordToUser for the given user name.
            return InternalSendPasswordToUser(userName);
        }

        /// <summary>
        /// update deviceId & TFA based on work
        /// </summary>
        /// <param name="userDevice"></param>
        /// <returns></returns>
        [Route("device-signin"), Audit("Users", "UpdateUserDeviceId", "", "userDevice.DeviceId")]
		[ValidateModel]
		[HttpPut]
		public HttpResponseMessage UpdateUserDeviceId([FromUri] UserDeviceDto userDevice)
		{
			// Updates the caller's own device, never another user's. Success is only an ErrorCode
			// equal to 202 Accepted; anything else, null included, returns the result as a 400
			// body.
			var response = _userTransaction.UpdateUserDeviceId(ConditionalApiUserId, userDevice.DeviceId, userDevice.Is2FAOn);
			if (response.ErrorCode != (int?)HttpStatusCode.Accepted)
			{
				return Request.CreateErrorResponse(HttpStatusCode.BadRequest, response);
			}
			return Request.CreateResponse(HttpStatusCode.OK);
		}

		/// <summary>
		/// Delete user device Id
		/// </summary>
		/// <param name="deviceId"></param>
		/// <returns></returns>
		[Route("device-signin"), Audit("Users", "DeleteUserDeviceId", "", "deviceId")]
		[HttpDelete]
		public HttpResponseMessage DeleteUserDeviceId(string deviceId)
		{
			// Uses the same Accepted-means-success rule as UpdateUserDeviceId, and again only for
			// the caller's devices.
			var response = _userTransaction.DeleteUserDeviceId(ConditionalApiUserId, deviceId);
			return response.ErrorCode == (int?)HttpStatusCode.Accepted ? Request.CreateResponse(HttpStatusCode.OK) :
				Request.CreateErrorResponse(HttpStatusCode.BadRequest, response);
		}

		/// <summary>
		/// Get all user devices based on useId
		/// </summary>
		/// <returns></returns>
		[Route("user-devices"), HttpGet]
		public HttpResponseMessage GetAllUserDevices()
		{
			// The devices are the caller's, and each creation date is formatted in that device's own
			// time zone.
			return Request.CreateResponse(HttpStatusCode.OK, _userTransaction.GetUserDevicesById(ConditionalApiUserId).Select(x => new
			{
				Id = x.Id,
				DeviceId = x.DeviceId,
				Is2FAOn = x.Is2FAOn,
				CreationDate = CommonHelper.GetServerShareableDateFormat(x.CreatedDate, x.TimeZoneValue)
			}));
		}

		/// <summary>
		/// Uses the same test as the lockout check in ReterievePassword. It returns true only when
		/// a hash exists, was created within the lockout limit, and has a non-zero attempt count.
		/// </summary>
		private bool IsPasswordExpired(int userId)
        {
            var savedUser = _emailHelperTransaction.GetConfirmationHashUsingUserId(userId);

            if(savedUser.CreatedDate != DateTime.MinValue)
            {
                if (((DateTime.UtcNow - savedUser.CreatedDate).TotalMinutes < Constants.EmailLockoutAttepmtsTimeLimitMinutes) && savedUser.AttemptsCount != 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
