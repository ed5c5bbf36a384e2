namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// Base of the report transactions: pages of a listing, and the order a caller asks for among the listing's columns.
    /// </summary>
    public abstract class ReportsBaseTransaction : ServicesBaseTransaction
    {
        /// <summary>
        /// One page (20 rows when no size is given) of "select columns fromWhere order by orderBy".
        /// </summary>
        protected PagedResultDto<T> Page<T>(string columns, string fromWhere, string orderBy, int currentPage, int pageSize, object param = null)
        {
            var page = new PaginationDto { CurrentPage = Math.Max(currentPage, 1), PageSize = pageSize > 0 ? pageSize : 20 };
            var rows = QueryPage<T>(columns, fromWhere, orderBy, page, param);
            return new PagedResultDto<T> { Items = rows.Items, TotalRecords = rows.TotalRecords, CurrentPage = page.CurrentPage, PageSize = page.PageSize };
        }

        /// <summary>
        /// The SQL order of a sort expression ("Column [asc|desc]", the column named as in the rows, with or without
        /// underscores, case ignored) when the column is one of the columns; else the default order.
        /// </summary>
        protected static string OrderBy(string sortExpression, string defaultOrder, params string[] columns)
        {
            var parts = (sortExpression ?? string.Empty).Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var column = parts.Length == 0 ? null : columns.FirstOrDefault(c => Normalise(c) == Normalise(parts[0]));
            if (column == null)
            {
                return defaultOrder;
            }

            return column + (parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase) ? " desc" : " asc");
        }

        private static string Normalise(string name)
        {
            return name.Replace("_", string.Empty).ToLowerInvariant();
        }
    }
}
