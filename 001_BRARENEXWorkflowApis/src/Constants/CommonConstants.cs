/*
 * String values for Skype user actions: the statuses of bulk user rows, the default location
 * policy name, a front-end update label and the disabled state of the directory PIN policy.
 */
namespace BRARENEX.Workflow.Apis.Constants
{
    /// <summary>
    /// The Skype constants of the user actions.
    /// </summary>
    public static class CommonConstants
    {
        public const string BULK_USER_DUPLICATE_USER = "DuplicateUser";

        public const string BULK_USER_SUCCESS_STATUS = "Success";

        public const string BULK_USER_FAILURE_STATUS = "Failure";

        public const string LOCATION_POLICY_NAME = "Global";

        public const string SKYPE_EI_POWER_VERSION_CU6 = "CU6";

        public const string SKYPE_DIRECTORY_PIN_POLICY_DISABLED = "Disabled";
    }
}
