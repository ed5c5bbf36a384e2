namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The custom field transaction over the panel database.
    /// </summary>
    public class CustomFieldTransaction : ServicesBaseTransaction, ICustomFieldTransaction
    {
    }
}
