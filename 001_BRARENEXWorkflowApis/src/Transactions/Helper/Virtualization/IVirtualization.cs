using BRARENEX.Common.Provisioning.Dtos.IO.VirtualizationIO;
using BRARENEX.Common.Provisioning.Dtos.VirtualizationServer;
using BRARENEX.Workflow.Apis.Models.ServerRoles;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Provisioning.Endpoints.Interfaces;

namespace BRARENEX.Workflow.Apis.Transactions.Helper.Virtualization
{
    /// <summary>
    /// Access to Hyper-V style virtualization servers by server id or IP. It covers VHD copy, VHD
    /// path and size, and bandwidth usage.
    /// </summary>
    public interface IVirtualization
    {
        /// <summary>
        /// Resolves the endpoint used to talk to the virtualization server that is registered under
        /// this id.
        /// </summary>
        IVirtualizationEndpoint GetVirtualizationEndpoint(int serverId);

        /// <summary>
        /// Returns a string, presumably the path of the copied VHD; the result is not typed beyond
        /// that.
        /// </summary>
        string CopyVhd(VirtualMachinePDto virtualMachinePDto);

        /// <summary>
        /// Gives the current VHD location of a VM.
        /// </summary>
        /// <param name="serverIp">Virtualization Server IP.</param>
        /// <param name="vmRootPath">Server root path.</param>
        /// <param name="vmName">VM Name</param>
        /// <returns>Return the complete virtual machine vhd path.</returns>
        /// <exception cref="System.Management.Automation.RuntimeException">Thrown when there is no VM avilable/ not able to fetch the VHD path.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when there is no VM avilable/ not able to fetch the VHD path.</exception>
        string GetVhdPath(string serverIp, string vmRootPath, string vmName);

        /// <summary>
        ///     Return VM disk usage in GB for allocated drive letter in hosting plan
        /// </summary>
        /// <param name="vmName">VM Name</param>
        /// <param name="vmRootPath">Virtualization server configured root path </param>
        /// <param name="vhdPath">Virtual Hard Disk path</param>
        /// <param name="serverIp">Virtualization Server IP</param>
        /// <param name="virServerRoleSettings">Virtualization server role settings.</param>
        /// <returns>
        ///     VHD size in GB
        /// </returns>
        double GetVirtualMachineDiskUsage(string vmName, string vmRootPath, string vhdPath, string serverIp,
            VirtualizationServerRole virServerRoleSettings = null);

        /// <summary>
        /// Retrieves the details for a vhd
        /// </summary>
        /// <param name="virtualMachinePDto">VM DTO which contains all the needed information.</param>
        /// <returns>Details about the vhd. </returns>
        VHDDetails GetVhdDetails(VirtualMachinePDto virtualMachinePDto);

        /// <summary>
        /// Collects per-VM bandwidth records from one server, using the given bandwidth settings.
        /// </summary>
        VpsBandwidthUsageReocordsListPDto GetVirtualizationBandwidthUsage(int serverId,
            VirtualizationServerBandwidthSettingsPDto bandwidthSettingsPDto);
    }
}
