namespace BRARENEX.Common.Provisioning.Dtos.IO.VirtualizationIO
{
    /// <summary>
    /// A virtual machine and its disk, as the virtualization server is asked about it.
    /// </summary>
    public class VirtualMachinePDto
    {
    }
}
