namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// The outcome of a transaction: its data, or the error that stopped it.
    /// </summary>
    public class TransactionResult<T>
    {
        public bool IsSuccess { get; set; }

        public T Data { get; set; }

        public TransactionError Error { get; set; }

        /// <summary>
        /// A success with the data.
        /// </summary>
        public static TransactionResult<T> Ok(T data) => new TransactionResult<T> { IsSuccess = true, Data = data };

        /// <summary>
        /// A failure with its description.
        /// </summary>
        public static TransactionResult<T> Fail(string description) => new TransactionResult<T> { Error = new TransactionError { Description = description } };
    }

    /// <summary>
    /// Why a transaction failed.
    /// </summary>
    public class TransactionError
    {
        public string Description { get; set; }
    }

    /// <summary>
    /// A search of a listing that the caller may sort: the column and "asc" or "desc".
    /// </summary>
    public class SortedSearchDto : PaginationDto
    {
        public string SortColumn { get; set; }

        public string SortOrder { get; set; }
    }
}
