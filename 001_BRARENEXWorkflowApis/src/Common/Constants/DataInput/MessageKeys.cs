/*
 * Field names and format templates for input-validation messages, where {0} takes a field label
 * such as SkypeResponseQueue and {1}, where present, the value in question.
 */
namespace BRARENEX.Common.Constants.DataInput
{
    /// <summary>
    /// Names of input fields and the messages that name them.
    /// </summary>
    public static class MessageKeys
    {
        public const string ApplicationPath = "ApplicationPath";

        public const string ApplicationPathMustBeFullyQualified = "{0} must be a fully qualified file name in PascalCase.";

        public const string ResponseQueueName = "ResponseQueueName";

        public const string SkypeResponseQueue = "Skype response queue";

        /// <summary>
        /// Label first, then the queue name: "Skype response queue" and Q1 give "Skype response
        /// queue Q1 does not belong to the user."
        /// </summary>
        public const string SkypeQueueDoesNotBelongToUser = "{0} {1} does not belong to the user.";

        public const string NotUnique = "{0} '{1}' is already used.";
    }
}
