namespace BRARENEX.Workflow.Apis.Factories.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// Builds the first, previous, next and last page links of a listing under the service root.
    /// </summary>
    public class LinkFactory
    {
        private readonly string _listingUri;
        private readonly PaginationDto _page;

        /// <summary>
        /// Links to the listing at baseUri (relative to the service root of the request), for the page asked for.
        /// </summary>
        public LinkFactory(HttpRequestMessage request, PaginationDto page, string baseUri)
        {
            _listingUri = new Uri(request.RequestUri, request.GetRequestContext().VirtualPathRoot.TrimEnd('/') + "/" + baseUri).AbsoluteUri;
            _page = page;
        }

        /// <summary>
        /// The paging links for a listing of totalRecords rows.
        /// </summary>
        public List<LinkDto> CreatePagingLinks(int totalRecords)
        {
            var pageSize = Math.Max(_page.PageSize, 1);
            var last = Math.Max((totalRecords + pageSize - 1) / pageSize, 1);
            var current = Math.Max(_page.CurrentPage, 1);
            var links = new List<LinkDto> { Link("first", 1, pageSize) };
            if (current > 1)
            {
                links.Add(Link("previous", Math.Min(current - 1, last), pageSize));
            }

            if (current < last)
            {
                links.Add(Link("next", current + 1, pageSize));
            }

            links.Add(Link("last", last, pageSize));
            return links;
        }

        private LinkDto Link(string rel, int page, int pageSize)
        {
            return new LinkDto { Rel = rel, Href = _listingUri + "?CurrentPage=" + page + "&PageSize=" + pageSize };
        }
    }
}
