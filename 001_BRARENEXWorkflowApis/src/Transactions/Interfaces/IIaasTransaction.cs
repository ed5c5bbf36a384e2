namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The IaaS transaction.
    /// </summary>
    public interface IIaasTransaction
    {
    }
}
