namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The mac address transaction over the panel database.
    /// </summary>
    public class MacAddressTransaction : ServicesBaseTransaction, IMacAddressTransaction
    {
    }
}
