namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.Organization;

    /// <summary>
    /// Reads shared by the Office 365 transactions: an owner's organisation and the settings of a server role.
    /// </summary>
    internal static class Office365Data
    {
        /// <summary>
        /// The domain, Exchange provisioning server and administrator's address of the owner's Office 365 organisation,
        /// or KeyNotFoundException.
        /// </summary>
        public static CustomerDetailDto Organization(DataContext db, int owner, int organizationId)
        {
            return db.QueryFirstOrDefault<CustomerDetailDto>(
                "select o.organization_id as customer_detail_id, o.domain_name as customer_domain_name, " +
                "(select s.server_name from servers s where s.server_role_id = @role and (s.organization_id is null or s.organization_id = o.organization_id) " +
                "order by s.organization_id nulls last, s.server_id limit 1) as provisioning_server_fqdn, " +
                "(select u.primary_email_address from o365_users u where u.organization_id = o.organization_id and u.is_admin and u.status <> 'Deleted' " +
                "order by u.o365_user_id limit 1) as admin_primary_email_address " +
                "from organizations o where o.organization_id = @organizationId and o.owner_id = @owner and o.is_office365",
                new { owner, organizationId, role = (int)ServerRoles.O365ProvisioningExchange })
                ?? throw new KeyNotFoundException("The Office 365 organization " + organizationId + " does not exist.");
        }

        /// <summary>
        /// The settings of the server role by name (empty when it has none).
        /// </summary>
        public static Dictionary<string, string> RoleSettings(DataContext db, int serverRoleId)
        {
            return db.Query<KeyValuePair<string, string>>(
                "select setting_name as key, setting_value as value from server_role_settings where server_role_id = @serverRoleId", new { serverRoleId })
                .ToDictionary(s => s.Key, s => s.Value);
        }
    }
}
