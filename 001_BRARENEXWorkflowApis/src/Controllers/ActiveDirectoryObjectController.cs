/*
 * Declares the HTTP endpoints under the "active-directory" prefix for three kinds of directory
 * object: users, contacts and groups. Each kind gets create, list, detail, profile update and
 * delete routes. Users also have password, status and account-settings routes, and groups have
 * member and admin routes. Five transaction services come in through the constructor and are kept
 * in readonly fields. Web API picks an action by combining the HTTP verb attribute with the route
 * template, so several actions share one template and differ only by verb.
 */
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.ActiveDirectory;
using BRARENEX.Workflow.Apis.Transactions;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

using BRARENEX.Workflow.Apis.Models.Organization;

using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Common.Provisioning.Dtos;
using System.Web;
using Microsoft.VisualBasic;
using BRARENEX.Common.Provisioning;
using BRARENEX.Common.Constants;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Both attributes sit on the class, so they cover every action below. RoutePrefix is joined to
    /// each Route template, which means "groups/{groupId:int:min(1)}" answers at
    /// active-directory/groups/5.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("active-directory")]
    public class ActiveDirectoryObjectController : BaseController
    {
        /// <summary>
        /// These fields are readonly and are set only in the constructor, so every request handled
        /// by an instance sees the same service objects.
        /// </summary>
        private readonly IActiveDirectoryObjectTransaction _activeDirectoryTransaction;
        private readonly IOrganizationTransaction _organizationTransaction;
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IServerResourcesReportTransaction _serverResourceTransaction;

        /// <summary>
        /// The parameter order differs from the field order. That is harmless, because each
        /// argument is assigned to its field by name.
        /// </summary>
        public ActiveDirectoryObjectController(IServersTransaction serversTransaction, IServerResourcesReportTransaction serverResourceTransaction,
            IActiveDirectoryObjectTransaction activeDirectoryTransaction, IOrganizationTransaction organizationTransaction, IUserPermissionsTransaction userPermTransaction)
        {
            _serversTransaction = serversTransaction;
            _serverResourceTransaction = serverResourceTransaction;
            _activeDirectoryTransaction = activeDirectoryTransaction;
            _organizationTransaction = organizationTransaction;
            _userPermTransaction = userPermTransaction;
        }

        /// <summary>
        /// A public method on a Web API controller could otherwise be picked up as an action.
        /// NonAction keeps it out of route and action selection, so it can only be called directly.
        /// </summary>
        [NonAction]
        public ServerRoleDto GetLicensingInformation(int serverRoleId)
        {
            return null;
        }

        /// <summary>
        /// POST and the GET at the list action share the "users" template, and the verb alone
        /// decides which one runs.
        /// </summary>
        [Route("users")]
        [HttpPost]
        [Audit("ActiveDirectoryUser", "AddActiveDirectoryUser", "", "input.SystemName")]
        public HttpResponseMessage AddActiveDirectoryUser(ActiveDirectoryObjectDto input)
        {
            return null;
        }

        /// <summary>
        /// The int:min(1) constraint only matches integer segments of 1 or more. So "users/0" and
        /// "users/abc" never reach this method and fall through to other routes or a not-found
        /// response. The route Name lets link generation target this action by name.
        /// </summary>
        [Route("users/{userId:int:min(1)}", Name = "GetActiveDirectoryObjectDetails")]
        [HttpGet]
        public HttpResponseMessage GetActiveDirectoryObjectDetails(int userId)
        {
            return null;
        }

        /// <summary>
        /// This GET shares its template with the PUT below, which is told apart only by verb.
        /// </summary>
        [HttpGet]
        [Route("users/{userId:int:min(1)}/general-profile", Name = "GetActiveDirectoryObjectGeneralProperties")]
        public HttpResponseMessage GetActiveDirectoryObjectGeneralProperties(int userId)
        {
            return null;
        }

        [Audit("ActiveDirectoryUser", "UpdateActiveDirectoryObjectGeneralProperties", "userId", "input.UserName")]
        [HttpPut]
        [Route("users/{userId:int:min(1)}/general-profile", Name = "UpdateActiveDirectoryObjectGeneralProperties")]
        public HttpResponseMessage UpdateActiveDirectoryObjectGeneralProperties(int userId, ActiveDirectoryGeneralProfileDto userProfileDto)
        {
            return null;
        }

        /// <summary>
        /// Change AD user profile password
        /// </summary>
        [Audit("ActiveDirectoryUser", "ChangeActiveDirectoryPassword", "userId", "input.UserName")]
        [HttpPut]
        [Route("users/{userId:int:min(1)}/change-password", Name = "ChangeActiveDirectoryPassword")]
        public HttpResponseMessage ChangeActiveDirectoryPassword(int userId, ActiveDirectoryChangePasswordDto userProfileDto)
        {
            return null;
        }

        /// <summary>
        /// Update AD udser status i.e.; Active/Inactive
        /// </summary>
        [HttpPut]
        [Route("users/{userId:int:min(1)}/status", Name = "UpdateActiveDirectoryUserStatus")]
        public HttpResponseMessage UpdateActiveDirectoryUserStatus(int userId, ActiveDirectoryObjectStatusDto statusDto)
        {
            return null;
        }

        /// <summary>
        /// FromUri fills searchDto's properties from the query string instead of the request body,
        /// as a GET carries no body.
        /// </summary>
        [Route("users")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetAllActiveDirectoryUsers([FromUri] ActiveDirectoryObjectSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// This template is the same one the named GET detail route uses. DELETE selects this
        /// action, and since it has no Name, links cannot be generated to it by name.
        /// </summary>
        [Route("users/{userId:int:min(1)}")]
        [Audit("ActiveDirectoryUser", "DeleteActiveDirectoryUser", "userId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteActiveDirectoryUser(int userId)
        {
            return null;
        }

        /// <summary>
        /// Update User Account Settings i.e.; To specific Work Stations or to Always User Can Log in.
        /// </summary>
        [Audit("ActiveDirectoryAccount", "UpdateAccountSettings", "userId", "")]
        [HttpPut]
        [Route("users/{userId:int:min(1)}/account-settings", Name = "UpdateAccountSettings")]
        public HttpResponseMessage UpdateAccountSettings(int userId, ADUserAccountSettingDto input)
        {
            return null;
        }

        /// <summary>
        /// GET and the PUT above share the account-settings template and differ only by verb.
        /// </summary>
        [HttpGet]
        [Route("users/{userId:int:min(1)}/account-settings", Name = "GetAccountSettings")]
        public HttpResponseMessage GetAccountSettings(int userId)
        {
            return null;
        }

        /// <summary>
        /// The contact routes follow the same pattern as the user routes, with contactId as the
        /// constrained segment.
        /// </summary>
        [Route("contacts")]
        [Audit("ActiveDirectoryContact", "AddActiveDirectoryContact", "", "input.DisplayName")]
        [HttpPost]
        public HttpResponseMessage AddActiveDirectoryContact(ActiveDirectoryObjectDto input)
        {
            return null;
        }

        [ValidateModel]
        [HttpGet]
        [Route("contacts")]
        public HttpResponseMessage GetAllActiveDirectoryContacts([FromUri] ActiveDirectoryObjectSearchDto searchDto)
        {
            return null;
        }

        [HttpGet]
        [Route("contacts/{contactId:int:min(1)}", Name = "GetActiveDirectoryContactDetails")]
        public HttpResponseMessage GetActiveDirectoryContactDetails(int contactId)
        {
            return null;
        }

        [Route("contacts/{contactId:int:min(1)}/general-profile", Name = "GetActiveDirectoryContactGeneralProperties")]
        [HttpGet]
        public HttpResponseMessage GetActiveDirectoryContactGeneralProperties(int contactId)
        {
            return null;
        }

        /// <summary>
        /// This PUT shares its template and constraint with the GET above.
        /// </summary>
        [Route("contacts/{contactId:int:min(1)}/general-profile", Name = "UpdateActiveDirectoryContactGeneralProperties")]
        [Audit("ActiveDirectoryContact", "UpdateActiveDirectoryContactGeneralProperties", "contactId", "")]
        [HttpPut]
        public HttpResponseMessage UpdateActiveDirectoryContactGeneralProperties(int contactId, ActiveDirectoryGeneralProfileDto userProfileDto)
        {
            return null;
        }

        [Route("contacts/{contactId:int:min(1)}")]
        [Audit("ActiveDirectoryContact", "DeleteActiveDirectoryContact", "contactId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteActiveDirectoryContact(int contactId)
        {
            return null;
        }

        /// <summary>
        /// The group routes follow the same create, list and detail pattern, keyed by groupId.
        /// </summary>
        [Route("groups")]
        [Audit("ActiveDirectoryGroup", "AddActiveDirectoryGroup", "", "input.DisplayName")]
        [HttpPost]
        public HttpResponseMessage AddActiveDirectoryGroup(ActiveDirectoryObjectDto input)
        {
            return null;
        }

        [Route("groups")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetAllActiveDirectoryGroups([FromUri] ActiveDirectoryObjectSearchDto searchDto)
        {
            return null;
        }

        [Route("groups/{groupId:int:min(1)}", Name = "GetActiveDirectoryGroupDetails")]
        [HttpGet]
        public HttpResponseMessage GetActiveDirectoryGroupDetails(int groupId)
        {
            return null;
        }

        /// <summary>
        /// Membership and admin are separate subresources, each updated by its own PUT, so one can
        /// be changed without sending the other.
        /// </summary>
        [Route("groups/{groupId:int:min(1)}/members", Name = "UpdateGroupMembers")]
        [Audit("ActiveDirectoryGroup", "UpdateGroupMembers", "groupId", "input.GroupName")]
        [HttpPut]
        public HttpResponseMessage UpdateGroupMembers(int groupId, GroupMembersDto input)
        {
            return null;
        }


        [Audit("ActiveDirectoryGroup", "UpdateGroupAdmin", "groupId", "input.GroupName")]
        [HttpPut]
        [Route("groups/{groupId:int:min(1)}/admin", Name = "UpdateGroupAdmin")]
        public HttpResponseMessage UpdateGroupAdmin(int groupId, GroupAdminDto input)
        {
            return null;
        }

        /// <summary>
        /// DELETE on the same template as the group detail GET. The min(1) constraint again keeps
        /// ids below 1 from matching.
        /// </summary>
        [Route("groups/{groupId:int:min(1)}")]
        [HttpDelete]
        [Audit("ActiveDirectoryGroup", "DeleteActiveDirectoryGroup", "groupId", "")]
        public HttpResponseMessage DeleteActiveDirectoryGroup(int groupId)
        {
            return null;
        }
    }
}
