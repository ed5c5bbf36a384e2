namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// The outcome of a write: a status text and its code.
    /// </summary>
    public class StatusDto
    {
        public string Status { get; set; }

        public string StatusCode { get; set; }
    }
}
