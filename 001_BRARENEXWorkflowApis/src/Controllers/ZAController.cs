namespace BRARENEX.Workflow.Apis.Controllers
{
    using System.Diagnostics;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The API log of the website calls that other actions make on a user's behalf (no routes of its own).
    /// </summary>
    public class ZAController : BaseController
    {
        private readonly IDatabasesTransaction _databasesTransaction;

        /// <summary>
        /// Keeps the databases transaction; the user, role and permission transactions are handed over as the callers hold them.
        /// </summary>
        public ZAController(IDatabasesTransaction databasesTransaction, IUserTransaction userTransaction, IUserRoleTransaction userRoleTransaction, IUserPermissionsTransaction userPermissionsTransaction)
        {
            _databasesTransaction = databasesTransaction;
        }

        /// <summary>
        /// Logs (to the trace) a call on the website and on each of its additional databases.
        /// </summary>
        public void ApiLoggingByWebsiteId(int websiteId)
        {
            var databases = _databasesTransaction.GetAdditionalDatabases(websiteId).Data;
            Trace.TraceInformation("API call on website {0} and its databases {1}", websiteId, string.Join(", ", databases.Select(d => d.Name)));
        }
    }
}
