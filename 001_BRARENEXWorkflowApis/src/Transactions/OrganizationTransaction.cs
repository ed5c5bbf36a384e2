namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The organization transaction over the panel database.
    /// </summary>
    public class OrganizationTransaction : ServicesBaseTransaction, IOrganizationTransaction
    {
    }
}
