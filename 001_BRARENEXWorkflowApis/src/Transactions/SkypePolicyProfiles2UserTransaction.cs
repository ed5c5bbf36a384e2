namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Skype policy profiles of users transaction over the panel database.
    /// </summary>
    public class SkypePolicyProfiles2UserTransaction : ServicesBaseTransaction, ISkypePolicyProfiles2UserTransaction
    {
    }
}
