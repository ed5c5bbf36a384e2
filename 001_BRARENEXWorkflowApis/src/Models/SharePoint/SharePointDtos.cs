namespace BRARENEX.Workflow.Apis.Models.SharePoint
{
    /// <summary>
    /// A SharePoint site group.
    /// </summary>
    public class SharePointGroupDto
    {
    }

    /// <summary>
    /// The roles of a SharePoint group.
    /// </summary>
    public class SharePointRoleListDto
    {
    }

    /// <summary>
    /// The members of a SharePoint group.
    /// </summary>
    public class SharePointGroupMemberListDto
    {
    }

    /// <summary>
    /// The SharePoint service of an organisation.
    /// </summary>
    public class SharePointOrganizationDto
    {
    }

    /// <summary>
    /// A SharePoint site.
    /// </summary>
    public class SharePointSiteDto
    {
    }
}
