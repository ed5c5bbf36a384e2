namespace BRARENEX.DAL
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using Dapper;

    /// <summary>
    /// A listing that the paging transaction counts and pages: its columns, its source for the owner (@Owner) and the
    /// listing's filters (given by position), and the columns it may be sorted by.
    /// </summary>
    public abstract class RecordsView
    {
        /// <summary>
        /// The select list.
        /// </summary>
        public abstract string Columns { get; }

        /// <summary>
        /// The sortable columns; the first is the default sort.
        /// </summary>
        protected abstract string[] SortColumns { get; }

        /// <summary>
        /// The from and where clauses for the filters, whose values it adds to the parameters.
        /// </summary>
        public abstract string Source(DynamicParameters parameters, object[] filters);

        /// <summary>
        /// The column of a sort field (a property name such as "DisplayName"), or the default sort when it is not sortable.
        /// </summary>
        public string OrderColumn(string field)
        {
            var column = Regex.Replace(field ?? string.Empty, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
            return SortColumns.Contains(column) ? column : SortColumns[0];
        }

        /// <summary>
        /// The filter at the position as T, or T's default when it is missing.
        /// </summary>
        protected static T Filter<T>(object[] filters, int index)
        {
            return filters.Length > index && filters[index] != null ? (T)filters[index] : default(T);
        }
    }
}
