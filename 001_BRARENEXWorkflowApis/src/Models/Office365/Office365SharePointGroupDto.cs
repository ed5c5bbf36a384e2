namespace BRARENEX.Workflow.Apis.Models.Office365
{
    /// <summary>
    /// A group of an Office 365 SharePoint site.
    /// </summary>
    public class Office365SharePointGroupDto
    {
    }
}
