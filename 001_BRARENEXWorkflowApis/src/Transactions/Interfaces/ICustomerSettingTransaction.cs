namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The customer setting transaction.
    /// </summary>
    public interface ICustomerSettingTransaction
    {
    }
}
