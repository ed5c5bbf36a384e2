namespace BRARENEX.Workflow.Apis.Providers.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// Formats lists of objects for responses.
    /// </summary>
    public static class ListObjects
    {
        /// <summary>
        /// One text per item: the fields' values joined with the separator.
        /// </summary>
        public static List<string> GetFormattedRecipientList<T>(IEnumerable<T> items, string separator, Func<T, string>[] fields)
        {
            return (items ?? Enumerable.Empty<T>()).Select(item => string.Join(separator, fields.Select(field => field(item)))).ToList();
        }

        /// <summary>
        /// The count of all rows that a page of rows carries in its TotalRecords (the page's size when it has none).
        /// </summary>
        public static int GetTotalRecordsCount<T>(this IList<T> rows)
        {
            var total = typeof(T).GetProperty("TotalRecords");
            return rows.Count == 0 || total == null ? rows.Count : Convert.ToInt32(total.GetValue(rows[0]));
        }
    }

    /// <summary>
    /// A 200 response with one page of a listing: its rows (Items) and the count of all rows (TotalRecords).
    /// </summary>
    public class PagedDataTableResponse<T>
    {
        private readonly PagedListDto<T> _page;

        /// <summary>
        /// The page of the rows and the count of all rows.
        /// </summary>
        public PagedDataTableResponse(IList<T> data, int totalRecords)
        {
            _page = new PagedListDto<T> { Items = data.ToList(), TotalRecords = totalRecords };
        }

        /// <summary>
        /// The response.
        /// </summary>
        public HttpResponseMessage GetHttpResponseMessage()
        {
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ObjectContent<PagedListDto<T>>(_page, new JsonMediaTypeFormatter()) };
        }
    }
}
