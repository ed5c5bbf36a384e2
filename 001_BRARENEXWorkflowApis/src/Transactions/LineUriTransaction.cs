namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The line URIs over the line_uris table.
    /// </summary>
    public class LineUriTransaction : ServicesBaseTransaction, ILineUriTransaction
    {
        /// <inheritdoc />
        public bool UpdateLineUri(string lineUri)
        {
            return Db.Execute("update line_uris set is_assigned = true where line_uri = @lineUri", new { lineUri }) > 0;
        }
    }
}
