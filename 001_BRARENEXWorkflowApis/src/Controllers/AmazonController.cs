/*
 * Handles one HTTP POST at amazon/details, with the AmazonDto bound from the request body. The
 * class-level ValidateRights filter applies to the action, and the action is also marked with
 * ValidateModel and with an Audit attribute keyed on input.Action.
 */
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.Amazon;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net.Http.Headers;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [ValidateRights]
    [RoutePrefix("amazon")]
    public class AmazonController : BaseController
    {
        private readonly IAmazonTransaction _amazonTransaction;
        public AmazonController(IAmazonTransaction amazonTransaction)
        { }

        [Audit("Amazon", "GetAmazonSettings", "", "input.Action")]
        [ValidateModel]
        [Route("details")]
        [HttpPost]
        public HttpResponseMessage GetAmazonSettings([FromBody]AmazonDto input)
        {
            return null;
        }
    }

}
