using System.Net.Http;
using System.Web.Http;
using BRARENEX.Common.Constants;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.CustomField;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Models.User;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// This Class is used to hold the methods which manage custom fields.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("panel-conf/custom-fields")]
    public class CustomFieldsController : BaseController
    {
        #region Private Variables
        private readonly IUserPermissionsTransaction _userPermTransaction;
        private readonly ICustomFieldTransaction _customFieldTransaction;
        private readonly IUserTransaction _userTransaction;
        #endregion

        #region Constructor
        public CustomFieldsController(ICustomFieldTransaction customFieldTransaction, IUserPermissionsTransaction userPermTransaction, IUserTransaction userTransaction)
        {
            _customFieldTransaction = customFieldTransaction;
            _userPermTransaction = userPermTransaction;
            _userTransaction = userTransaction;
        }
        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// This method is used to get list of all the customFields.
        /// </summary>
        /// <returns>All customFields.</returns>
        [ValidateModel]
        [Route("")]
        [HttpGet]
        public HttpResponseMessage ListAllCustomFields([FromUri] CustomFieldSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// This method is used to add customFields.
        /// </summary>
        /// <returns>CustomFields.</returns>
        [Audit("CustomFields", "AddCustomField", "", "input.FieldName")]
        [Route("")]
        [ValidateModel]
        [HttpPost]
        public HttpResponseMessage AddCustomField(CustomFieldDto input)
        {
            return null;
        }

        /// <summary>
        /// This method is used to get detail of customFields.
        /// </summary>
        /// <returns>customFields detail.</returns>
        [Route("{customFieldId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetCustomFieldDetail(int customFieldId)
        {
            return null;
        }

        /// <summary>
        /// This method is used to update customFields.
        /// </summary>
        /// <returns>update status.</returns>
        [Route("{customFieldId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        [Audit("CustomField", "UpdateCustomField", "input.CustomFieldId", "input.FieldName")]
        public HttpResponseMessage UpdateCustomField(int customFieldId, CustomFieldDto input)
        {
            return null;
        }

        /// <summary>
        /// This method is used to delete customFields.
        /// </summary>
        /// <returns>delete status.</returns>        
        [Route("{customFieldId:int:min(1)}")]
        [HttpDelete]
        [Audit("CustomField", "DeleteCustomField", "customFieldId", "")]
        public HttpResponseMessage DeleteCustomField(int customFieldId)
        {
            return null;
        }

        #endregion Public Methods

        #endregion Methods
    }
}
