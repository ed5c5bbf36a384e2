namespace BRARENEX.Workflow.Apis.Models.Shared
{
    using System.Collections.Generic;

    /// <summary>
    /// The page of a listing that a search asks for.
    /// </summary>
    public class PaginationDto
    {
        public int CurrentPage { get; set; } = 1;

        public int PageSize { get; set; } = 20;
    }

    /// <summary>
    /// One page of a listing: its rows, the count of all rows, and the links to the other pages.
    /// </summary>
    public class PagedListDto<T>
    {
        public List<T> Items { get; set; }

        public int TotalRecords { get; set; }

        public List<LinkDto> Links { get; set; }
    }

    /// <summary>
    /// A link to another page of a listing.
    /// </summary>
    public class LinkDto
    {
        public string Rel { get; set; }

        public string Href { get; set; }
    }
}
