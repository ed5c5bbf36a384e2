namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The license transaction.
    /// </summary>
    public interface ILicenseTransaction
    {
    }
}
