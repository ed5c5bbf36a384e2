namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Servers;

    /// <summary>
    /// The servers of an organisation by role.
    /// </summary>
    public partial interface ICustomerSettingTransaction
    {
        /// <summary>
        /// The first server of the role, the organisation's own before the common ones; ServerId 0 when there is none.
        /// </summary>
        PlatformServerDto GetFirstServerIdByRoleId(int owner, int apiUserId, int organizationId, int serverRoleId);
    }
}
