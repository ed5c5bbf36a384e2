namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Skype services transaction over the panel database.
    /// </summary>
    public class SkypeServicesTransaction : ServicesBaseTransaction, ISkypeServicesTransaction
    {
    }
}
