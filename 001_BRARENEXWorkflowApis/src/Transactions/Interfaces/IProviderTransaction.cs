namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Server;

    /// <summary>
    /// The provider transaction.
    /// </summary>
    public interface IProviderTransaction
    {
        /// <summary>
        /// The host name that every site answers locally (appSettings LocalHostValue).
        /// </summary>
        string GetLocalHostValue();

        /// <summary>
        /// A web server of the role, platform and account type that offers the method, or null.
        /// </summary>
        ServerResult GetWebserverIpAddressByMethodTypeId(int serverRoleId, int methodTypeId, int accountTypeId, int platformTypeId);
    }
}
