namespace BRARENEX.Common.Constants
{
    /// <summary>
    /// Reasons given in the headers of refused password requests.
    /// </summary>
    public static class ErrorMessages
    {
        public const string UserNameOrEmailNotFound = "User name or e-mail not found.";

        public const string SpamProcessDetected = "Too many password requests.";

        public const string UuidNotExist = "The confirmation hash does not exist.";

        public const string PasswordExpiry = "The confirmation hash has expired.";
    }
}
