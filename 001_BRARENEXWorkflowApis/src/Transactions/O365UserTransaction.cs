/*
 * Reads one Office 365 user row, with its picture, but only when its organisation belongs to owner
 * and the user is not marked Deleted; the detail read is the same lookup.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.UserResources;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Office 365 users over o365_users.
    /// </summary>
    public class O365UserTransaction : ServicesBaseTransaction, IO365UserTransaction
    {
        /// <inheritdoc />
        public O365UserDto GetO365User(int owner, int apiUserId, int userId)
        {
            // A missing row, a deleted one or one under another owner all give null here, which
            // becomes a KeyNotFoundException naming userId.
            return Db.QueryFirstOrDefault<O365UserDto>(
                "select " + new O365UserGetRecordDto().Columns + ", u.picture from o365_users u join organizations o on o.organization_id = u.organization_id " +
                "where u.o365_user_id = @userId and o.owner_id = @owner and u.status <> 'Deleted'", new { userId, owner })
                ?? throw new KeyNotFoundException("The Office 365 user " + userId + " does not exist.");
        }

        /// <inheritdoc />
        public O365UserDto GetUserDetailDAL(int owner, int apiUserId, int userId)
        {
            // Has the same owner scope and not-found exception as GetO365User.
            return GetO365User(owner, apiUserId, userId);
        }
    }
}
