/*
 * Mails a provider a notice that an API user changed something for that provider's customers on a
 * server. The provider's address and the server's name are read from the database before the
 * message text is built and handed to SendMail.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The notices of the controllers' transactions, mailed to the providers.
    /// </summary>
    public class CommonTransaction : ServicesBaseTransaction, ICommonTransaction
    {
        /// <inheritdoc />
        public void SendEmailOnControllerTransactions(int accountType, UserDetailDto apiUser, string details, int? providerId, DalConstants.BalanceIDs balanceId, int cResourceId,
            DalConstants.ReportResourceType reportResourceType, bool isBilled, DalConstants.ModuleReferenceType moduleReferenceType, int serverId)
        {
            var email = Db.QueryFirstOrDefault<string>("select email from users where user_id = @providerId", new { providerId });
            // A null providerId, a provider with no user row or a null email all end the call
            // here, with no mail sent and no error raised.
            if (email == null)
            {
                return;
            }

            // An unknown serverId yields a null name, which concatenation renders as empty text,
            // so the mail still goes out. The subject and body show the enum names of
            // moduleReferenceType and reportResourceType.
            var serverName = Db.QueryFirstOrDefault<string>("select server_name from servers where server_id = @serverId", new { serverId });
            SendMail(
                email,
                moduleReferenceType + " changed",
                apiUser.DisplayName + " (" + apiUser.UserName + ") changed the " + reportResourceType + " of your customers on the server " + serverName + ". " + details);
        }
    }
}
