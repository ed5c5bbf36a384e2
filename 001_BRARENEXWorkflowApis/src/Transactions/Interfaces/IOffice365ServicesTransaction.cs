namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// The Office 365 services transaction (no action calls it yet).
    /// </summary>
    public interface IOffice365ServicesTransaction
    {
    }
}
