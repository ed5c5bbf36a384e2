namespace BRARENEX.Workflow.Apis.Models.Notification
{
    /// <summary>
    /// The filter and page of a notification list.
    /// </summary>
    public class NotificationSearchDto
    {
    }
}
