namespace BRARENEX.Workflow.Apis.Resources
{
    /// <summary>
    /// The texts of the marketplace refusals.
    /// </summary>
    public static class ResourceMessages
    {
        public static string notWorkingOnIIS => "The marketplace does not work on IIS web servers.";
        public static string signupRecordNotFoundValidationMessage => "No site was found for the sign-up on the server.";
        public static string signupNotValidValidationMessage => "The site is not ready for a sign-up: its auto-join token is missing.";
        public static string notAvailableFortheServer => "The marketplace is not available for the server.";

        /// <summary>
        /// The refusal while a job of the kind is still pending.
        /// </summary>
        public static string installationInProgressValidationMessage(string kind) => "An " + kind + " is already in progress.";

        /// <summary>
        /// The refusal of a domain another sign-up holds.
        /// </summary>
        public static string domainInUse(string holder, string place) => "The domain is already in use by another " + holder + " " + place + ".";
    }
}
