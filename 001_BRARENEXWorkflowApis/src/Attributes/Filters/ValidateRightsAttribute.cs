namespace BRARENEX.Workflow.Apis.Attributes.Filters
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Web.Http;
    using System.Web.Http.Controllers;
    using System.Web.Http.Filters;
    using BRARENEX.Workflow.Apis.Controllers;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Runs before every action: reads the caller's bearer token, refuses a request without a valid one
    /// (unless the action allows anonymous callers), refuses a defaulter (unless the action allows defaulters),
    /// and fills the caller context of the controller, the thread's principal and the route value "apiuserid".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class ValidateRightsAttribute : AuthorizationFilterAttribute
    {
        /// <summary>
        /// The route value that holds the caller's user id.
        /// </summary>
        public const string ApiUserIdKey = "apiuserid";

        /// <inheritdoc />
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            var isAnonymous = actionContext.ActionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any();
            var user = FindCaller(actionContext.Request);
            if (user == null)
            {
                if (!isAnonymous)
                {
                    actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.Unauthorized, "Authorization has been denied for this request.");
                }

                return;
            }

            if (user.IsDefaulter && !isAnonymous
                && !actionContext.ActionDescriptor.GetCustomAttributes<AllowDefaulterAttribute>().Any()
                && !actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<AllowDefaulterAttribute>().Any())
            {
                actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.Forbidden, "The account has unpaid dues; this action is not allowed.");
                return;
            }

            if (actionContext.ControllerContext.Controller is BaseController controller)
            {
                controller.UserDetail = user;
            }

            actionContext.RequestContext.Principal = Thread.CurrentPrincipal = new ApiUserPrincipal(user);
            actionContext.ControllerContext.RouteData.Values[ApiUserIdKey] = user.UserId;
            var requestRouteData = actionContext.Request.GetRouteData();
            if (requestRouteData != null)
            {
                requestRouteData.Values[ApiUserIdKey] = user.UserId;
            }
        }

        private static UserDetailDto FindCaller(HttpRequestMessage request)
        {
            var authorization = request.Headers.Authorization;
            if (authorization == null || !"Bearer".Equals(authorization.Scheme, StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(authorization.Parameter))
            {
                return null;
            }

            var tokens = (ITokenTransaction)request.GetDependencyScope().GetService(typeof(ITokenTransaction));
            return tokens.GetUserByToken(authorization.Parameter);
        }
    }
}
