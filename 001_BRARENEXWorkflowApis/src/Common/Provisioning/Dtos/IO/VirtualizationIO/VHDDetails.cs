namespace BRARENEX.Common.Provisioning.Dtos.IO.VirtualizationIO
{
    /// <summary>
    /// The details of a virtual hard disk.
    /// </summary>
    public class VHDDetails
    {
    }
}
