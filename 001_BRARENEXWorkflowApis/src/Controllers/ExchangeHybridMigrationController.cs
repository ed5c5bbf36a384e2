/*
 * Serves the Exchange hybrid migration operations under the office365 route prefix: it creates and
 * lists migration endpoints, creates, lists, starts, completes and removes migration batches, and
 * lists or removes batch users. Each action runs the same gate. It asks the user-permissions
 * transaction for the organization id linked to the Exchange hybrid managed role. It lets the
 * request through only when the request's organization id equals that id or is in
 * AppConstants.ExchHybOnlyFunctionsIds, and otherwise it returns 403 Forbidden with a fixed
 * message. A permitted request goes unchanged to the migration transaction, which builds the HTTP
 * response returned to the caller.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Office365;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Models.Organization;
using BRARENEX.Workflow.Apis.ValidationRules;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// ValidateRights is declared at class level, so it covers every action here, and the
    /// organization check inside each action is applied in addition to it.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("office365")]
    public class ExchangeHybridMigrationController : BaseController
    {
        /// <summary>
        /// Each permitted request is passed to this transaction, which produces the response. The
        /// controller itself only decides between passing the request on and returning 403.
        /// </summary>
        private readonly IExchangeHybridMigrationTransaction _exchangeHybridMigrationTransaction;
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IOrganizationTransaction _orgTransaction;
        private readonly IExgMailboxTransaction _exgMailboxTransaction;

        /// <summary>
        /// The injected dependencies are the only state the controller holds, so each request is
        /// handled on its own, with nothing carried over between calls.
        /// </summary>
        public ExchangeHybridMigrationController(IExchangeHybridMigrationTransaction exchangeHybridMigrationTransaction, IOrganizationTransaction organizationTransaction, IUserPermissionsTransaction userPermTransaction, IExgMailboxTransaction exgMailboxTransaction)
        {
            _exchangeHybridMigrationTransaction = exchangeHybridMigrationTransaction;
            _userPermissionsTransaction = userPermTransaction;
            _orgTransaction = organizationTransaction; 
            _exgMailboxTransaction = exgMailboxTransaction;
        }


        [HttpPost]
        [ValidateModel]
        [Audit("ExchangeHybridMigration", "CreateMigrationEndpoint", "", "input.EndpointName")]
        [Route("migration-endpoint")]
        public HttpResponseMessage CreateMigrationEndpoint(ExchangeMigrationEndpointDto input)
        {
            // The organization id is looked up again on every request and is not stored. For
            // example, if this returns 42, a request for organization 42 passes, and a request for
            // organization 7 passes only if 7 is listed in ExchHybOnlyFunctionsIds.
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            // This two-part test is copied into all nine actions, so changing the access rule
            // means changing every copy the same way.
            if (input.OrganizationId == onPremisesorganizationId || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.CreateMigrationEndpoint(input, onPremisesorganizationId);

            // The body is a plain string and does not say which of the two conditions failed.
            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [ValidateModel]
        [Route("migration-endpoint")]
        [HttpGet]
        public HttpResponseMessage GetAllMigrationEndpoints([FromUri] ExchangeMigrationEndpointSearchDto searchDto)
        {
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if ((searchDto.OrganizationId == onPremisesorganizationId) || AppConstants.ExchHybOnlyFunctionsIds.Contains(searchDto.OrganizationId))
                return _exchangeHybridMigrationTransaction.GetAllMigrationEndpoints(searchDto, onPremisesorganizationId);

           return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [ValidateModel]
        [Route("migration-batch")]
        [HttpPost]
        [Audit("ExchangeHybridMigration", "CreateMigrationBatch", "", "input.Name")]
        public HttpResponseMessage CreateMigrationBatch(NewMigrationBatchDto input)
        {
            // Creation is audited under the batch name taken from input.Name, while the access
            // check depends only on input.OrganizationId.
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if(input.OrganizationId ==  onPremisesorganizationId  || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
              return   _exchangeHybridMigrationTransaction.CreateMigrationBatch(input, onPremisesorganizationId);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [Route("migration-batch")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetMigrationBatches([FromUri]MigrationBatchOpsDto input)
        {
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if (input.OrganizationId == onPremisesorganizationId || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.GetMigrationBatches(input, onPremisesorganizationId);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [Route("migration-batch/start")]
        [HttpPut]
        [Audit("ExchangeHybridMigration", "StartMigrationBatch", "", "input.Name")]
        [ValidateModel]
        public HttpResponseMessage StartMigrationBatch(MigrationBatchOpsDto input)
        {
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if (input.OrganizationId == onPremisesorganizationId || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.StartMigrationBatch(input, onPremisesorganizationId);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [Route("migration-batch/complete")]
        [HttpPut]
        [Audit("ExchangeHybridMigration", "CompleteMigrationBatch", "", "input.Name")]
        [ValidateModel]
        public HttpResponseMessage CompleteMigrationBatch(MigrationBatchOpsDto input)
        {
            // Completing a batch goes through the same gate as starting it. The organization id
            // returned by the permissions lookup is what is passed on, not any value the client
            // sends.
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if (input.OrganizationId == onPremisesorganizationId || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.CompleteMigrationBatch(input, onPremisesorganizationId);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [Route("migration-batch/{batchName}")]
        [HttpDelete]
        [Audit("ExchangeHybridMigration", "RemoveMigrationBatch", "", "batchName")]
        [ValidateModel]
        public HttpResponseMessage RemoveMigrationBatch(string batchName, [FromBody]MigrationBatchOpsDto input)
        {
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if ((input.OrganizationId == onPremisesorganizationId) || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.RemoveMigrationBatch(batchName, input, onPremisesorganizationId);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [Route("migration-batch/users")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetMigrationUsers([FromUri]MigrationBatchOpsDto input)
        {
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            // The literal route migration-batch/users serves only GET here, and the parameterised
            // migration-batch/{batchName} serves only DELETE, so the HTTP method keeps the two
            // routes apart.
            if ((input.OrganizationId == onPremisesorganizationId) || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.GetMigrationUsers(input,onPremisesorganizationId);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

        [Route("migration-batch/users/{userName}")]
        [HttpDelete]
        [ValidateModel]
        [Audit("ExchangeHybridMigration", "RemoveMigrationBatchUser", "", "userName")]
        public HttpResponseMessage RemoveMigrationBatchUser(string userName, [FromBody]MigrationBatchUserDeletionDto input)
        {
            int onPremisesorganizationId = _userPermissionsTransaction.GetUserOrganizationIdByRole(AppConstants.EXCH_HYB_MANAGED_ROLEID);

            if ((input.OrganizationId == onPremisesorganizationId) || AppConstants.ExchHybOnlyFunctionsIds.Contains(input.OrganizationId))
                return _exchangeHybridMigrationTransaction.RemoveMigrationBatchUser(userName, input, ApiUser.Identity.Name);

            return Request.CreateResponse(HttpStatusCode.Forbidden, "No Access to Exchange Hybrid in Specified Org..!");
        }

    }

}
