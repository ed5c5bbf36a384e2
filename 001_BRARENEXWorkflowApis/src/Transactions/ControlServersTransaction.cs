namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The control servers transaction over the panel database.
    /// </summary>
    public class ControlServersTransaction : ServicesBaseTransaction, IControlServersTransaction
    {
    }
}
