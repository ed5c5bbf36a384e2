namespace BRARENEX.Workflow.Apis.Models
{
    using System.Net;
    using System.Net.Http;

    /// <summary>
    /// Error responses whose body is an ErrorDetail.
    /// </summary>
    public static class ErrorDetailExtensions
    {
        /// <summary>
        /// A response with the status and the ErrorDetail as its body (its content's value stays the ErrorDetail).
        /// </summary>
        public static HttpResponseMessage CreateErrorResponse(this HttpRequestMessage request, HttpStatusCode statusCode, ErrorDetail errorDetail)
        {
            return request.CreateResponse(statusCode, errorDetail);
        }
    }
}
