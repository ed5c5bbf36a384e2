namespace BRARENEX.Common.Provisioning.Dtos.VirtualizationServer
{
    /// <summary>
    /// The bandwidth settings of a virtualization server.
    /// </summary>
    public class VirtualizationServerBandwidthSettingsPDto
    {
    }
}
