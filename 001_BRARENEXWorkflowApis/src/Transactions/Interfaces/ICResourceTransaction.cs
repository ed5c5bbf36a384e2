namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The composite resource transaction.
    /// </summary>
    public interface ICResourceTransaction
    {
        /// <summary>
        /// The composite resource of the resource, or null.
        /// </summary>
        CResourceInfo GetCResourceInfo(int resourceId);
    }
}
