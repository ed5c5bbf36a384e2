namespace BRARENEX.Workflow.Apis.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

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
        protected int _providerUserIdHeaderKey => ConditionalApiUserId;

        /// <summary>
        /// The caller's bearer token.
        /// </summary>
        protected string AccessToken => Request?.Headers.Authorization?.Parameter;

        /// <summary>
        /// Whether the caller's role has a permission that the test accepts.
        /// </summary>
        protected bool CheckRoleMappings(Func<RoleMapping, bool> test)
        {
            return UserDetail != null && TransactionOf<IUserPermissionsTransaction>().GetRoleMappings(UserDetail.RoleId).Any(test);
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
                var result = read(TransactionOf<IPagingTransaction>(), ConditionalApiUserId);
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
                var result = action(TransactionOf<IPagingTransaction>(), ConditionalApiUserId);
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
                action(TransactionOf<IPagingTransaction>(), ConditionalApiUserId);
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
                return Tuple.Create(statusCode, message, action(TransactionOf<IPagingTransaction>(), ConditionalApiUserId));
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

        private T TransactionOf<T>()
        {
            return (T)Request.GetDependencyScope().GetService(typeof(T));
        }

        #endregion
    }
}