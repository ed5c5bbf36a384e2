namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// The automated sending of the queued mails.
    /// </summary>
    public interface IEmailServicesTransaction
    {
        /// <summary>
        /// Sends the mails of the queue that are not sent yet and marks them sent; the counts.
        /// </summary>
        AutomatedServiceResultDto Automated_Send_Emails(UserDetailDto caller);
    }
}
