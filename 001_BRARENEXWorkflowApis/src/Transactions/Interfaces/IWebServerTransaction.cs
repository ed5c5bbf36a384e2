namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The web server transaction.
    /// </summary>
    public interface IWebServerTransaction
    {
    }
}
