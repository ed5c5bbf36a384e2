using System.Web.Http;
using System.Net.Http;
using BRARENEX.Workflow.Apis.Models.Iaas;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// This Class is used to hold the methods which manage IaaS configuration and billing.
    /// </summary>
    [RoutePrefix("iaas")]
    [ValidateRights]
    public class IaasController : BaseController
    {
        #region Private Variables
        private readonly IServersTransaction _serverRolesTransaction;
        private readonly IIaasTransaction _iIaasTransaction;
        private readonly IIaasBucketBillingTransaction _iiaasBucketBillingTransaction;
        private readonly IUserTransaction _iuserTransaction;
        private readonly IBillingReportTransaction _ibillingReportTransaction;
        private readonly IBillingConfigTransaction _billingConfigTransaction;
        private readonly IEmailHelperTransaction _emailHelperTransaction;
        private readonly ICurrencyTransaction _currencyTransaction;
        private readonly IOsTemplatesTransaction _osTemplatesTransaction;
        #endregion

        #region Constructor
        /// <summary>
        /// Nine transactions are injected and each is kept in its own readonly field. When adding
        /// or removing a dependency, change the parameter list and the assignments together.
        /// </summary>
        public IaasController(IServersTransaction serverRolesTransaction,
                              IIaasTransaction iIaasTransaction,
                              IIaasBucketBillingTransaction iIaasBucketBillingTransaction,
                              IUserTransaction iuserTransaction,
                              IBillingReportTransaction ibillingReportTransaction,
                              IBillingConfigTransaction billingConfigTransaction,
                              IEmailHelperTransaction emailHelperTransaction,
                              ICurrencyTransaction currencyTransaction, IOsTemplatesTransaction osTemplatesTransaction)
        {
            _serverRolesTransaction = serverRolesTransaction;
            _iIaasTransaction = iIaasTransaction;
            _iiaasBucketBillingTransaction = iIaasBucketBillingTransaction;
            _iuserTransaction = iuserTransaction;
            _ibillingReportTransaction = ibillingReportTransaction;
            _billingConfigTransaction = billingConfigTransaction;
            _emailHelperTransaction = emailHelperTransaction;
            _currencyTransaction = currencyTransaction;
            _osTemplatesTransaction = osTemplatesTransaction;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Action to Save IaaS MetaData
        /// </summary>
        /// <returns></returns>
        [Route("virtualization/{iaasName}/meta-data")]
        [HttpPost]
        [ValidateModel]
        [Audit("Iaas", "MetaData", "", "iaasName")]
        public HttpResponseMessage MetaData(string iaasName, [FromBody] IaasConfigsDto inputConfigsDto)
        {
            return null;
        }

        /// <summary>
        /// Action to Save IaaS OsTemp Meta Data
        /// </summary>
        /// <returns></returns>
        [Route("virtualization/{iaasName}/ostemp-meta-data")]
        [HttpPost]
        [Audit("Iaas", "OSTempMetaData", "", "iaasName")]
        [ValidateModel]
        public HttpResponseMessage OSTempMetaData(string iaasName, [FromBody] IaasOSTempConfigsDto inputConfigsDto)
        {
            return null;
        }

        /// <summary>
        /// This method is used to save Iaas Bucket Configuration Details.
        /// </summary>
        [HttpPost]
        [Route("amazon/bucket-config")]
        [ValidateModel]
        [Audit("Iaas", "SaveIaasBucketConfig", "", "input.BucketName")]
        public HttpResponseMessage SaveIaasBucketConfig(IaasBucketConfigDto input)
        {
            return null;
        }

        /// <summary>
        /// This method is used to get all Iaas Bucket Configs.
        /// </summary>
        /// <returns>Iaas Bucket Configs List.</returns>
        [ValidateModel]
        [Route("amazon/bucket-config")]
        [HttpGet]
        public HttpResponseMessage GetAllIaasBucketConfigs([FromUri]IaasBucketConfigSearchDto iaasBucketConfig)
        {
            return null;
        }

        /// <summary>
        /// This method is used to get Iaas Bucket Config Details.
        /// </summary>
        /// <returns>Iaas Bucket Config Details.</returns>
        [HttpGet]
        [Route("amazon/bucket-config/{backetId:int:min(1)}", Name = "GetIaasBucketConfigDetails")]
        public HttpResponseMessage GetIaasBucketConfigDetails(int backetId)
        {
            return null;
        }

        /// <summary>
        /// This method is used to Delete Iaas Bucket Config.
        /// </summary>
        /// <returns>Delete status.</returns>
        [HttpDelete]
        [Audit("Iaas", "DeleteBucketConfig", "backetId", "")]
        [Route("amazon/bucket-config/{backetId:int:min(1)}")]
        public HttpResponseMessage DeleteBucketConfig(int backetId)
        {
            return null;
        }

        /// <summary>
        /// This method is used to Update Iaas Bucket Config Details.
        /// </summary>
        /// <returns>Iaas Bucket Config Details.</returns>
        [Audit("Iaas", "UpdateBucketConfig", "BacketId", "")]
        [ValidateModel]
        [HttpPut]
        [Route("amazon/bucket-config/{backetId:int:min(1)}")]
        public HttpResponseMessage UpdateBucketConfig(int backetId, IaasBucketConfigDto input)
        {
            return null;
        }

        /// <summary>
        /// This method is used to get Iaas Bucket Billing of all users.
        /// </summary>
        /// <returns>Iaas Bucket Billing Data.</returns>
        [ValidateModel]
        [Route("amazon/bucket-billing")]
        [HttpGet]
        public HttpResponseMessage GetAllUsersIaasBucketBilling([FromUri]IaasBucketBillingSearchDto iaasBucketBillingSearch)
        {
            return null;
        }
        #endregion

        #endregion Methods
    }
}
