namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The settings transaction over the panel database.
    /// </summary>
    public class SettingsTransaction : ServicesBaseTransaction, ISettingsTransaction
    {
    }
}
