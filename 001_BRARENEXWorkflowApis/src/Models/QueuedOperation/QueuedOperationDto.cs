namespace BRARENEX.Workflow.Apis.Models.QueuedOperation
{
    /// <summary>
    /// An operation queued for a background service.
    /// </summary>
    public class QueuedOperationDto
    {
    }
}
