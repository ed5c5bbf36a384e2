namespace BRARENEX.Workflow.Apis.Models.SnapShot
{
    /// <summary>
    /// The snapshots of a cloud virtual machine.
    /// </summary>
    public class CloudSnapShotsDto
    {
    }

    /// <summary>
    /// A snapshot of a cloud virtual machine.
    /// </summary>
    public class CloudSnapShotDetailDto
    {
    }
}
