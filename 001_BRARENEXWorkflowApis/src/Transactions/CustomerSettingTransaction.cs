namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The customer setting transaction over the panel database.
    /// </summary>
    public class CustomerSettingTransaction : ServicesBaseTransaction, ICustomerSettingTransaction
    {
    }
}
