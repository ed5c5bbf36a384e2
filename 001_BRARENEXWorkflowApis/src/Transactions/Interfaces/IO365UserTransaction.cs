namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.UserResources;

    /// <summary>
    /// The Office 365 users of an owner's organisations.
    /// </summary>
    public interface IO365UserTransaction
    {
        /// <summary>
        /// The user (without its password), or KeyNotFoundException.
        /// </summary>
        O365UserDto GetO365User(int owner, int apiUserId, int userId);

        /// <summary>
        /// The user's id and address, or KeyNotFoundException.
        /// </summary>
        O365UserDto GetUserDetailDAL(int owner, int apiUserId, int userId);
    }
}
