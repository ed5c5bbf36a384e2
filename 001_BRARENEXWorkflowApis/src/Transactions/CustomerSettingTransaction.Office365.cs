/*
 * Picks one server with a given role for an organisation, preferring a server assigned to that
 * organisation over a shared server with no organisation.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.Servers;

    /// <summary>
    /// The servers of an organisation by role.
    /// </summary>
    public partial class CustomerSettingTransaction
    {
        /// <inheritdoc />
        public PlatformServerDto GetFirstServerIdByRoleId(int owner, int apiUserId, int organizationId, int serverRoleId)
        {
            // Because nulls sort last, a server assigned to the organisation wins over a shared
            // one, and ties go to the lowest server_id. With no match, an empty PlatformServerDto
            // is returned instead of null.
            return Db.QueryFirstOrDefault<PlatformServerDto>(
                "select server_id, server_name, platform_id, user_id from servers where server_role_id = @serverRoleId " +
                "and (organization_id is null or organization_id = @organizationId) order by organization_id nulls last, server_id limit 1",
                new { serverRoleId, organizationId }) ?? new PlatformServerDto();
        }
    }
}
