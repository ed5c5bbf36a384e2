/*
 * Exposes four HTTP endpoints under the msazure prefix, each passing its input to the injected
 * Azure transaction service and turning the returned result into an HTTP response. Every action
 * follows the same pattern. It calls the transaction and returns the result's Data with its Status
 * when that status is 200. Otherwise it returns an error response carrying the result's Message
 * under that status. Any thrown exception is logged through the base controller and answered with
 * 500. The two POST actions take a model-validated body and carry Audit attributes; the two GET
 * actions take no body.
 */
#region NameSpaces

using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.MicrosoftAzure;
using BRARENEX.Workflow.Apis.Models.Servers;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;

#endregion

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Paths here start with msazure, for example msazure/regions, and ValidateRights on the class
    /// applies to all four actions.
    /// </summary>
    [RoutePrefix("msazure")]
    [ValidateRights]
    public class MicrosoftAzureController : BaseController
    {
        private readonly IMicrosoftAzureTransaction _azureTransaction;
        private readonly IServersTransaction _serverTransaction;

        /// <summary>
        /// No null checks are made, so a null azure transaction only shows up as an exception
        /// inside an action, which the catch turns into a 500.
        /// </summary>
        public MicrosoftAzureController(IMicrosoftAzureTransaction azureTransaction, IServersTransaction serverTransaction)
        {
            _azureTransaction = azureTransaction;
            _serverTransaction = serverTransaction;
        }

        #region Actions

        [Audit("MicrosoftAzure", "GetMicrosoftAzureSettings", "", "input.Action")]
        [HttpPost, Route("details"), ValidateModel]
        public HttpResponseMessage GetMicrosoftAzureSettings([FromBody] MicrosoftAzureDto input)
        {
            HttpResponseMessage response;

            try
            {
                var result = _azureTransaction.GetMicrosoftAzureSettings(input);

                // Status is an int compared with 200; any other value, such as 404, is cast to
                // HttpStatusCode and sent with Message only, so Data is dropped on non-OK results.
                if (result.Status == (int)HttpStatusCode.OK)
                    response = Request.CreateResponse((HttpStatusCode)result.Status, result.Data);
                else
                    response = Request.CreateErrorResponse((HttpStatusCode)result.Status, result.Message);
            }
            catch (Exception ex)
            {
                // The exception is logged here but never sent to the client; the body holds only
                // the resource message.
                base.LogException(ex);
                response = Request.CreateErrorResponse(HttpStatusCode.InternalServerError, Resources.ErrorMessages.InternalServerError);
            }

            return response;
        }

        [Audit("MicrosoftAzure", "GetAzureOsTemplateSettings", "", "input.Action")]
        [HttpPost, Route("{serverRoleId:int:min(1)}/ostemplate/details"), ValidateModel]
        public HttpResponseMessage GetAzureOsTemplateSettings(int serverRoleId, [FromBody] AzureOsTemplateDto input)
        {
            HttpResponseMessage response;

            try
            {
                var result = _azureTransaction.GetAzureOsTemplateSettings(serverRoleId, input);

                if (result.Status == (int)HttpStatusCode.OK)
                    response = Request.CreateResponse((HttpStatusCode)result.Status, result.Data);
                else
                    response = Request.CreateErrorResponse((HttpStatusCode)result.Status, result.Message);
            }
            catch (Exception ex)
            {
                base.LogException(ex);
                response = Request.CreateErrorResponse(HttpStatusCode.InternalServerError, Resources.ErrorMessages.InternalServerError);
            }

            return response;
        }

        /// <summary>
        /// A named GET route with no body, so there is no model validation or audit attribute.
        /// </summary>
        [HttpGet, Route("regions", Name = "GetAzureRegions")]
        public HttpResponseMessage GetAzureRegions()
        {
            HttpResponseMessage response;

            try
            {
                var result = _azureTransaction.GetAzureRegions();

                if (result.Status == (int)HttpStatusCode.OK)
                    response = Request.CreateResponse((HttpStatusCode)result.Status, result.Data);
                else
                    response = Request.CreateErrorResponse((HttpStatusCode)result.Status, result.Message);
            }
            catch (Exception ex)
            {
                base.LogException(ex);
                response = Request.CreateErrorResponse(HttpStatusCode.InternalServerError, Resources.ErrorMessages.InternalServerError);
            }

            return response;
        }

        /// <summary>
        /// The same min(1) constraint keeps serverRoleId at 1 or more before it reaches the
        /// transaction.
        /// </summary>
        [HttpGet, Route("{serverRoleId:int:min(1)}/spendings", Name = "GetAzureSpendings")]
        public HttpResponseMessage GetAzureSpendings(int serverRoleId)
        {
            HttpResponseMessage response;

            try
            {
                var result = _azureTransaction.GetAzureSpendings(serverRoleId);

                if (result.Status == (int)HttpStatusCode.OK)
                    response = Request.CreateResponse((HttpStatusCode)result.Status, result.Data);
                else
                    response = Request.CreateErrorResponse((HttpStatusCode)result.Status, result.Message);
            }
            catch (Exception ex)
            {
                base.LogException(ex);
                response = Request.CreateErrorResponse(HttpStatusCode.InternalServerError, Resources.ErrorMessages.InternalServerError);
            }

            return response;
        }

        #endregion
    }
}
