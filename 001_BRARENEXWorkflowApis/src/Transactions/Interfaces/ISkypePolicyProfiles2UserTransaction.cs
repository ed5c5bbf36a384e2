namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Skype policy profiles of users transaction (no action calls it yet).
    /// </summary>
    public interface ISkypePolicyProfiles2UserTransaction
    {
    }
}
