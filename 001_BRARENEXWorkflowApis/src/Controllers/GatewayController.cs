using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Gateway;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// All gateway actions resolve under "gateways" and pass the class-level ValidateRights check
    /// before they run.
    /// </summary>
    [RoutePrefix("gateways")]
    [ValidateRights]
    public class GatewayController : BaseController
    {
        /// <summary>
        /// Each transaction dependency matches one constructor parameter by interface type.
        /// </summary>
        private readonly IGatewayTransaction _gatewayTransaction;
        private readonly IBillingConfigTransaction _billingConfigTransaction;
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IUserTransaction _userTransaction;


            /// <summary>
            /// The billing config parameter name differs from the field name, so any wiring by name
            /// has to follow the parameter and not the field.
            /// </summary>
        public GatewayController(IGatewayTransaction gatewayTransaction, IUserPermissionsTransaction userPermTransaction, 
            IUserTransaction userTransaction, IBillingConfigTransaction billlConfigTransaction)
        {
        }

    
        ///<summary>
        /// Get All Gateways
        ///</summary>
        /// This Method is used to retrive list of gateways
        ///<param name="searchDto"></param>
        /// <response code="200"> Gateways list.</response>
        /// <response code="204"> Gateways list does not exist.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Route("")]
        [HttpGet]
        [AllowDefaulter]
        [ValidateModel]
        public HttpResponseMessage GetAllGateways([FromUri]GatewaySearchDto searchDto)
        {
            // The search criteria bind from the query string because of FromUri, so a GET with no
            // query yields default values that ValidateModel then checks.
            return null;
        }

        ///<summary>
        /// Get Gateway Settings
        ///</summary>
        /// Get the setting of specified gateway id
        ///<param name="gatewayId"> gateway ID</param>
        /// <returns> Get the gateway settings Response message</returns>
        /// <response code="200">Get all Gateway settings based on gatewayId</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [HttpGet]
        [AllowDefaulter]
        [ValidateModel]
        [Route("{gatewayId:int:min(1)}")]
        public HttpResponseMessage GetGatewaySettings(int gatewayId)
        {
            // AllowDefaulter appears only on read actions in this controller, and the add, edit
            // and delete actions leave it out.
            return null;
        }

        ///<summary>
        ///Add Gateway
        ///</summary>
        ///This method is used to create a Gateway Setting
        /// <param name="input">Create a new thing- required fields name boolean</param>
        /// <response code="200">Gateway settings saved successfully.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [ValidateModel]
        [HttpPost]        
        [Audit("Gateways", "AddGatewaySettings", "", "input.GatewayName")]
        [Route("")]
        public HttpResponseMessage AddGatewaySettings(GatewayDto input)
        {
            // The Audit attribute records "input.GatewayName", so the GatewayDto property name has
            // to stay as it is for the audit value to resolve.
            return null;
        }

        ///<summary>
        ///Edit Gateway
        ///</summary>
        ///This method is used to update a Gateway Setting
        /// <param name="input">Create a new thing- required fields name boolean</param>
        /// <response code="200">Gateway settings saved successfully.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Audit("Gateways", "EditGatewaySettings", "", "input.GatewayName")]
        [HttpPut]
        [Route("{gatewayId:int:min(1)}")]
        [ValidateModel]
        public HttpResponseMessage EditGatewaySettings(GatewayDto input)
        {
            // The route carries a gatewayId, but the method takes only the body, so the id used
            // here comes from the body and not from the path.
            return null;
        }

        ///<summary>
        ///Delete Gateway
        ///</summary>
        ///Delete the gateway. You can delete gateway only when they are not associated with users.
        ///<param name="gatewayId"></param>
        /// <response code="200">Attempt to delete gateway. Returns false when associated with users else returns true.</response>
        /// <response code="404">Gateway is not found</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Audit("Gateways", "DeleteGateway", "gatewayId", "")]
        [HttpDelete]
        [Route("{gatewayId:int:min(1)}")]
        public HttpResponseMessage DeleteGateway(int gatewayId)
        {
            // The int:min(1) constraint keeps zero and negative ids from matching this delete
            // route.
            return null;
        }        

        /// <summary>
        ///Returns the list of all gateways which are assigned to consumer along with all details of consumer
        /// </summary>
        /// <param name="searchDto"></param>
        /// <returns>List of gateways</returns>
        /// <response code="200">List of user gateways which are assigned to consumer</response>
        /// <response code="204"> No user gateway found.</response>
        [HttpGet]
        [AllowDefaulter]
        [Route("user-gateways")]
        public HttpResponseMessage GetUserGateways([FromUri]UserGatewaySearchDto searchDto)
        {
            // The literal "user-gateways" segment does not clash with the "{gatewayId:int:min(1)}"
            // routes, because that constraint needs an integer.
            return null;
        }

        /// <summary>
        ///Returns the list of gateway requires fields as in Gateway Config Variables dto
        /// </summary>
        /// <param name="gatewayId"></param>
        /// <returns>Returns the list of gateway config variables</returns>
        /// <response code="200">List of gateway requires fields as in Gateway Config Variables dto</response>
        /// <response code="204"> No gateway config variables found.</response>
        [HttpGet]
        [AllowDefaulter]
        [Route("{gatewayID:int:min(1)}/gateway-config-variables")]
        public HttpResponseMessage GetGatewayConfigVariables(int gatewayId)
        {             
            // The route token is spelled "gatewayID" while the parameter is gatewayId; Web API
            // binds route values without regard to case, so the two still match.
            return null;
        }

        ///<summary>
        /// Add Gateway Configuration Variables
        ///</summary>
        /// Add additional configuration variables for gateway.
        /// <param name="input">Add Configuration variables</param>
        /// <response code="200">Gateway settings saved successfully.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Audit("Gateways", "AddGatewayConfigVariables", "", "")]
        [ValidateModel]
        [HttpPost]        
        [Route("{gatewayID:int:min(0)}/gateway-config-variables")]
        public HttpResponseMessage AddGatewayConfigVariables(GatewayConfigVariablesDto input)
        {
            // This route uses min(0), so a gatewayID of zero is accepted here, unlike the min(1)
            // routes elsewhere in this controller.
            return null;
        }

        /// <summary>
        /// The transactionKey segment is an unconstrained string, so any single path segment after
        /// "transactions/" matches this route.
        /// </summary>
        [HttpGet]
        [Route("transactions/{transactionKey}")]
        public HttpResponseMessage GetGatewayTransactionDetails(string transactionKey)
        {
            // The literal "transactions" segment keeps this route apart from the
            // integer-constrained gateway routes.
            return null;
        }

        ///<summary>
        ///Add User Gateway
        ///</summary>
        ///This method is used to create a User Gateway with Config Variables.
        /// <param name="input">User gateway apis config variables</param>///
        /// <param name="userId"></param>
        /// <response code="200">User Gateway created successfully.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [Audit("Gateways", "AddUserGatewayConfig", "", "")]
        [Route("user-gateways/{userId:int:min(1)}")]
        [ValidateModel]
        [HttpPost]
        public HttpResponseMessage AddUserGatewayConfig(GatewayConfigVariablesDto input,int userId)
        {
            // userId comes from the route and input comes from the body, because complex types
            // bind from the body by default.
            return null;
        }

        ///<summary>
        ///Adds Gateway configuration variables against user and gateway
        ///</summary>
        ///This method is used to add gateway config varibles against user and gateway
        /// <param name="input">Create a new thing- required fields name boolean</param>
        /// <param name="gatewayId"></param>
        /// <param name="userId"></param>
        /// <response code="200">Gateway settings saved successfully.</response>
        /// <response code="406"> Server is not able to return due to Not Acceptable Protocol.</response>
        [ValidateModel]
        [Audit("Gateways", "AddUserGatewayCurrencySetting", "input.GatewayId", "")]
        [HttpPost]
        [Route("{gatewayId:int:min(1)}/user-gateways/{userId:int:min(1)}")]
        public HttpResponseMessage AddUpdateUserGatewayCurrencySetting(GatewayCurrencySettingDto input, int gatewayId, int userId)
        {
            // The Audit attribute reads "input.GatewayId" from the body and not the gatewayId
            // route value, so the two can differ if a caller sends mismatched ids.
            return null;
        }                  
    }
}
