namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Net.Http;
    using BRARENEX.Workflow.Apis.Models.Office365;

    /// <summary>
    /// The Exchange Online side of a hybrid organisation: migration endpoints, batches and their users. Each call
    /// answers with its HTTP reply: the result, or 404 / 409 / 400 with the refusal's message.
    /// </summary>
    public interface IExchangeHybridMigrationTransaction
    {
        /// <summary>
        /// Creates a migration endpoint in the organisation (201).
        /// </summary>
        HttpResponseMessage CreateMigrationEndpoint(ExchangeMigrationEndpointDto input, int organizationId);

        /// <summary>
        /// The organisation's migration endpoints.
        /// </summary>
        HttpResponseMessage GetAllMigrationEndpoints(ExchangeMigrationEndpointSearchDto search, int organizationId);

        /// <summary>
        /// Creates a migration batch (201).
        /// </summary>
        HttpResponseMessage CreateMigrationBatch(NewMigrationBatchDto input, int organizationId);

        /// <summary>
        /// The organisation's migration batches (the named one only, when a name is given).
        /// </summary>
        HttpResponseMessage GetMigrationBatches(MigrationBatchOpsDto input, int organizationId);

        /// <summary>
        /// Starts the named batch.
        /// </summary>
        HttpResponseMessage StartMigrationBatch(MigrationBatchOpsDto input, int organizationId);

        /// <summary>
        /// Completes the named batch.
        /// </summary>
        HttpResponseMessage CompleteMigrationBatch(MigrationBatchOpsDto input, int organizationId);

        /// <summary>
        /// Removes the batch (204).
        /// </summary>
        HttpResponseMessage RemoveMigrationBatch(string batchName, MigrationBatchOpsDto input, int organizationId);

        /// <summary>
        /// The users of the named batch, or of every batch.
        /// </summary>
        HttpResponseMessage GetMigrationUsers(MigrationBatchOpsDto input, int organizationId);

        /// <summary>
        /// Removes the user from its batch in the given organisation, at the caller's request (204).
        /// </summary>
        HttpResponseMessage RemoveMigrationBatchUser(string userName, MigrationBatchUserDeletionDto input, string identityName);
    }
}
