/*
 * Lists user roles under the user-roles prefix, with an optional flag segment that is forwarded
 * unchanged to the user-role transaction.
 */
namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;

    using BRARENEX.Workflow.Apis.Attributes.Filters;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// User Roles controller
    /// </summary>
    [RoutePrefix("user-roles")]
    [ValidateRights]
    public class UserRolesController : BaseController
    {
        private readonly IUserRoleTransaction userRoleTransaction;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="userRoleTransection">user role transection.</param>
        public UserRolesController(IUserRoleTransaction userRoleTransection)
        {
            this.userRoleTransaction = userRoleTransection;
        }

        /// <summary>
        /// Get all roles.
        /// </summary>
        /// <param name="flag">flag value</param>
        /// <returns>returns user roles</returns>
        [Route("")]
        [Route("{flag}")]
        [HttpGet]      
        public HttpResponseMessage GetAllUserRoles(string flag = "")
        {

            // Both routes reach this action: "user-roles" leaves flag at its empty-string default,
            // while "user-roles/x" passes "x".
            var result = this.userRoleTransaction.GetAllUserRoles(flag);
            if (result == null)
            {
                // A null result becomes a 500 with a fixed message. Any non-null result, even an
                // empty one, is returned with 200 as an IEnumerable.
                return this.HandleResposne(HttpStatusCode.InternalServerError, "Unable to find user role");
            }

            return this.HandleResposne(HttpStatusCode.OK, result.AsEnumerable());
        }

    }
}
