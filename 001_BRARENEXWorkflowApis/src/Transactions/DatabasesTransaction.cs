/*
 * Deactivates databases and database hosts by clearing a flag rather than deleting rows. It also
 * lists a website's active additional databases together with the connection details of their
 * hosts. Every result is wrapped in TransactionResult as a success.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Databases;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The websites' databases and their hosts over the databases and database_hosts tables.
    /// </summary>
    public class DatabasesTransaction : ServicesBaseTransaction, IDatabasesTransaction
    {
        /// <inheritdoc />
        public TransactionResult<bool> DeactivateDatabaseById(int databaseId, int websiteId)
        {
            // The is_active condition makes a repeat call affect no row. Ok(false) therefore means
            // the database was already inactive, is absent, or belongs to another website. The
            // result is never a failure.
            return TransactionResult<bool>.Ok(Db.Execute(
                "update databases set is_active = false where database_id = @databaseId and website_id = @websiteId and is_active", new { databaseId, websiteId }) > 0);
        }

        /// <inheritdoc />
        public TransactionResult<bool> DeactivateDatabaseHostById(int databaseHostId)
        {
            // Ok(true) is returned only for the call that actually deactivates an active host.
            return TransactionResult<bool>.Ok(Db.Execute("update database_hosts set is_active = false where database_host_id = @databaseHostId and is_active", new { databaseHostId }) > 0);
        }

        /// <inheritdoc />
        public TransactionResult<IList<AdditionalDatabaseDto>> GetAdditionalDatabases(int websiteId)
        {
            // The inner join drops databases whose host row is missing. Host columns are aliased
            // with a host_ prefix so they map onto the DTO.
            return TransactionResult<IList<AdditionalDatabaseDto>>.Ok(Db.Query<AdditionalDatabaseDto>(
                "select d.database_id as id, d.name, h.admin_user_name as host_admin_user_name, h.admin_password as host_admin_password, h.port as host_port " +
                "from databases d join database_hosts h on h.database_host_id = d.database_host_id where d.website_id = @websiteId and d.is_additional and d.is_active order by d.database_id",
                new { websiteId }));
        }
    }
}
