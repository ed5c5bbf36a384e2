namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.DAL;

    /// <summary>
    /// Counts and pages the listings (RecordsView) of an owner.
    /// </summary>
    public interface IPagingTransaction
    {
        /// <summary>
        /// The number of the listing's rows for the owner and filters.
        /// </summary>
        long GetCount<TView>(int owner, int apiUserId, int loggedInUserId, params object[] filters) where TView : RecordsView, new();

        /// <summary>
        /// The rows from startNumber (0 first) on, at most limit, sorted by the field.
        /// </summary>
        IEnumerable<TDto> GetRecords<TView, TDto>(int owner, int apiUserId, int loggedInUserId, string orderBy, bool ascending, int startNumber, int limit,
            params object[] filters) where TView : RecordsView, new();
    }
}
