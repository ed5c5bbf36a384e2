namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The SharePoint services transaction (no action calls it yet).
    /// </summary>
    public interface ISharePointServiceTransaction
    {
    }
}
