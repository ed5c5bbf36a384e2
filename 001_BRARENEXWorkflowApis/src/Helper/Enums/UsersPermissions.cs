/*
 * Lists user permissions as enum members; the first six also carry a string key through
 * StringValueAttribute, the others none.
 */
using System.Web;
using BRARENEX.Common.Constants;

namespace BRARENEX.Workflow.Apis.Helper.Enums
{
    public enum UsersPermissions
    {
        [StringValueAttribute("panelusers")]
        ManagePanelUsers,
        [StringValueAttribute("hostingplans")]
        ManagePlans,
        [StringValueAttribute("cfs")]
        ManageCfs,
        [StringValueAttribute("billingconfig")]
        ManageBilling,
        [StringValueAttribute("clustersettings")]
        ManageClusterSettings,
        [StringValueAttribute("servers")]
        ManageServers,
        /// <summary>
        /// Values follow declaration order, so ManageFunds is 6; inserting a member above it shifts
        /// every later value.
        /// </summary>
        ManageFunds,
        ManageFtpProvisioning,
        ManageWebsitesProvisioning,
        ManageDnsProvisioning,
        ManageDatabasesProvisioning,
        ManageOrganizationsProvisioning,
        ManageSharepointProvisioning,
        ManageCommServerProvisioning,
        ManageVirtualizationProvisioning
    }
}
