namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Skype services transaction (no action calls it yet).
    /// </summary>
    public interface ISkypeServicesTransaction
    {
    }
}
