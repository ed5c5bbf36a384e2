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
    }
}
