namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The line URIs (telephone numbers) of the organisations.
    /// </summary>
    public interface ILineUriTransaction
    {
        /// <summary>
        /// Marks the line URI assigned; false when it is not known.
        /// </summary>
        bool UpdateLineUri(string lineUri);
    }
}
