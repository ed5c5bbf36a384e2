namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The custom field transaction.
    /// </summary>
    public interface ICustomFieldTransaction
    {
    }
}
