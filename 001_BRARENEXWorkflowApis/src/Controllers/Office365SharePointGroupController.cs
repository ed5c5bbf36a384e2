/*
 * Maps nine Web API endpoints under office365/sharepoint-sites/{siteId}/groups. They create, list
 * and delete SharePoint groups on a site, and list, add and remove a group's roles and members.
 * The actions share three route templates and are told apart by HTTP verb, so one URL can serve
 * GET, PUT and DELETE. Every action passes the class-level rights filter and a model-validation
 * filter, and the changing actions other than adding members also carry an Audit attribute. Each
 * action body returns null as its response.
 */
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using BRARENEX.Common.Constants;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Office365;
using BRARENEX.Workflow.Apis.Models.SharePoint;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

using System.Linq;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// The prefix is joined to each action's route, so AddSharePointGroup answers POST
    /// office365/sharepoint-sites/{siteId}/groups; ValidateRights here applies to all nine actions.
    /// </summary>
    [RoutePrefix("office365")]
    [ValidateRights]
    public class Office365SharePointGroupController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IOffice365SharePointGroupTransaction _sharePointGroupTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IOffice365SharePointSiteTransaction _sharePointSiteTransaction;
        public Office365SharePointGroupController(IOffice365SharePointGroupTransaction sharePointGroupTransaction, IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction organizationTransaction, IOffice365SharePointSiteTransaction sharePointSiteTransaction)
        {
        }
        /// <summary>
        /// 1	/office365/sharepoint-sites/{site-id}/groups	Create a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups")]
        [HttpPost]
        [ValidateModel]
        [Audit("Office365SharePointGroup", "AddSharePointGroup", "", "input.GroupName")]
        public HttpResponseMessage AddSharePointGroup(int siteId, Office365SharePointGroupDto input)
        {
            // The int:min(1) constraint means a request such as sharepoint-sites/0/groups matches
            // no route, so siteId is at least 1 here. input is bound from the request body, and
            // its GroupName is the value the Audit attribute names.
            return null;
        }

        /// <summary>
        /// 2	/office365/sharepoint-sites/{site-id}/groups	Lists SharePoint groups on an office 365 sharepoint site object
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetSharePointGroups(int siteId)
        {
            // Shares its template with AddSharePointGroup, and only the GET verb routes here. With
            // no body, ValidateModel sees just siteId.
            return null;
        }

        /// <summary>
        /// 3	/office365/sharepoint-sites/{site-id}/groups/{group-name}	Delete a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}")]
        [HttpDelete]
        [ValidateModel]
        [Audit("Office365SharePointGroup", "DeleteSharePointGroups", "siteId", "groupName")]

        public HttpResponseMessage DeleteSharePointGroups(int siteId, string groupName)
        {
            // groupName is one route segment, so the group name is taken from the URL path; the
            // Audit attribute names both siteId and groupName.
            return null;
        }

        /// <summary>
        ///  4	/office365/sharepoint-sites/{site-id}/groups/{group-name}/roles	List roles defined in a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}/roles")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetSharePointGroupRoles(int siteId, string groupName)
        {
            // Shares its template with the two role-changing actions below; GET selects this one.
            return null;
        }


        /// <summary>
        /// 5	/office365/sharepoint-sites/{site-id}/groups/{group-name}/roles	Add one or more role(s) to a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}/roles")]
        [HttpPut]
        [ValidateModel]
        [Audit("Office365SharePointGroup", "AddSharePointGroupRoles", "siteId", "groupName")]
        public HttpResponseMessage AddSharePointGroupRoles(int siteId, string groupName, SharePointRoleListDto roleList)
        {
            // PUT with roleList read from the body; PUT and DELETE on this URL are the two ways to
            // change a group's roles.
            return null;
        }

        /// <summary>
        /// 6	/office365/sharepoint-sites/{site-id}/groups/{group-name}/roles	Remove one or more role(s) from a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}/roles")]
        [HttpDelete]
        [ValidateModel]
        [Audit("Office365SharePointGroup", "RemoveSharePointGroupRoles", "siteId", "groupName")]
        public HttpResponseMessage RemoveSharePointGroupRoles(int siteId, string groupName, [FromBody]SharePointRoleListDto roleList)
        {
            // FromBody marks roleList as coming from the DELETE request body, so callers send the
            // role list in the body rather than in the URL.
            return null;
        }


        /// <summary>
        /// 7	/office365/sharepoint-sites/{site-id}/groups/{group-name}/group-members	List all office 365 users in a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}/group-members")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetSharePointGroupUsers(int siteId, string groupName)
        {
            // GET on the group-members template; the other two verbs on this URL change
            // membership.
            return null;
        }

        /// <summary>
        /// 8	/office365/sharepoint-sites/{site-id}/groups/{group-name}/group-members	Add one or more user(s) to a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}/group-members")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage AddSharePointGroupUsers(int siteId, string groupName, SharePointGroupMemberListDto userList)
        {
            // PUT binds userList from the body; unlike the other role and member changes, this
            // action has no Audit attribute.
            return null;
        }

        /// <summary>
        /// 9	/office365/sharepoint-sites/{site-id}/groups/{group-name}/group-members	Remove one or more user(s) from a SharePoint group
        /// </summary>
        [Route("sharepoint-sites/{siteId:int:min(1)}/groups/{groupName}/group-members")]
        [HttpDelete]
        [ValidateModel]
        [Audit("Office365SharePointGroup", "RemoveSharePointGroupUsers", "siteId", "groupName")]
        public HttpResponseMessage RemoveSharePointGroupUsers(int siteId, string groupName, [FromBody]SharePointGroupMemberListDto userList)
        {
            // Mirrors RemoveSharePointGroupRoles: FromBody reads the member list to remove from
            // the DELETE body.
            return null;
        }
    }
}
