namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The mac address transaction.
    /// </summary>
    public interface IMacAddressTransaction
    {
    }
}
