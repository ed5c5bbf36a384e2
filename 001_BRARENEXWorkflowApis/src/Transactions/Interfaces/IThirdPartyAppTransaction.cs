namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The third-party app transaction.
    /// </summary>
    public interface IThirdPartyAppTransaction
    {
    }
}
