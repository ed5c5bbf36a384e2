/*
 * Looks up one composite resource in c_resources by its resource_id and returns the first match as
 * CResourceInfo, or null when no row matches.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The composite resource transaction over the panel database.
    /// </summary>
    public class CResourceTransaction : ServicesBaseTransaction, ICResourceTransaction
    {
        /// <inheritdoc />
        public CResourceInfo GetCResourceInfo(int resourceId)
        {
            // c_resource_id is aliased to id so it maps onto the DTO by name.
            return Db.QueryFirstOrDefault<CResourceInfo>("select c_resource_id as id, resource_id, resource_name from c_resources where resource_id = @resourceId", new { resourceId });
        }
    }
}
