namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The automated operations on the panel users.
    /// </summary>
    public interface IUserServicesTransaction
    {
        /// <summary>
        /// Disables the active client users that have been in no organisation for the grace period
        /// (appSettings "DisableUnassignedUsersAfterDays"); the count.
        /// </summary>
        AutomatedServiceResultDto AutomatedDisableUsers(UserDetailDto caller);
    }
}
