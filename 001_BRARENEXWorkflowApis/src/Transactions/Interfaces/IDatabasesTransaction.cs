namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.Databases;
    using System.Collections.Generic;
    /// <summary>
    /// The databases transaction.
    /// </summary>
    public interface IDatabasesTransaction
    {
    
        /// <summary>
        /// Deactivates the website's database; whether it was active.
        /// </summary>
        TransactionResult<bool> DeactivateDatabaseById(int databaseId, int websiteId);

        /// <summary>
        /// Deactivates the database host; whether it was active.
        /// </summary>
        TransactionResult<bool> DeactivateDatabaseHostById(int databaseHostId);

        /// <summary>
        /// The website's active additional databases.
        /// </summary>
        TransactionResult<IList<AdditionalDatabaseDto>> GetAdditionalDatabases(int websiteId);
    }
}
