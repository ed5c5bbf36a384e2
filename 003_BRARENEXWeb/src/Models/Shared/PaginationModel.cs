namespace BRARENEX.Web.Models.Shared
{
    /// <summary>
    /// The base of a page model of a paged list.
    /// </summary>
    public class PaginationModel
    {
    }
}
