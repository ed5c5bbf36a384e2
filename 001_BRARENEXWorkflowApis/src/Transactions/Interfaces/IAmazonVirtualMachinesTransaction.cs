using BRARENEX.Workflow.Apis.Models.CloudVirtualization;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Models.SnapShot;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Amazon EC2 VM lifecycle. Calls that act on AWS take the access key id, secret key and
    /// region. Calls by database id read stored records instead.
    /// </summary>
    public interface IAmazonVirtualMachinesTransaction
    {
        /// <summary>
        /// AddAmazonVirtualMachine
        /// <remarks>Create a new virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="vmDetails">Amazon WindowsVmDto</param>
        /// <param name="serverRoleSettings" >Server role settings</param>
        /// <returns></returns>
        CloudVmAddUpdateResultDto AddAmazonVirtualMachine(CloudAddVmDto vmDetails,
            ServerRoleDto serverRoleSettings);

        /// <summary>
        /// UpdateAmazonVirtualMachine
        /// <remarks>Modify an existing virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="region">Server Region</param>
        /// <param name="input">Amazon WindowsVmDto</param>
        /// <returns></returns>
        CloudVmAddUpdateResultDto UpdateAmazonVirtualMachine(string accessKeyId, string secretAccessKey, string region, CloudAddVmDto input);

        /// <summary>
        /// TransferWindowsVirtualMachine
        /// <remarks>Transfer virtual machine to another in amazon.</remarks>
        /// </summary>
        /// <param name="input">TransferCloudVmDto</param>
        /// <returns></returns>
        CloudVirtualMachineDto TransferAmazonVirtualMachine(TransferCloudVmDto input);

        /// <summary>
        /// GetAmazonVmDetails
        /// <remarks>Get Amazon Virtual Machine Details</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Amazon virtual machine id</param>
        /// <returns></returns>
        CloudVirtualMachineDto GetAmazonVmDetails(int virtualMachineId);

        /// <summary>
        ///DeleteAmazonVirtualMachine
        /// <remarks>Delete amazon virtual machine.</remarks>
        /// </summary>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="region">Server Region</param>
        /// <param name="vmDetails">CloudVirtualMachineDto</param>
        /// <returns></returns>
        StatusDto DeleteAmazonVirtualMachine(string accessKeyId, string secretAccessKey, string region, CloudVirtualMachineDto vmDetails);

        /// <summary>
        /// GetAllAmazonVirtualMachines
        /// <remarks>Get list of virtual machines</remarks>
        /// </summary>
        /// <param name="searchDetails">CloudVirtualMachineSearchDto</param>
        /// <returns></returns>
        CloudVirtualMachinesDto GetAllAmazonVirtualMachines(CloudVirtualMachineSearchDto searchDetails);

        /// <summary>
        /// GetAmazonSnapShotDetail
        /// <remarks>Get amazon virtual machine snap shot details.</remarks>
        /// </summary>
        /// <param name="snapshotId"></param>
        /// <returns></returns>
        CloudSnapShotDetailDto GetAmazonSnapShotDetail(int snapshotId);

        /// <summary>
        /// TakeAmazonSnapShot
        /// <remarks>Take snap shot of virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="snapshot">CloudSnapShotDetailDto</param>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="region">Server Region</param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        CloudSnapShotDetailDto TakeAmazonSnapShot(CloudSnapShotDetailDto snapshot, string accessKeyId, string secretAccessKey, string region,  string instanceId);

        /// <summary>
        /// ListAmazonSnapShots
        /// <remarks>Get list of snapshots for a particular virtual machine.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Amazon Virtual Machine Id</param>
        /// <returns></returns>
        CloudSnapShotsDto ListAmazonSnapShots(int virtualMachineId);

        /// <summary>
        /// StartCloudMachine
        /// <remarks>Start virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Amazon virtual machine id</param>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="regionName">Server Region</param>
        /// <param name="instanceId">virtual machine instance id</param>
        ///  <param name="vmStatus">Virtual machine state</param>
        /// <returns></returns>
        StatusDto StartAmazonVirtualMachine(int virtualMachineId, string accessKeyId, string secretAccessKey, string regionName, string instanceId, string vmStatus);

        /// <summary>
        /// ShutDownCloudMachine
        /// <remarks>ShutDown virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Amazon virtual machine id</param>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="regionName">Server Region</param>
        /// <param name="instanceId">virtual machine instance id</param>
        ///  <param name="vmStatus">Virtual machine state</param>
        /// <returns></returns>
        StatusDto ShutDownAmazonVirtualMachine(int virtualMachineId, string accessKeyId, string secretAccessKey, string regionName, string instanceId, string vmStatus);

        /// <summary>
        /// RestartCloudMachine
        /// <remarks>Restart virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Amazon virtual machine id</param>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="regionName">Server Region</param>
        /// <param name="instanceId">Virtual machine instance id</param>
        ///  <param name="vmStatus">VM state</param>
        /// <returns></returns>
        StatusDto RestartAmazonVirtualMachine(int virtualMachineId, string accessKeyId, string secretAccessKey, string regionName, string instanceId, string vmStatus);

        /// <summary>
        /// GetAmazonVmCurrentState
        /// <remarks>Get the current state of virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="virtualMachineId">Amazon virtual machine id</param>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="region">Server Region</param>
        /// <param name="instanceId">virtual machine instance id</param>
        /// <returns></returns>
        CloudVirtualMachineStatusDto GetAmazonVmCurrentState(int virtualMachineId, string accessKeyId, string secretAccessKey, string region, string instanceId);

        /// <summary>
        /// ApplyAmazonSnapShot
        /// <remarks>Apply snap shot of a virtual machine in Amazon.</remarks>
        /// </summary>
        /// <param name="snapshot">CloudSnapShotDetailDto</param>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="region">Server Region</param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        StatusDto ApplyAmazonSnapShot(CloudSnapShotDetailDto snapshot, string accessKeyId, string secretAccessKey, string region, string instanceId);

        /// <summary>
        /// DeleteAmazonSnapShot
        /// </summary>
        /// <param name="accessKeyId">Server AccessKeyId</param>
        /// <param name="secretAccessKey">Server SecretAccessKey</param>
        /// <param name="region">Server Region</param>
        /// <param name="snapShotId">Snapshot id</param>
        /// <param name="apiUserId"></param>
        /// <returns></returns>
        StatusDto DeleteAmazonSnapShot(string accessKeyId, string secretAccessKey, string region, int snapShotId, int apiUserId);

        /// <summary>
        /// Fetch Machine password
        /// </summary>
        /// <param name="vmId"></param>
        /// <param name="vmGuid"></param>
        /// <param name="accessKeyId"></param>
        /// <param name="secretAccessKey"></param>
        /// <param name="region"></param>
        /// <param name="passwordDto"></param>
        /// <returns></returns>
        FetchCloudMachinePasswordDto FetchMachinePassword(int vmId, string vmGuid, string accessKeyId, string secretAccessKey, string region,
            FetchCloudMachinePasswordDto passwordDto);
    }
}
