namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Organization;

    /// <summary>
    /// The servers that provision Office 365.
    /// </summary>
    public partial interface IServersTransaction
    {
        /// <summary>
        /// The first Office 365 provisioning servers for Exchange and SharePoint (0 when none), and whether the Exchange one is black-listed.
        /// </summary>
        O365DeploymentServersDto GetOffice365ProvisioningServerDetailsForO365NewDeployment(int owner, int apiUserId);
    }
}
