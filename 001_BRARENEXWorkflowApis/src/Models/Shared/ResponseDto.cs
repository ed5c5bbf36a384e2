namespace BRARENEX.Workflow.Apis.Models.Shared
{
    using System.Net;

    /// <summary>
    /// The outcome of an action's work, turned into HTTP by BaseController.GenerateResponse.
    /// </summary>
    public enum ApiOutcomeCodes
    {
        OK = HttpStatusCode.OK,
        BAD_REQUEST = HttpStatusCode.BadRequest
    }

    /// <summary>
    /// An outcome with its data, or with its error message.
    /// </summary>
    public class ResponseDto
    {
        public ApiOutcomeCodes Outcome { get; set; }

        public object Data { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Builds the outcomes of the actions.
    /// </summary>
    public static class ResponseDtoGenerator
    {
        /// <summary>
        /// A success carrying the data.
        /// </summary>
        public static ResponseDto CreateResponse(object data)
        {
            return new ResponseDto { Outcome = ApiOutcomeCodes.OK, Data = data };
        }

        /// <summary>
        /// A failure with its message.
        /// </summary>
        public static ResponseDto CreateErrorResponse(ApiOutcomeCodes outcome, string message)
        {
            return new ResponseDto { Outcome = outcome, Message = message };
        }
    }

    /// <summary>
    /// Status codes of the Rbx answers (sent as numbers).
    /// </summary>
    public enum ResponseStatus
    {
        InvalidData = 1,
        RbxTimeInterval = 2,
        DBNotMountedRbx = 3
    }
}
