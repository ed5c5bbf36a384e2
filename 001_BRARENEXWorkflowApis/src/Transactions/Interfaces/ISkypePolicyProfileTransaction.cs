namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Skype policy profile transaction (no action calls it yet).
    /// </summary>
    public interface ISkypePolicyProfileTransaction
    {
    }
}
