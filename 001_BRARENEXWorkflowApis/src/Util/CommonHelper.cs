namespace BRARENEX.Workflow.Apis.Util
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models;

    /// <summary>
    /// The keys of the error messages that answers carry in their body.
    /// </summary>
    public static class ResponseMessagesKeys
    {
        public const string Defaulter = "Defaulter";
    }

    /// <summary>
    /// The error bodies of the answers.
    /// </summary>
    public static class CommonHelper
    {
        private static readonly Dictionary<string, ErrorDetail> Messages = new Dictionary<string, ErrorDetail>
        {
            [ResponseMessagesKeys.Defaulter] = new ErrorDetail { ErrorCode = 402, Message = "The account has unpaid dues; this action is not allowed." }
        };

        /// <summary>
        /// The message of the key with its error code.
        /// </summary>
        public static object GetErrorMessageWithCode(string key)
        {
            return Messages[key];
        }
    }
}
