namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Workflow.Apis.Models.User;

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

        #region Users

        /// <summary>
        /// The users that count as in the MF version outright: the ids in appSettings "PowerAppsIdUserIds" (comma-separated).
        /// </summary>
        protected static readonly System.Collections.Generic.List<int> POWERAPPSID_USERIDS = System.Linq.Enumerable.ToList(
            System.Linq.Enumerable.Select((System.Configuration.ConfigurationManager.AppSettings["PowerAppsIdUserIds"] ?? string.Empty)
                .Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse));

        #endregion
    }
}
