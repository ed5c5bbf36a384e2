namespace BRARENEX.Provisioning.BIL.Transactions.Interfaces
{
    /// <summary>
    /// The billing services transaction.
    /// </summary>
    public interface IBillingServicesTransaction
    {
    }
}
