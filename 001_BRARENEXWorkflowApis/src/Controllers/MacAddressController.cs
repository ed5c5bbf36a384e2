/*
 * Serves add, delete, detail and list operations for MAC address records under
 * virtualization/mac-addresses. Each action first calls the matching static MacAddressValidator
 * method. That method returns an empty string when the input is acceptable, and any other string
 * is sent back unchanged as a 400 Bad Request body. Only input that passes reaches the MAC address
 * transaction, which builds the response. The delete, detail and list calls also pass the caller's
 * identity name to it.
 */
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.DtoValidators;
using BRARENEX.Workflow.Apis.Models.Virtualization;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace BRARENEX.Workflow.Apis.Controllers
{
    [ValidateRights]
    [RoutePrefix("virtualization/mac-addresses")]
    public class MacAddressController : BaseController
    {
        private readonly IMacAddressTransaction _macAddressTransaction;

        public MacAddressController(IMacAddressTransaction macAddressTransaction)
        {
            _macAddressTransaction = macAddressTransaction;
        }

        [Route("")]
        [ValidateModel]
        [Audit("MacAddress", "AddMacAddress", "", "")]
        [HttpPost]
        public HttpResponseMessage AddMacAddress(MacAddressDto input)
        {
            var validationMessage = MacAddressValidator.AddValidation(input);
            if (validationMessage != "")
                return Request.CreateResponse(HttpStatusCode.BadRequest, validationMessage);

            return _macAddressTransaction.AddMacAddress(input);
        }

        /// <summary>
        /// The int:min(1) constraint means a non-numeric id, zero or a negative id does not match
        /// this route at all. The validator therefore only ever sees positive ids.
        /// </summary>
        [Route("{macAddressId:int:min(1)}")]
        [Audit("MacAddress", "DeleteMacAddress", "macAddressId", "")]
        [HttpDelete]
        public HttpResponseMessage DeleteMacAddress(int macAddressId)
        {
            var validationMessage = MacAddressValidator.DeleteValidation(macAddressId);
            if (validationMessage != "")
                return Request.CreateResponse(HttpStatusCode.BadRequest, validationMessage);

            return _macAddressTransaction.DeleteMacAddress(macAddressId, ApiUser.Identity.Name);
        }

        [Route("{macAddressId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetMacAddressDetail(int macAddressId)
        {
            var validationMessage = MacAddressValidator.GetMacAddressDetailValidation(macAddressId);
            if (validationMessage != "")
                return Request.CreateResponse(HttpStatusCode.BadRequest, validationMessage);

            return _macAddressTransaction.GetMacAddressDetail(macAddressId, ApiUser.Identity.Name);
        }

        /// <summary>
        /// The empty route maps to the bare prefix, which AddMacAddress also uses. The two actions
        /// are told apart by GET and POST, and the search criteria here come from the query string.
        /// </summary>
        [Route("")]
        [ValidateModel]
        [HttpGet]
        public HttpResponseMessage GetAllMacAddresses([FromUri]MacAddressSearchDto searchDto)
        {
            var validationMessage = MacAddressValidator.GetAllMacAddressesValidation(searchDto);
            if (validationMessage != "")
                return Request.CreateResponse(HttpStatusCode.BadRequest, validationMessage);

            return _macAddressTransaction.GetAllMacAddresses(searchDto, ApiUser.Identity.Name);
        }
    }
}
