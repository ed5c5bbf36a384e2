namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The organization transaction.
    /// </summary>
    public interface IOrganizationTransaction
    {
    }
}
