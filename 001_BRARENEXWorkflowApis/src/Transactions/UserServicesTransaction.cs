/*
 * Disables stale client accounts in one bulk update and reports how many rows it changed.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Configuration;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The automated operations on the users table.
    /// </summary>
    public class UserServicesTransaction : ServicesBaseTransaction, IUserServicesTransaction
    {
        /// <inheritdoc />
        public AutomatedServiceResultDto AutomatedDisableUsers(UserDetailDto caller)
        {
            // The age threshold comes from app settings and defaults to 30 days; a non-numeric
            // setting throws before anything is updated.
            var days = int.Parse(ConfigurationManager.AppSettings["DisableUnassignedUsersAfterDays"] ?? "30");
            // Only enabled client-role users with org_id 0, no organization_users row and a
            // creation date older than the threshold are disabled; with 30 days, a user created 45
            // days ago qualifies. A null caller is recorded as modified_by 0.
            var disabled = Db.Execute(
                "update users u set status_id = @disabled, modified_by = @callerId, modified_date = now() from roles r " +
                "where r.role_id = u.role_id and r.flag = 'client' and u.status_id = @enabled and u.org_id = 0 " +
                "and u.created_date < now() - make_interval(days => @days) and not exists (select 1 from organization_users o where o.user_id = u.user_id)",
                new { disabled = Constants.DisableSubscriber, enabled = Constants.EnableSubscriber, callerId = caller?.UserId ?? 0, days });
            // Status is always true here; Processed is the number of rows the update changed.
            return new AutomatedServiceResultDto { Status = true, Processed = disabled };
        }
    }
}
