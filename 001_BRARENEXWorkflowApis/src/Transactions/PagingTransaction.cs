/*
 * Builds count and page queries from a RecordsView, which supplies the column list, the from/where
 * clause and the mapping from an order key to a column. Owner, ApiUserId and LoggedInUserId are
 * always bound, and Source can add its own parameters to the same object before the query runs.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Dapper;

    /// <summary>
    /// Counts and pages the listings over the panel database.
    /// </summary>
    public class PagingTransaction : ServicesBaseTransaction, IPagingTransaction
    {
        /// <inheritdoc />
        public long GetCount<TView>(int owner, int apiUserId, int loggedInUserId, params object[] filters) where TView : RecordsView, new()
        {
            var parameters = Parameters(owner, apiUserId, loggedInUserId);
            // Source is called while the SQL is built, before the query runs, so any parameters it
            // adds are bound.
            return Db.ExecuteScalar<long>("select count(*) " + new TView().Source(parameters, filters), parameters);
        }

        /// <inheritdoc />
        public IEnumerable<TDto> GetRecords<TView, TDto>(int owner, int apiUserId, int loggedInUserId, string orderBy, bool ascending, int startNumber, int limit,
            params object[] filters) where TView : RecordsView, new()
        {
            var view = new TView();
            var parameters = Parameters(owner, apiUserId, loggedInUserId);
            parameters.Add("Start", startNumber);
            parameters.Add("Limit", limit);
            // Paging is by row offset: startNumber 20 with limit 10 skips 20 rows and returns rows
            // 21 to 30 in the chosen order.
            return Db.Query<TDto>("select " + view.Columns + " " + view.Source(parameters, filters) + " order by " + view.OrderColumn(orderBy) +
                (ascending ? " asc" : " desc") + " limit @Limit offset @Start", parameters);
        }

        private static DynamicParameters Parameters(int owner, int apiUserId, int loggedInUserId)
        {
            return new DynamicParameters(new { Owner = owner, ApiUserId = apiUserId, LoggedInUserId = loggedInUserId });
        }
    }
}
