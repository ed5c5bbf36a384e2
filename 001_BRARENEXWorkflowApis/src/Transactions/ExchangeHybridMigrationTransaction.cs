/*
 * Each public method runs one call against the organisation's tenant, which comes from
 * ExchangeStandIn.Instance by organization id, and returns the result as an HTTP response built by
 * Reply. Create methods pass 201 and remove methods pass 204 with a null body. Reads keep the
 * default 200 and return the call's result as JSON. An ExchangeException never leaves these
 * methods: Reply turns it into 404, 409 or 400 with the exception message as the body. Start and
 * complete run the action first and then read the batch back by name, so the response shows the
 * batch after the change.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;

    /// <summary>
    /// Migration endpoints, batches and users in the organisation's Exchange Online.
    /// </summary>
    public class ExchangeHybridMigrationTransaction : ServicesBaseTransaction, IExchangeHybridMigrationTransaction
    {
        /// <inheritdoc />
        public HttpResponseMessage CreateMigrationEndpoint(ExchangeMigrationEndpointDto input, int organizationId) =>
            Reply(organizationId, t => t.NewMigrationEndpoint(input.EndpointName, input.RemoteServer, input.UserName, input.Password), HttpStatusCode.Created);

        /// <inheritdoc />
        public HttpResponseMessage GetAllMigrationEndpoints(ExchangeMigrationEndpointSearchDto search, int organizationId) =>
            Reply(organizationId, t => t.MigrationEndpoints.ToList());

        /// <inheritdoc />
        public HttpResponseMessage CreateMigrationBatch(NewMigrationBatchDto input, int organizationId) =>
            Reply(organizationId, t => t.NewMigrationBatch(input.Name, input.EndpointName, input.TargetDeliveryDomain, input.Users), HttpStatusCode.Created);

        /// <inheritdoc />
        public HttpResponseMessage GetMigrationBatches(MigrationBatchOpsDto input, int organizationId) =>
            Reply(organizationId, t => t.MigrationBatches.Where(b => input?.Name == null || string.Equals(b.Name, input.Name, StringComparison.OrdinalIgnoreCase)).ToList());

        /// <inheritdoc />
        public HttpResponseMessage StartMigrationBatch(MigrationBatchOpsDto input, int organizationId) =>
            Reply(organizationId, t => { t.StartMigrationBatch(input.Name); return t.MigrationBatches.First(b => string.Equals(b.Name, input.Name, StringComparison.OrdinalIgnoreCase)); });

        /// <inheritdoc />
        public HttpResponseMessage CompleteMigrationBatch(MigrationBatchOpsDto input, int organizationId) =>
            Reply(organizationId, t => { t.CompleteMigrationBatch(input.Name); return t.MigrationBatches.First(b => string.Equals(b.Name, input.Name, StringComparison.OrdinalIgnoreCase)); });

        /// <inheritdoc />
        public HttpResponseMessage RemoveMigrationBatch(string batchName, MigrationBatchOpsDto input, int organizationId) =>
            Reply(organizationId, t => { t.RemoveMigrationBatch(batchName); return null; }, HttpStatusCode.NoContent);

        /// <inheritdoc />
        public HttpResponseMessage GetMigrationUsers(MigrationBatchOpsDto input, int organizationId) =>
            Reply(organizationId, t => t.MigrationBatches.Where(b => input?.Name == null || string.Equals(b.Name, input.Name, StringComparison.OrdinalIgnoreCase)).SelectMany(b => b.Users).ToList());

        /// <inheritdoc />
        public HttpResponseMessage RemoveMigrationBatchUser(string userName, MigrationBatchUserDeletionDto input, string identityName) =>
            Reply(input.OrganizationId, t => { t.RemoveMigrationUser(userName); return null; }, HttpStatusCode.NoContent);

        /// <summary>
        /// The call's result with the status, or its refusal: 404 (unknown), 409 (exists), 400 (other) with the message.
        /// </summary>
        private static HttpResponseMessage Reply(int organizationId, Func<ExchangeTenant, object> call, HttpStatusCode status = HttpStatusCode.OK)
        {
            // Both paths assign body, the call's result or the error object, so the final step
            // always has a value to test.
            object body;
            try
            {
                // The tenant is looked up again on every call from organizationId. Whatever the
                // delegate returns becomes the body, so a delegate that returns null produces a
                // response with no content.
                body = call(ExchangeStandIn.Instance.Tenant(organizationId));
            }
            catch (ExchangeException e)
            {
                // The status passed in is replaced on failure. For example, a Duplicate error from
                // NewMigrationBatch turns the 201 into 409, and any error other than NotFound or
                // Duplicate gives 400. Only ExchangeException is caught, so any other exception
                // propagates to the caller.
                status = e.Error == ExchangeError.NotFound ? HttpStatusCode.NotFound : e.Error == ExchangeError.Duplicate ? HttpStatusCode.Conflict : HttpStatusCode.BadRequest;
                // The anonymous object has a single member, Message, so the error body carries
                // only the exception text.
                body = new { e.Message };
            }

            // Content stays null when body is null, which keeps 204 replies empty. Any other body
            // is written with JsonMediaTypeFormatter under the declared type object.
            return new HttpResponseMessage(status) { Content = body == null ? null : new ObjectContent<object>(body, new JsonMediaTypeFormatter()) };
        }
    }
}
