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
