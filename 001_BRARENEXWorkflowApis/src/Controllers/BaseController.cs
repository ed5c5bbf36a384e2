namespace BRARENEX.Workflow.Apis.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Workflow.Apis.Core;
    using BRARENEX.Common.Constants.DataInput;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.Skype;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Newtonsoft.Json;
    using System.Net.Http.Headers;
    using System.Security.Principal;
    using System.Threading;
    using BRARENEX.Common.Constants;
    using BRARENEX.Common.Helpers;
    using BRARENEX.Provisioning.Contracts;
    using BRARENEX.Workflow.Apis.Models.Report;
    using LicenseServer;

    /// <summary>
    /// Base of every API controller: the caller context that ValidateRights fills, and the common responses.
    /// </summary>
    public abstract class BaseController : ApiController
    {
        #region Caller context

        /// <summary>
        /// The signed-in caller, or null on an anonymous request without a valid token.
        /// </summary>
        public UserDetailDto UserDetail { get; set; }

        /// <summary>
        /// The caller's user id (0 when anonymous): the owner, creator or modifier that the actions pass on.
        /// </summary>
        public int ConditionalApiUserId => UserDetail?.UserId ?? 0;

        #endregion

        #region Responses

        /// <summary>
        /// A response with the status and no body.
        /// </summary>
        protected HttpResponseMessage HandleResposne(HttpStatusCode statusCode)
        {
            return Request.CreateResponse(statusCode);
        }

        /// <summary>
        /// A response with the status and the value as its body.
        /// </summary>
        protected HttpResponseMessage HandleResposne(HttpStatusCode statusCode, object value)
        {
            return Request.CreateResponse(statusCode, value);
        }

        /// <summary>
        /// A 404 response, with the message when one is given.
        /// </summary>
        protected HttpResponseMessage HandleNotFoundResponse(string message = null)
        {
            return message == null
                ? Request.CreateResponse(HttpStatusCode.NotFound)
                : Request.CreateErrorResponse(HttpStatusCode.NotFound, message);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The base of a controller that hands nothing over.
        /// </summary>
        protected BaseController()
        {
        }

        /// <summary>
        /// The base of DomainRegistrationController, which hands over its registration and permission transactions.
        /// </summary>
        protected BaseController(IDomainRegistrationTransaction domainRegistrationTransaction, IUserPermissionsTransaction userPermTransaction)
        {
        }

        #endregion

        #region Caller under other names

        /// <summary>
        /// The caller's details (UserDetail); their ApiUserId is the caller's user id.
        /// </summary>
        public UserDetailDto UserDetails => UserDetail;

        /// <summary>
        /// The caller as a principal (login name as the identity, and user id), or null on an anonymous request.
        /// </summary>
        public ApiUserPrincipal ApiUser => User as ApiUserPrincipal;

        /// <summary>
        /// The caller's details (UserDetail), as the area controllers name them.
        /// </summary>
        public UserDetailDto ApiUserInfo => UserDetail;

        /// <summary>
        /// The caller's details (UserDetail), as the automated services pass them on.
        /// </summary>
        public UserDetailDto ApiUserInformation => UserDetail;

        /// <summary>
        /// The caller's details (UserDetail): LoginUserId is the caller's user id.
        /// </summary>
        public UserDetailDto ApiContext => UserDetail;

        /// <summary>
        /// The caller's details (UserDetail), as the reports read them.
        /// </summary>
        protected UserDetailDto apiContext => UserDetail;

        /// <summary>
        /// ConditionalApiUserId, as the reports name it.
        /// </summary>
        protected int conditionalApiUserId => ConditionalApiUserId;

        /// <summary>
        /// The real caller's user id, beside ConditionalApiUserId.
        /// </summary>
        public int OriginalApiUserId => UserDetail?.UserId ?? 0;

        #endregion

        #region Users

        /// <summary>
        /// The users that count as in the MF version outright: the ids in appSettings "PowerAppsIdUserIds" (comma-separated).
        /// </summary>
        protected static readonly List<int> POWERAPPSID_USERIDS = (ConfigurationManager.AppSettings["PowerAppsIdUserIds"] ?? string.Empty)
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();

        #endregion

        #region Websites

        /// <summary>
        /// The caller's details (UserDetail), as the website notices pass them on.
        /// </summary>
        protected UserDetailDto _apiUserInfo => UserDetail;

        /// <summary>
        /// The caller's name and what a user may manage.
        /// </summary>
        protected VarGeneral varGeneral => new VarGeneral(UserDetail);

        /// <summary>
        /// The number of characters of the text that are not ASCII letters or digits.
        /// </summary>
        protected static int CharLengthOtherThanAlphaNumeric(string text)
        {
            return text.Count(c => !(c < 128 && char.IsLetterOrDigit(c)));
        }

        /// <summary>
        /// How a server's management password is given: the recorded hash type, "Clear" when none is recorded.
        /// </summary>
        protected static string DeterminePasswordHash(string passwordHashTypeInfo)
        {
            return string.IsNullOrEmpty(passwordHashTypeInfo) ? "Clear" : passwordHashTypeInfo;
        }

        /// <summary>
        /// The user's name and contact, or null.
        /// </summary>
        protected UserV ViewCustomer(int ownerId)
        {
            return Service<IUserTransaction>().GetUser(ownerId);
        }

        /// <summary>
        /// The user that owns the website of the system user, or -1.
        /// </summary>
        protected int GetOwnerByWebsiteWithSysUserName(string sysUserName)
        {
            return Service<IWebsitesTransaction>().GetOwnerByWebsiteWithSysUserName(sysUserName);
        }

        private T Service<T>()
        {
            return (T)Request.GetDependencyScope().GetService(typeof(T));
        }

        #endregion

        #region Office 365 and Azure

        /// <summary>
        /// The owner whose records the caller works on: the caller's owner, or the caller itself when it has none.
        /// </summary>
        protected int OwnerOrDefualt()
        {
            return UserDetail != null && UserDetail.OwnerId > 0 ? UserDetail.OwnerId : ConditionalApiUserId;
        }

        /// <summary>
        /// The signed-in (provider) user's id.
        /// </summary>
        protected int ProviderUserId => ConditionalApiUserId;

        /// <summary>
        /// The caller's bearer token.
        /// </summary>
        protected string AccessToken => Request?.Headers.Authorization?.Parameter;

        /// <summary>
        /// Whether the caller's role has a permission that the test accepts.
        /// </summary>
        protected bool CheckRoleMappings(Func<RoleMapping, bool> test)
        {
            return UserDetail != null && Service<IUserPermissionsTransaction>().GetRoleMappings(UserDetail.RoleId).Any(test);
        }

        /// <summary>
        /// A 403 response: the caller's role lacks the permission.
        /// </summary>
        protected HttpResponseMessage ReturnUnathorisedRequest()
        {
            return Request.CreateErrorResponse(HttpStatusCode.Forbidden, "The role has no permission for this action.");
        }

        /// <summary>
        /// A 400 response with the message.
        /// </summary>
        protected HttpResponseMessage BadRequestResponse(string message)
        {
            return Request.CreateErrorResponse(HttpStatusCode.BadRequest, message);
        }

        /// <summary>
        /// A 400 response: the request carries no data.
        /// </summary>
        protected HttpResponseMessage NullDataResponse()
        {
            return BadRequestResponse("The request carries no data.");
        }

        /// <summary>
        /// A 200 response with the data.
        /// </summary>
        protected HttpResponseMessage RequestSuccessfulResponse(object data)
        {
            return Respond(HttpStatusCode.OK, "The request was successful.", data);
        }

        /// <summary>
        /// Runs the action; a refusal or failure it throws is answered as Perform* answer it.
        /// </summary>
        protected HttpResponseMessage RequestValidationHelper(Func<HttpResponseMessage> action)
        {
            try
            {
                return action();
            }
            catch (Exception ex)
            {
                return Request.CreateErrorResponse(StatusOf(ex, out var message), message);
            }
        }

        /// <summary>
        /// Writes the exception to the trace.
        /// </summary>
        protected void LogException(Exception ex)
        {
            System.Diagnostics.Trace.TraceError(GetType().Name + ": " + ex);
        }

        /// <summary>
        /// Runs the read with the paging transaction and the caller's id. A (count, rows, metadata) tuple is answered as a page,
        /// a (status, message, data) tuple with its status and message, any other result as the data; wrap false answers the data alone.
        /// </summary>
        protected HttpResponseMessage PerformGetAction<TResult>(bool wrap, string message, Func<IPagingTransaction, int, TResult> read)
        {
            return RequestValidationHelper(() =>
            {
                var result = read(Service<IPagingTransaction>(), ConditionalApiUserId);
                var items = TupleItems(result);
                if (items?[0] is HttpStatusCode status)
                {
                    return Respond(status, (string)items[1], items[2]);
                }

                var body = items?[0] is long count
                    ? new Models.Shared.ApiResponseDto { Message = message, TotalRecords = count, Data = items[1], MetaData = items[2] }
                    : new Models.Shared.ApiResponseDto { Message = message, Data = result };
                return Request.CreateResponse(HttpStatusCode.OK, wrap ? body : body.Data);
            });
        }

        /// <summary>
        /// Runs the action; its (status, message, data) is the answer.
        /// </summary>
        protected HttpResponseMessage PerformActionTransaction(HttpStatusCode statusCode, string message, Func<IPagingTransaction, int, Tuple<HttpStatusCode, string, object>> action)
        {
            return RequestValidationHelper(() =>
            {
                var result = action(Service<IPagingTransaction>(), ConditionalApiUserId);
                return Respond(result?.Item1 ?? statusCode, result?.Item2 ?? message, result?.Item3);
            });
        }

        /// <summary>
        /// Runs the action; the status and message are the answer.
        /// </summary>
        protected HttpResponseMessage PerformActionTransaction(HttpStatusCode statusCode, string message, Action<IPagingTransaction, int> action)
        {
            return RequestValidationHelper(() =>
            {
                action(Service<IPagingTransaction>(), ConditionalApiUserId);
                return Respond(statusCode, message, null);
            });
        }

        /// <summary>
        /// Runs the action: the status, message and its result, or the refusal's or failure's status and message.
        /// </summary>
        protected Tuple<HttpStatusCode, string, TResult> PerformActionTransaction<TResult>(HttpStatusCode statusCode, string message, Func<IPagingTransaction, int, TResult> action)
        {
            try
            {
                return Tuple.Create(statusCode, message, action(Service<IPagingTransaction>(), ConditionalApiUserId));
            }
            catch (Exception ex)
            {
                return Tuple.Create(StatusOf(ex, out var error), error, default(TResult));
            }
        }

        /// <summary>
        /// Runs the update; 200 with the message.
        /// </summary>
        protected HttpResponseMessage PerformUpdateActionTransaction(string message, Action<IPagingTransaction, int> action)
        {
            return PerformActionTransaction(HttpStatusCode.OK, message, action);
        }

        /// <summary>
        /// Runs the delete; 200 with the message.
        /// </summary>
        protected HttpResponseMessage PerformDeleteActionTransaction(string message, Action<IPagingTransaction, int> action)
        {
            return PerformActionTransaction(HttpStatusCode.OK, message, action);
        }

        private HttpResponseMessage Respond(HttpStatusCode statusCode, string message, object data)
        {
            return statusCode == HttpStatusCode.NoContent
                ? Request.CreateResponse(statusCode)
                : Request.CreateResponse(statusCode, new Models.Shared.ApiResponseDto { Message = message, Data = data });
        }

        private HttpStatusCode StatusOf(Exception ex, out string message)
        {
            message = ex.Message;
            if (ex is KeyNotFoundException)
            {
                return HttpStatusCode.NotFound;
            }

            if (ex is UnauthorizedAccessException)
            {
                return HttpStatusCode.Forbidden;
            }

            if (ex is ArgumentException || ex is System.ComponentModel.DataAnnotations.ValidationException)
            {
                return HttpStatusCode.BadRequest;
            }

            LogException(ex);
            message = Resources.ErrorMessages.InternalServerError;
            return HttpStatusCode.InternalServerError;
        }

        private static object[] TupleItems(object value)
        {
            var type = value?.GetType();
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Tuple<,,>)
                ? new[] { type.GetProperty("Item1").GetValue(value), type.GetProperty("Item2").GetValue(value), type.GetProperty("Item3").GetValue(value) }
                : null;
        }

        #endregion

        #region Skype, Rbx and automated services

        /// <summary>
        /// Runs the work and answers its outcome: the data with 200, or the message with the outcome's status;
        /// an exception is answered by ExceptionResponse.
        /// </summary>
        protected HttpResponseMessage GenerateResponse(Func<ResponseDto> work)
        {
            return ExceptionWrapper(() =>
            {
                var outcome = work();
                return outcome.Outcome == ApiOutcomeCodes.OK
                    ? Request.CreateResponse(HttpStatusCode.OK, outcome.Data)
                    : Request.CreateErrorResponse((HttpStatusCode)outcome.Outcome, outcome.Message);
            });
        }

        /// <summary>
        /// Runs the action's work; an exception is answered by ExceptionResponse.
        /// </summary>
        protected HttpResponseMessage ExceptionWrapper(Func<HttpResponseMessage> work)
        {
            try
            {
                return work();
            }
            catch (Exception ex)
            {
                return ExceptionResponse(ex);
            }
        }

        /// <summary>
        /// Runs the work and answers its value with 200; an exception is answered by ExceptionResponse.
        /// </summary>
        protected HttpResponseMessage ExceptionWrapper<T>(Func<T> work)
        {
            return ExceptionWrapper(() => Request.CreateResponse(HttpStatusCode.OK, work()));
        }

        /// <summary>
        /// A 500 response with the exception's message.
        /// </summary>
        protected HttpResponseMessage ExceptionResponse(Exception ex)
        {
            return Request.CreateErrorResponse(HttpStatusCode.InternalServerError, ex.Message);
        }

        /// <summary>
        /// An error response with the status and message.
        /// </summary>
        protected HttpResponseMessage CreateErrorResponse(HttpStatusCode statusCode, string message)
        {
            return Request.CreateErrorResponse(statusCode, message);
        }

        /// <summary>
        /// A 409 response: the value of the field is already used.
        /// </summary>
        protected HttpResponseMessage NotUniqueResponse(string key, string value)
        {
            return Request.CreateErrorResponse(HttpStatusCode.Conflict, string.Format(MessageKeys.NotUnique, key, value));
        }

        /// <summary>
        /// A 201 response with the new queue's id and its address (route GetSkypeQueueDetails).
        /// </summary>
        protected HttpResponseMessage CreateSkypeQueueResponse(int skypeQueueId)
        {
            var response = Request.CreateResponse(HttpStatusCode.Created, skypeQueueId);
            response.Headers.Location = new Uri(Url.Link("GetSkypeQueueDetails", new { skypeResponseQueueId = skypeQueueId }));
            return response;
        }

        /// <summary>
        /// The rows of a bulk Skype users source as JSON.
        /// </summary>
        protected static string SerializeSkypeBulkUsersListDto(IEnumerable<SkypeBulkUsersListDto> users)
        {
            return JsonConvert.SerializeObject(users);
        }

        #endregion

        #region Exchange

        /// <summary>
        /// A response with the envelope as its body and its StatusCode as the status.
        /// </summary>
        protected HttpResponseMessage GetResponse(object envelope)
        {
            return Request.CreateResponse((HttpStatusCode)envelope.GetType().GetProperty("StatusCode").GetValue(envelope), envelope);
        }

        /// <summary>
        /// The caller's user id from the bearer token (ConditionalApiUserId).
        /// </summary>
        protected int GetApiUserIdFromToken()
        {
            return ConditionalApiUserId;
        }

        #endregion
    

        #region Billing, reports and marketplace

        /// <summary>
        /// The base of MarketplaceController, which hands over the caller context of its thread.
        /// </summary>
        protected BaseController(IPrincipal userContext)
        {
        }

        /// <summary>
        /// The caller context of the thread (the principal ValidateRights sets).
        /// </summary>
        protected static IPrincipal UserContext => Thread.CurrentPrincipal;

        /// <summary>
        /// Whether the user, or the owner it acts for in billing, has unpaid dues.
        /// </summary>
        protected bool CheckForDefaulter(int userId)
        {
            var users = Service<IUserTransaction>();
            return users.GetDetailsById(userId)?.IsDefaulter == true || users.GetDetailsById(Service<IUserPermissionsTransaction>().GetOwnerId(userId))?.IsDefaulter == true;
        }

        /// <summary>
        /// Whether the licence allows white-labelled (private brand) reports; the key server decides.
        /// </summary>
        protected bool IsPrivateBrandAssigned => IsLicensed("PrivateBrand");

        /// <summary>
        /// Whether the licence allows custom reports; the key server decides.
        /// </summary>
        protected bool IsCustomReportAllowed => IsLicensed("CustomReports");

        /// <summary>
        /// Whether the licence allows automation reports; the key server decides.
        /// </summary>
        protected bool IsAutomationReportsAllowed => IsLicensed("AutomationReports");

        /// <summary>
        /// Whether the account the caller acts for bills its users (its billing switch is on).
        /// </summary>
        protected bool IsBillableUser => Service<IBillingConfigTransaction>().GetBillingConfig(ConditionalApiUserId, false, out _).BillingEnabled;

        /// <summary>
        /// The order a search asks for: "column asc" or "column desc"; null when it names no column.
        /// </summary>
        protected string GetSortExpression(SortedSearchDto search)
        {
            return string.IsNullOrWhiteSpace(search?.SortColumn) ? null
                : search.SortColumn + (string.Equals(search.SortOrder, "desc", StringComparison.OrdinalIgnoreCase) ? " desc" : " asc");
        }

        /// <summary>
        /// A 200 response with the file as an attachment (PDF, else XLSX, by the name's extension).
        /// </summary>
        protected HttpResponseMessage ReturnFileContent(Base64FileDto file)
        {
            var response = Request.CreateResponse(HttpStatusCode.OK);
            response.Content = new ByteArrayContent(Convert.FromBase64String(file.Base64FileContent));
            response.Content.Headers.ContentType = new MediaTypeHeaderValue(file.filename.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)
                ? "application/pdf" : "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = file.filename };
            return response;
        }

        /// <summary>
        /// The kind of web server the panel drives (appSettings "WebServerType"; nginx when not set).
        /// </summary>
        protected static ServerType WebServerType => (ServerType)Enum.Parse(typeof(ServerType), ConfigHelper.GetString("WebServerType") ?? nameof(ServerType.Nginx), true);

        /// <summary>
        /// The caller's domain: its customer name and the folder of its sites under /home.
        /// </summary>
        protected string DomainName => UserDetail?.DomainName;

        /// <summary>
        /// The suffix of the marketplace tokens the panel generates (appSettings "AvailableTokenValue").
        /// </summary>
        protected static string AvailableTokenValue => ConfigHelper.GetString("AvailableTokenValue");

        /// <summary>
        /// Calls the key/licence server with the endpoint's body: its answer, or its refusal.
        /// </summary>
        protected static APIResult<T> InternalApi<T>(RestServices.Endpoint endpoint)
        {
            return CallKeyServer<T>(endpoint, endpoint.Body, null);
        }

        /// <summary>
        /// Calls the key/licence server with the body: its answer, or its refusal.
        /// </summary>
        protected static APIResult<TResult> InternalApi<TResult, TBody>(RestServices.Endpoint endpoint, TBody body)
        {
            return CallKeyServer<TResult>(endpoint, JsonConvert.SerializeObject(body), null);
        }

        /// <summary>
        /// Calls the key/licence server with the body, adding its refusal to the messages.
        /// </summary>
        protected static APIResult<TResult> InternalApi<TResult, TBody>(RestServices.Endpoint endpoint, TBody body, ListAPIResult<string> messages)
        {
            return CallKeyServer<TResult>(endpoint, JsonConvert.SerializeObject(body), messages);
        }

        private static APIResult<T> CallKeyServer<T>(RestServices.Endpoint endpoint, string body, ListAPIResult<string> messages)
        {
            var answer = KeyServer.Send(endpoint.Method, endpoint.Url, body);
            if (!answer.Accepted)
            {
                messages?.Messages.Add(answer.Message);
                return new APIResult<T> { Message = answer.Message };
            }

            return new APIResult<T> { IsSuccess = true, Data = JsonConvert.DeserializeObject<T>(answer.Body) };
        }

        private static bool IsLicensed(string feature)
        {
            return InternalApi<bool>(EndpointServices.CheckLicenseFeature(feature)).Data;
        }

        #endregion
    }
}
