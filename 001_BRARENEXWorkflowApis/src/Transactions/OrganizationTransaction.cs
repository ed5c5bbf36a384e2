namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.OrganizationUsers;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The organization transaction over the panel database.
    /// </summary>
    public partial class OrganizationTransaction : ServicesBaseTransaction, IOrganizationTransaction
    {
        /// <inheritdoc />
        public OrganizationUserDto AddClientOrganization(OrganizationUserDto organizationUser, int apiUserId, int userId)
        {
            organizationUser.OrganizationId = Db.QueryFirstOrDefault<int?>(
                "with created as (insert into organizations (organization_name, created_by) " +
                "select user_name, @apiUserId from users where user_id = @userId and @OrganizationId::integer is null returning organization_id), " +
                "org as (select organization_id from created union all select organization_id from organizations where organization_id = @OrganizationId), " +
                "member as (insert into organization_users (organization_id, user_id, comment, created_by) " +
                "select organization_id, @userId, @Comment, @apiUserId from org on conflict do nothing returning organization_id) " +
                "update users set org_id = m.organization_id from member m where users.user_id = @userId returning m.organization_id",
                new { organizationUser.OrganizationId, organizationUser.Comment, apiUserId, userId });
            return organizationUser.OrganizationId == null ? null : organizationUser;
        }
    }
}
