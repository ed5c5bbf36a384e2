namespace BRARENEX.Workflow.Apis.Resources
{
    /// <summary>
    /// The texts of the error answers.
    /// </summary>
    public static class ErrorMessages
    {
        public static string InternalServerError => "An internal server error occurred while executing your request. Please try later.";
    }
}
