/*
 * Exposes Web API endpoints under the sharepoint prefix for one site's groups. The groups are
 * addressed as sites/{siteId}/groups and, for a single group, by its name, with roles and
 * group-members subresources. Each action pairs a route with an HTTP verb, so one path can serve
 * several operations, and every action builds its reply through Request.CreateResponse(). The
 * class-level ValidateRights attribute applies to all actions. The actions that change state
 * (POST, PUT, DELETE) also carry an Audit attribute, while the GET actions do not.
 */
using BRARENEX.Workflow.Apis.Attributes.Filters;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using BRARENEX.Workflow.Apis.Models.SharePoint;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// The prefix is joined to each Route below, so every full path starts with sharepoint/sites/.
    /// </summary>
    [RoutePrefix("sharepoint")]
    [ValidateRights]
    public class SharePointGroupController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly ISharePointGroupTransaction _sharePointGroupTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly ISharePointSiteTransaction _sharePointSiteTransaction;
        public SharePointGroupController(ISharePointGroupTransaction sharePointGroupTransaction,
            IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction organizationTransaction,
            ISharePointSiteTransaction sharePointSiteTransaction)
        {
        }

        /// <summary>
        /// The int:min(1) constraint makes the route match only positive integer site ids; a
        /// request to sites/0/groups or sites/abc/groups matches no route here, so this action is
        /// never reached for it.
        /// </summary>
        [Audit("SharePointGroup", "AddSharePointGroup", "siteId", "")]
        [Route("sites/{siteId:int:min(1)}/groups")]
        [ValidateModel][HttpPost]
        public HttpResponseMessage AddSharePointGroup(int siteId, SharePointGroupDto input)
        {
            return Request.CreateResponse();
        }

        [Route("sites/{siteId:int:min(1)}/groups")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetSharePointGroups(int siteId)
        {
            return Request.CreateResponse();
        }

        /// <summary>
        /// groupName comes from the final path segment as a plain string, with no route constraint
        /// on it.
        /// </summary>
        [Audit("SharePointGroup", "DeleteSharePointGroups", "siteId", "")]
        [Route("sites/{siteId:int:min(1)}/groups/{groupName}")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage DeleteSharePointGroups(int siteId, string groupName)
        {
            return Request.CreateResponse();
        }

        [Route("sites/{siteId:int:min(1)}/groups/{groupName}/roles")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetSharePointGroupRoles(int siteId, string groupName)
        {
            return Request.CreateResponse();
        }

        [Audit("SharePointGroup", "UpdateSharePointGroupRoles", "siteId", "")]
        [Route("sites/{siteId:int:min(1)}/groups/{groupName}/roles")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage UpdateSharePointGroupRoles(int siteId, string groupName, SharePointRoleListDto roleList)
        {
            return Request.CreateResponse();
        }

        /// <summary>
        /// This path is shared with the PUT and DELETE actions below, and the HTTP verb attribute
        /// decides which of them runs.
        /// </summary>
        [Route("sites/{siteId:int:min(1)}/groups/{groupName}/group-members")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetSharePointGroupUsers(int siteId, string groupName)
        {
            return Request.CreateResponse();
        }

        [Audit("SharePointGroup", "AddSharePointGroupUsers", "siteId", "")]
        [Route("sites/{siteId:int:min(1)}/groups/{groupName}/group-members")]
        [ValidateModel]
        [HttpPut]
        public HttpResponseMessage AddSharePointGroupUsers(int siteId, string groupName, SharePointGroupMemberListDto userList)
        {
            return Request.CreateResponse();
        }

        /// <summary>
        /// [FromBody] makes Web API read the member list from the DELETE request's body rather than
        /// from the URI.
        /// </summary>
        [Audit("SharePointGroup", "RemoveSharePointGroupUsers", "siteId", "")]
        [Route("sites/{siteId:int:min(1)}/groups/{groupName}/group-members")]
        [ValidateModel]
        [HttpDelete]
        public HttpResponseMessage RemoveSharePointGroupUsers(int siteId, string groupName, [FromBody] SharePointGroupMemberListDto userList)
        {
            return Request.CreateResponse();
        }
    }
}
