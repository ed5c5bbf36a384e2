namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// The outcome of an automated operation: whether it ran through, and how many items it handled or failed.
    /// </summary>
    public class AutomatedServiceResultDto
    {
        public bool Status { get; set; }

        public int Processed { get; set; }

        public int Failed { get; set; }
    }
}
