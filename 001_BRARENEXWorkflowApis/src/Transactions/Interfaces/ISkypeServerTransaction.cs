namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Skype server transaction (no action calls it yet).
    /// </summary>
    public interface ISkypeServerTransaction
    {
    }
}
