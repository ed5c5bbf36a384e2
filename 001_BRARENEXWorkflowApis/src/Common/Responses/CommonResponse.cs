namespace BRARENEX.Common.Responses
{
    using System.Net;

    /// <summary>
    /// The envelope of the billing answers: a status code ("00" success, "002" another owner's data), a text and the data.
    /// </summary>
    public class CommonResponse
    {
        public string Status { get; set; }

        public string Response { get; set; }

        public object Meta { get; set; }
    }

    /// <summary>
    /// The HTTP statuses of the billing answers.
    /// </summary>
    public static class TransactionStatus
    {
        public const HttpStatusCode Success = HttpStatusCode.OK;

        public const HttpStatusCode Unauthorized = HttpStatusCode.Unauthorized;

        public const HttpStatusCode NoRecordFound = HttpStatusCode.NotFound;
    }
}
