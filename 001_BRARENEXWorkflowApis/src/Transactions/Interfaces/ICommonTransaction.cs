namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// What the controllers share: the notices of their transactions.
    /// </summary>
    public interface ICommonTransaction
    {
        /// <summary>
        /// Mails the provider (when there is one) that the caller changed a resource of the module on the server.
        /// </summary>
        void SendEmailOnControllerTransactions(int accountType, UserDetailDto apiUser, string details, int? providerId, DalConstants.BalanceIDs balanceId, int cResourceId,
            DalConstants.ReportResourceType reportResourceType, bool isBilled, DalConstants.ModuleReferenceType moduleReferenceType, int serverId);
    }
}
