namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Skype policy profile transaction over the panel database.
    /// </summary>
    public class SkypePolicyProfileTransaction : ServicesBaseTransaction, ISkypePolicyProfileTransaction
    {
    }
}
