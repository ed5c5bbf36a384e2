/*
 * Satisfies the Azure virtual machine transaction contract without doing any of its work. Every
 * add, update, transfer, query, delete, power and scheduled-run member throws the same
 * NotSupportedException. The members keep no state, touch no database and need no call order, so a
 * caller that reaches any of them fails at once with the message built in NotServed.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.CloudVirtualization;
    using BRARENEX.Workflow.Apis.Models.ServerRoles;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.SnapShot;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Azure virtual machines transaction that ServicesController is given; no action of this service
    /// calls it, so each member refuses with NotSupportedException.
    /// </summary>
    public class AzureVirtualMachinesTransaction : ServicesBaseTransaction, IAzureVirtualMachinesTransaction
    {
        /// <summary>
        /// Each expression-bodied member throws the object that NotServed returns. No argument is
        /// read or checked, so a null DTO or empty credentials fail exactly as valid input does.
        /// </summary>
        public CloudVmAddUpdateResultDto AddAzureVirtualMachine(CloudAddVmDto vmDetails, ServerRoleDto serverRoleSettings) => throw NotServed();

        public CloudVmAddUpdateResultDto UpdateAzureVirtualMachine(string azureUserName, string azurePassword, string azureSubscriptionId, string tenantId, CloudAddVmDto input) => throw NotServed();

        public CloudVirtualMachineDto TransferAzureVirtualMachine(TransferCloudVmDto input) => throw NotServed();

        public CloudVirtualMachineDto GetAzureVmDetails(int virtualMachineId) => throw NotServed();

        public StatusDto DeleteAzureVirtualMachine(string azureUserName, string azurePassword, string azureSubscriptionId, string tenantId, CloudVirtualMachineDto vmDetails) => throw NotServed();

        public CloudVirtualMachinesDto GetAllAzureVirtualMachines(CloudVirtualMachineSearchDto searchDetails) => throw NotServed();

        public StatusDto StartAzureVirtualMachine(int virtualMachineId, string azureUserName, string azurePassword, string azureSubscriptionId, string azureLocation, string tenantId, string machineName, string vmStatus) => throw NotServed();

        public StatusDto RestartAzureVirtualMachine(int virtualMachineId, string azureUserName, string azurePassword, string azureSubscriptionId, string tenantId, string machineName, string vmStatus) => throw NotServed();

        public StatusDto ShutDownAzureVirtualMachine(int virtualMachineId, string azureUserName, string azurePassword, string azureSubscriptionId, string tenantId, string machineName, string vmStatus) => throw NotServed();

        public CloudVirtualMachineStatusDto GetAzureVmCurrentState(int virtualMachineId, string azureUserName, string azurePassword, string azureSubscriptionId, string tenantId, string machineName) => throw NotServed();

        public AzureConfigurationDto GetMsAzureSettings(int serverId, int organizationId, string subscriptionId, string region) => throw NotServed();

        /// <summary>
        /// The three scheduled-run members take no arguments, yet they also throw instead of
        /// returning a StatusDto. A scheduler calling them gets an exception, not a status.
        /// </summary>
        public StatusDto StartSechduledAzureVirtualMachine() => throw NotServed();

        public StatusDto ShutDownSechduledAzureVirtualMachine() => throw NotServed();

        public StatusDto RestartAzureSechduledVirtualMachine() => throw NotServed();

        /// <summary>
        /// Returns a new exception rather than throwing it, so the throw happens in the calling
        /// member and the stack trace starts there. The message is the same for every member.
        /// </summary>
        private static NotSupportedException NotServed() => new NotSupportedException("Azure virtual machines are not managed by this service.");
    }
}
