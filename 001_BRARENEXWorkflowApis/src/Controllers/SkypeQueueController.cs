/*
 * Exposes Web API endpoints under skype/queues to create, list, read, update and delete Skype
 * response queues, passing the work to ISkypeQueueTransaction. Each action returns an
 * HttpResponseMessage, and most wrap their work in ExceptionWrapper from BaseController. Actions
 * on a single queue compare the caller's user id from RequestContext.Principal with the queue's
 * owner before they read, change or delete it. Create checks the application paths first, then
 * checks that the queue name is unique, and only then adds the queue.
 */
using BRARENEX.Common.Constants;
using BRARENEX.Common.Constants.DataInput;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Helpers;
using BRARENEX.Workflow.Apis.Helpers.Extensions;
using BRARENEX.Workflow.Apis.Models.Skype;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [ValidateRights]
    [RoutePrefix("skype/queues")]
    public class SkypeQueueController : BaseController
    {
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly IOrganizationTransaction _orgTransaction;
        private readonly ISkypeQueueTransaction _skypeQueueTransaction;
        private readonly ISkypeServerTransaction _skypeServerTransaction;
        private readonly IServersTransaction _serversTransaction;
        private readonly IServerResourcesReportTransaction _serverResourceReportTransaction;

        /// <summary>
        /// The container supplies the transactions, and each one is stored once in its matching
        /// readonly field.
        /// </summary>
        public SkypeQueueController(IServersTransaction serversTransaction, IServerResourcesReportTransaction serverResourceTransaction
            , IUserPermissionsTransaction userPermTransaction, IOrganizationTransaction orgTransaction
            , ISkypeQueueTransaction skypeQueueTransaction, ISkypeServerTransaction skypeServerTransaction)
        {
            _serverResourceReportTransaction = serverResourceTransaction;
            _serversTransaction = serversTransaction;
            _userPermTransaction = userPermTransaction;
            _orgTransaction = orgTransaction;
            _skypeQueueTransaction = skypeQueueTransaction;
            _skypeServerTransaction = skypeServerTransaction;
        }

        /// <summary>
        /// Adds new skype response queue.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateModel]
        [Route("")]
        [Audit("SkypeQueue", "AddSkypeResponseQueue","","input.ResponseQueueName")]
        public HttpResponseMessage AddSkypeResponseQueue(SkypeQueueDto input)
        {
            // If any SkypeQueuePart has an ApplicationPath that fails the Pascal-case fully
            // qualified file name check, the whole request gets a 400. This runs before the name
            // uniqueness check.
            if (input.SkypeQueueParts.SafeAny(sip => !Utilities.ValidatePascalCaseFullyQualifiedFileName(sip.ApplicationPath)))
            {
                var errorMessga = StringHelpers.Format(MessageKeys.ApplicationPathMustBeFullyQualified, MessageKeys.ApplicationPath);
                return CreateErrorResponse(HttpStatusCode.BadRequest, errorMessga);
            }

            // Only the trimmed name is checked for uniqueness, but AddQueueToServer gets the input
            // unchanged. This check and the path check run outside ExceptionWrapper.
            if(!_skypeQueueTransaction.CheckUniqueResponseQueueName(input.ResponseQueueName.Trim()))
            {
                return NotUniqueResponse(MessageKeys.ResponseQueueName, input.ResponseQueueName);
            }
            return ExceptionWrapper(() =>
            {
                // The organization comes from the caller's identity, not from the request body, so
                // a queue is always added under the caller's own organization.
                int skypeQueueId = _skypeQueueTransaction.AddQueueToServer(input, RequestContext.Principal.Identity.GetHCOrganizationId());
                // The new queue id returned by AddQueueToServer is turned into the response.
                return CreateSkypeQueueResponse(skypeQueueId);
            });
        }

        [ValidateModel]
        [HttpGet]
        [Route("")]
        public HttpResponseMessage ListSkypeQueues([FromUri]SkypeQueueSearchDto searchDetails)
        {
            // A UserId filter is rewritten to its normalized form only when one is given. A null,
            // empty or whitespace value is passed to ListSkypeQueues unchanged.
            if (!string.IsNullOrWhiteSpace(searchDetails.UserId))
            {
                searchDetails.UserId = searchDetails.UserId.ToUserId().ToString();
            }

            return ExceptionWrapper(() =>
            {
                // The transaction builds the whole HttpResponseMessage here, unlike the other
                // actions, which build theirs in the controller.
                return _skypeQueueTransaction.ListSkypeQueues(searchDetails);
            });
        }

        /// <summary>
        /// Gets the skype queue details.
        /// </summary>
        /// <param name="skypeResponseQueueId">The skype response queue identifier.</param>
        /// <returns></returns>
        [HttpGet]
        [Route("{skypeResponseQueueId:int:min(1)}", Name = "GetSkypeQueueDetails")]
        public HttpResponseMessage GetSkypeQueueDetails(int skypeResponseQueueId)
        {
            // The caller id and the owner lookup are both read before ExceptionWrapper, so a
            // failure in GetOwner is not handled by it.
            int conditionalApiUserId = RequestContext.Principal.Identity.GetUserId();
            int ownerId = _skypeQueueTransaction.GetOwner(skypeResponseQueueId);

            return ExceptionWrapper(() =>
            {
                // A caller who is not the owner gets 404, with a message naming the queue id, and
                // no details are loaded.
                if (conditionalApiUserId != ownerId)
                {
                    var messageToReturn = StringHelpers.Format(MessageKeys.SkypeQueueDoesNotBelongToUser, MessageKeys.SkypeResponseQueue, skypeResponseQueueId);
                    return CreateErrorResponse(HttpStatusCode.NotFound, messageToReturn);
                }

                SkypeQueueDto skypeQueueToReturn = _skypeQueueTransaction.GetSkypeQueueDetails(skypeResponseQueueId);
                return Request.CreateResponse(HttpStatusCode.OK, skypeQueueToReturn);
            });
        }

        /// <summary>
        /// Deletes the skype queue.
        /// </summary>
        /// <param name="skypeResponseQueueId">The skype response queue identifier.</param>
        /// <returns></returns>
        [HttpDelete]
        [Route("{skypeResponseQueueId:int:min(1)}")]
        [Audit("SkypeQueue", "DeleteSkypeQueue","skypeResponseQueueId","")]
        public HttpResponseMessage DeleteSkypeQueue(int skypeResponseQueueId)
        {
            return ExceptionWrapper(() =>
            {
                // Here the ownership test runs inside ExceptionWrapper. The GET actions do their
                // owner lookup before it.
                int userId = RequestContext.Principal.Identity.GetUserId();
                if (!_skypeQueueTransaction.IsSkypeResponsebelongsToUser(skypeResponseQueueId, userId))
                {
                    string errorMessage = StringHelpers.Format("{0} {1} not belongs to user {2}"
                        , MessageKeys.SkypeResponseQueue, skypeResponseQueueId, userId);
                    // A failed ownership check on delete gives 404, and the message names the
                    // queue id and the caller's user id.
                    return CreateErrorResponse(HttpStatusCode.NotFound, errorMessage);
                }

                // The delete is reached only after IsSkypeResponsebelongsToUser has confirmed that
                // the caller owns the queue.
                _skypeQueueTransaction.DeleteSkypeQueue(skypeResponseQueueId);
                return Request.CreateResponse(HttpStatusCode.OK);
            });
        }


        /// <summary>
        /// Updates the skype queue properties.
        /// </summary>
        /// <param name="skypeResponseQueueId">The skype response queue identifier.</param>
        /// <param name="skypeQueueDto">The skype queue dto.</param>
        /// <returns></returns>
        [HttpPut]
        [ValidateModel]
        [Route("{skypeResponseQueueId:int:min(1)}/properties", Name = "UpdateSkypeQueueProperties")]
        [Audit("SkypeQueue", "UpdateSkypeQueueProperties","skypeResponseQueueId","skypeQueueDto.ResponseQueueName")]
        public HttpResponseMessage UpdateSkypeQueueProperties(int skypeResponseQueueId, SkypeQueueDto skypeQueueDto)
        {
            return ExceptionWrapper(() =>
            {
                int userId = RequestContext.Principal.Identity.GetUserId();
                if (!_skypeQueueTransaction.IsSkypeResponsebelongsToUser(skypeResponseQueueId, userId))
                {
                    string errorMessage = StringHelpers.Format("{0} {1} not belongs to user {2}"
                        , MessageKeys.SkypeResponseQueue, skypeResponseQueueId, userId);
                    // Update uses the same ownership test as delete but answers with 401, not 404.
                    // Clients see different status codes for the same condition.
                    return CreateErrorResponse(HttpStatusCode.Unauthorized, errorMessage);
                }

                // The route id replaces any SkypeQueueId sent in the body. This way the queue that
                // is updated is always the one whose ownership was just checked. For example, a
                // body id of 9 sent to /skype/queues/4/properties updates queue 4.
                skypeQueueDto.SkypeQueueId = skypeResponseQueueId;
                _skypeQueueTransaction.UpdateNoneStatusSkypeConfiguration(skypeQueueDto);
                return Request.CreateResponse(HttpStatusCode.OK);
            });

        }

        /// <summary>
        /// Gets the skype queue properties.
        /// </summary>
        /// <param name="skypeResponseQueueId">The skype response queue identifier.</param>
        /// <returns></returns>
        [HttpGet]
        [Route("{skypeResponseQueueId:int:min(1)}/properties", Name = "GetSkypeQueueProperties")]
        public HttpResponseMessage GetSkypeQueueProperties(int skypeResponseQueueId)
        {
            // This follows the same owner-before-wrapper pattern as GetSkypeQueueDetails, so the
            // same 404 rule applies.
            int conditionalApiUserId = RequestContext.Principal.Identity.GetUserId();
            int ownerId = _skypeQueueTransaction.GetOwner(skypeResponseQueueId);

            return ExceptionWrapper(() =>
            {
                if (conditionalApiUserId != ownerId)
                {
                    var messageToReturn = StringHelpers.Format(MessageKeys.SkypeQueueDoesNotBelongToUser, MessageKeys.SkypeResponseQueue, skypeResponseQueueId);
                    return CreateErrorResponse(HttpStatusCode.NotFound, messageToReturn);
                }

                // This returns the properties view of the queue, not the full SkypeQueueDto that
                // GetSkypeQueueDetails returns.
                var skypeQueueToReturn = _skypeQueueTransaction.GetSkypeQueueProperties(skypeResponseQueueId);

                return Request.CreateResponse(HttpStatusCode.OK, skypeQueueToReturn);
            });
        }


    }
}
