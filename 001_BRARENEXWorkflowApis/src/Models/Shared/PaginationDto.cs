namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// The base of a search that asks for a page of a list.
    /// </summary>
    public class PaginationDto
    {
    }
}
