/*
 * Reads every row of the platforms table, active or not, into PlatformDto objects through the base
 * class's Db, returning them in ascending platform_id order.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Platform;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Hosting platforms over the platforms table.
    /// </summary>
    public class PlatformTransaction : ServicesBaseTransaction, IPlatformTransaction
    {
        /// <inheritdoc />
        public List<PlatformDto> GetAllPlatform()
        {
            return Db.Query<PlatformDto>("select platform_id, platform_name, is_active from platforms order by platform_id");
        }
    }
}
