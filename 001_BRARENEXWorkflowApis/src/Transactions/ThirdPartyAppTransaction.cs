namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The third-party app transaction over the panel database.
    /// </summary>
    public class ThirdPartyAppTransaction : ServicesBaseTransaction, IThirdPartyAppTransaction
    {
    }
}
