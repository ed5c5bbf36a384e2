/*
 * Reads panel organisations and links users to them with SQL over organizations,
 * organization_users and users; the Office 365 methods of the same partial class sit alongside.
 * Lookups by id return null when nothing matches. Checks run in the database, except in
 * ExistsOrganization, which filters in memory.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Linq;
    using System;
    using BRARENEX.Workflow.Apis.Models.Organization;
    using BRARENEX.Workflow.Apis.Models.OrganizationUsers;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The organization transaction over the panel database.
    /// </summary>
    public partial class OrganizationTransaction : ServicesBaseTransaction, IOrganizationTransaction
    {
        /// <inheritdoc />
        public OrganizationUserDto AddClientOrganization(OrganizationUserDto organizationUser, int apiUserId, int userId)
        {
            // A single statement does the work. With no OrganizationId, it creates an organisation
            // named after the user's user_name (the ::integer cast gives the null parameter a
            // type); otherwise it uses the given id. The membership insert ignores conflicts, and
            // users.org_id is set and the id returned only when a membership row was really
            // inserted. For example, a user already in organisation 7 who passes OrganizationId 7
            // gets null.
            organizationUser.OrganizationId = Db.QueryFirstOrDefault<int?>(
                "with created as (insert into organizations (organization_name, created_by) " +
                "select user_name, @apiUserId from users where user_id = @userId and @OrganizationId::integer is null returning organization_id), " +
                "org as (select organization_id from created union all select organization_id from organizations where organization_id = @OrganizationId), " +
                "member as (insert into organization_users (organization_id, user_id, comment, created_by) " +
                "select organization_id, @userId, @Comment, @apiUserId from org on conflict do nothing returning organization_id) " +
                "update users set org_id = m.organization_id from member m where users.user_id = @userId returning m.organization_id",
                new { organizationUser.OrganizationId, organizationUser.Comment, apiUserId, userId });
            // null means no membership was added: the user or organisation is unknown, or the
            // membership already existed.
            return organizationUser.OrganizationId == null ? null : organizationUser;
        }

        /// <inheritdoc />
        public bool ExistsOrganization(Func<OrganizationDto, bool> predicate)
        {
            // Loads every organisation with only id and name, then applies the predicate in
            // memory, so the predicate can rely only on those two fields.
            return Db.Query<OrganizationDto>("select organization_id as id, organization_name from organizations").Any(predicate);
        }
        #region Exchange

        /// <inheritdoc />
        public OrganizationDto GetOrganization(int organizationId)
        {
            // Returns null when the id is unknown; only id, name and state are filled.
            return Db.QueryFirstOrDefault<OrganizationDto>("select organization_id as id, organization_name, state_id from organizations where organization_id = @organizationId", new { organizationId });
        }

        /// <inheritdoc />
        public OrganizationDto GetOrganizationById(int organizationId)
        {
            var organization = GetOrganization(organizationId);
            if (organization != null)
            {
                // Member user ids in order of joining, with user_id breaking ties.
                organization.AppApiUserId = Db.Query<AppApiUserDto>(
                    "select user_id as api_user_id from organization_users where organization_id = @organizationId order by created_date, user_id", new { organizationId }).ToList();
            }

            // null when the organisation does not exist; otherwise its member list is filled, and
            // is empty when it has no members.
            return organization;
        }

        /// <inheritdoc />
        public OrganizationDto GetOrganizationByOrganizationId(int organizationId) => GetOrganization(organizationId);

        /// <inheritdoc />
        public UserDetailDto GetUserByOrganizationId(int organizationId)
        {
            // With no lead user, user_id is 0, owner_id falls back to the organisation's creator,
            // org_id falls back to the organisation itself, and user_name and email are null.
            return Db.QueryFirstOrDefault<UserDetailDto>(
                "select coalesce(o.lead_user_id, 0) as user_id, coalesce(u.owner_id, o.created_by) as owner_id, u.user_name, u.email, coalesce(u.org_id, o.organization_id) as org_id " +
                "from organizations o left join users u on u.user_id = o.lead_user_id where o.organization_id = @organizationId", new { organizationId });
        }

        /// <inheritdoc />
        public bool IsUserAuthorized(int userId, int organizationId)
        {
            // The decision is left entirely to the database function can_access_organization.
            return Db.ExecuteScalar<bool>("select can_access_organization(@organizationId, @userId)", new { organizationId, userId });
        }

        #endregion

        #region Office 365 resource mailboxes

        /// <inheritdoc />
        public bool ValidateOrganization(int organizationId)
        {
            // True only when the organisation exists and its state is Active.
            return Db.ExecuteScalar<bool>("select exists (select 1 from organizations where organization_id = @organizationId and state_id = @active)",
                new { organizationId, active = (int)BRARENEX.Common.Constants.Enums.OrganizationStates.Active });
        }

        #endregion
    }
}
