namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The web server transaction over the panel database.
    /// </summary>
    public class WebServerTransaction : ServicesBaseTransaction, IWebServerTransaction
    {
    }
}
