namespace BRARENEX.Common.Provisioning.Dtos.VirtualizationServer
{
    /// <summary>
    /// The bandwidth records of the virtual machines of a server.
    /// </summary>
    public class VpsBandwidthUsageReocordsListPDto
    {
    }
}
