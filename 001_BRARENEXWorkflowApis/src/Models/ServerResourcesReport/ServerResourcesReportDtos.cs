namespace BRARENEX.Workflow.Apis.Models.ServerResourcesReport
{
    /// <summary>
    /// A server resource of an organisation.
    /// </summary>
    public class ServerResourceDto
    {
    }
}
