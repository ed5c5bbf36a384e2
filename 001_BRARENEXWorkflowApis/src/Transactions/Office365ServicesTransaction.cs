namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Office 365 services transaction over the panel database.
    /// </summary>
    public class Office365ServicesTransaction : ServicesBaseTransaction, IOffice365ServicesTransaction
    {
    }
}
