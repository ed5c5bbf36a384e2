using BRARENEX.Workflow.Apis.Models.CloudVirtualization;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Models.SnapShot;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Azure VM lifecycle. Azure calls authenticate with user name, password, subscription and
    /// tenant. Machines are addressed by name rather than by an instance id.
    /// </summary>
    public interface IAzureVirtualMachinesTransaction
    {

        /// <summary>
        /// AddAzureVirtualMachine
        /// <remarks>Create a new virtual machine in Azure.</remarks>
        /// </summary>
        /// <param name="vmDetails">CloudAddVmDto</param>
        /// <param name="serverRoleSettings" >Server role settings</param>
        /// <returns></returns>
        CloudVmAddUpdateResultDto AddAzureVirtualMachine(CloudAddVmDto vmDetails,
            ServerRoleDto serverRoleSettings);

        /// <summary>
        /// UpdateAzureVirtualMachine
        /// <remarks>Modify an existing virtual machine in Azure.</remarks>
        /// </summary>
        /// <param name="azureUserName">Server username</param>
        /// <param name="azurePassword">Server password</param>
        /// <param name="azureSubscriptionId">Server subscription id</param>        
        /// <param name="tenantId">Server O365 Tenant Id</param>
        /// <param name="input">CloudAddVmDto</param>
        /// <returns></returns>
        CloudVmAddUpdateResultDto UpdateAzureVirtualMachine(string azureUserName, string azurePassword,
            string azureSubscriptionId, string tenantId, CloudAddVmDto input);

        /// <summary>
        /// TransferAzureVirtualMachine
        /// <remarks>Transfer virtual machine to another azure cloud server.</remarks>
        /// </summary>
        /// <param name="input">TransferCloudVmDto</param>
        /// <returns></returns>
        CloudVirtualMachineDto TransferAzureVirtualMachine(TransferCloudVmDto input);

        /// <summary>
        /// GetAzureVmDetails
        /// <remarks>Get Azure Virtual Machine Details</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Azure virtual machine id</param>
        /// <returns></returns>
        CloudVirtualMachineDto GetAzureVmDetails(int virtualMachineId);

        /// <summary>
        /// DeleteAzureVirtualMachine
        /// <remarks>Delete Azure virtual machine.</remarks>
        /// </summary>
        /// <param name="azureUserName">Server username</param>
        /// <param name="azurePassword">Server password</param>
        /// <param name="azureSubscriptionId">Server subscription id</param>
        /// <param name="tenantId">Server O365 Tenant Id</param>
        /// <param name="vmDetails">VM Details</param>
        /// <returns></returns>
        StatusDto DeleteAzureVirtualMachine(string azureUserName, string azurePassword,
            string azureSubscriptionId, string tenantId, CloudVirtualMachineDto vmDetails);

        /// <summary>
        /// GetAllAzureVirtualMachines
        /// /// <remarks>Get list of virtual machines</remarks>
        /// </summary>
        /// <param name="searchDetails">CloudVirtualMachineSearchDto</param>
        /// <returns></returns>
        CloudVirtualMachinesDto GetAllAzureVirtualMachines(CloudVirtualMachineSearchDto searchDetails);

        /// <summary>
        /// StartAzureVirtualMachine
        /// <remarks>Start virtual machine in Azure.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Azure virtual machine id</param>
        /// <param name="azureUserName">Server username</param>
        /// <param name="azurePassword">Server password</param>
        /// <param name="azureSubscriptionId">Server subscription id</param>
        /// <param name="azureLocation">Cloud location</param>
        /// <param name="tenantId">Tenant Id</param>
        /// <param name="machineName">virtual machine name</param>
        /// <param name="vmStatus">VM State</param>
        /// <returns></returns>
        StatusDto StartAzureVirtualMachine(int virtualMachineId, string azureUserName, string azurePassword,
            string azureSubscriptionId, string azureLocation, string tenantId, string machineName, string vmStatus);

        /// <summary>
        /// RestartAzureVirtualMachine
        /// </summary>
        /// <remarks>Restart virtual machine in Azure.</remarks>
        /// <param name="virtualMachineId">Azure virtual machine id</param>
        /// <param name="azureUserName">Server username</param>
        /// <param name="azurePassword">Server password</param>
        /// <param name="azureSubscriptionId">Server subscription id</param>
        /// <param name="tenantId">Tenant Id</param>
        /// <param name="machineName">Virtual machine name</param>
        /// <param name="vmStatus">VM Status</param>
        /// <returns></returns>
        StatusDto RestartAzureVirtualMachine(int virtualMachineId, string azureUserName, string azurePassword,
            string azureSubscriptionId, string tenantId, string machineName, string vmStatus);

        /// <summary>
        /// ShutDownAzureVirtualMachine
        /// <remarks>ShutDown virtual machine in Azure.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Azure virtual machine id</param>
        /// <param name="azureUserName">Server username</param>
        /// <param name="azurePassword">Server password</param>
        /// <param name="azureSubscriptionId">Server subscription id</param>
        /// <param name="tenantId">Tenant Id</param>
        /// <param name="machineName">Virtual machine name</param>
        /// <param name="vmStatus">VM status</param>
        /// <returns></returns>
        StatusDto ShutDownAzureVirtualMachine(int virtualMachineId, string azureUserName, string azurePassword,
            string azureSubscriptionId, string tenantId, string machineName, string vmStatus);

        /// <summary>
        /// GetAzureVmCurrentState
        /// </summary>
        /// <remarks>Get the current state of virtual machine in Azure.</remarks>
        /// <param name="virtualMachineId">Azure virtual machine id</param>
        /// <param name="azureUserName">Server username</param>
        /// <param name="azurePassword">Server password</param>
        /// <param name="azureSubscriptionId">Server subscription id</param>
        /// <param name="tenantId">Tenant Id</param>
        /// <param name="machineName">Virtual machine name</param>
        /// <returns></returns>
        CloudVirtualMachineStatusDto GetAzureVmCurrentState(int virtualMachineId, string azureUserName,
            string azurePassword, string azureSubscriptionId, string tenantId, string machineName);

        /// <summary>
        /// GetMsAzureSettings
        /// </summary>
        /// <param name="serverId">Server Id</param>
        /// <param name="organizationId">Organization Id</param>
        /// <param name="subscriptionId">Azure Subscription Id</param>
        /// <param name="region">Cloud Region</param>
        /// <returns></returns>
        AzureConfigurationDto GetMsAzureSettings(int serverId, int organizationId, string subscriptionId, string region);

        /// <summary>
        /// StartSechduledAzureVirtualMachine
        /// <remarks>Start the sechduled virtual machine in azure.</remarks>
        /// </summary>
        /// <returns></returns>
        StatusDto StartSechduledAzureVirtualMachine();

        /// <summary>
        /// ShutDownSechduledAzureVirtualMachine
        /// <remarks>Shutdown the sechduled virtual machine in azure.</remarks>
        /// </summary>
        /// <returns></returns>
        StatusDto ShutDownSechduledAzureVirtualMachine();

        /// <summary>
        /// RestartAzureSechduledVirtualMachine
        /// <remarks>Restart the sechduled virtual machine in azure.</remarks>
        /// </summary>
        /// <returns></returns>
        StatusDto RestartAzureSechduledVirtualMachine();
    }
}
