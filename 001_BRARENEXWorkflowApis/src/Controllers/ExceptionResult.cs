namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Net;
    using System.Net.Http;

    /// <summary>
    /// A refused request: 400 with the message as the error body.
    /// </summary>
    public class ExceptionResult : HttpResponseMessage
    {
        /// <summary>
        /// The refusal of the request with the message.
        /// </summary>
        public ExceptionResult(string message, HttpRequestMessage request) : base(HttpStatusCode.BadRequest)
        {
            RequestMessage = request;
            Content = request.CreateErrorResponse(HttpStatusCode.BadRequest, message).Content;
        }
    }
}
