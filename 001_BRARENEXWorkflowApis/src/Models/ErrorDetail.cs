namespace BRARENEX.Workflow.Apis.Models
{
    /// <summary>
    /// An error body: the message and an error code.
    /// </summary>
    public class ErrorDetail
    {
        public string Message { get; set; }

        /// <summary>
        /// The error code: an HTTP status number, 0 for none, or a code of the panel's own.
        /// </summary>
        public int? ErrorCode { get; set; }
    }
}
