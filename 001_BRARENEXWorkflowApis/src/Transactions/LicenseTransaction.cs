namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The license transaction over the panel database.
    /// </summary>
    public class LicenseTransaction : ServicesBaseTransaction, ILicenseTransaction
    {
    }
}
