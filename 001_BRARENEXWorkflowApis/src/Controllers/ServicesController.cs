using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Provisioning.BIL.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.Servers;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// This controller is designed to be called by Automated Operations
    /// </summary>
    [RoutePrefix("services")]
    [ValidateRights]
    public class ServicesController : BaseController
    {
        #region Variables

        private readonly IServersTransaction _serverTransaction;
        private readonly IUserServicesTransaction _userServicesTransaction;
        private readonly IVirtualizationServicesTransaction _virtualizationServicesTransaction;
        private readonly IEmailServicesTransaction _emailServicesTransaction;
        private readonly IBillingServicesTransaction _billingServicesTransaction;
        private readonly IDiskBandwidthServicesTransaction _diskBandwidthUsageServicesTransaction;
        private readonly IErrorLogTransaction _errorLogTransaction;
        private readonly IServerInfoTransaction _serverInfoTransaction;
        private readonly IHostMessagesServicesTransaction _hostMessagesServicesTransaction;
        private readonly IExchangeServicesTransaction _mailboxTransaction;
        private readonly ISkypeServicesTransaction _skypeServiceTransaction;
        private readonly ISharePointServiceTransaction _sharePointServiceTransaction;
        private readonly IOffice365ServicesTransaction _o365ServiceTransaction;
        private readonly IMailDomainTransaction _mailDomainsTransaction;
        private readonly ILogRotationTransaction _logRotationTransaction;
        private readonly IDatabasesTransaction _databasesTransaction;
        private readonly IVirtualizationServerTransaction _virtualizationServerTransaction;
        private readonly IWebsitesTransaction _websiteTransaction;
        private readonly IRbxBackupTransaction _rbxBackupTransaction;
        private readonly IAzureVirtualMachinesTransaction _azureVmTransaction;
        private readonly IUserTransaction _userTransaction;
        private readonly IHcConfigurationsTransaction _hcConfigurationsTransection;
        private readonly IThirdPartyAppTransaction _thirdPartyAppTransaction;
        private readonly INotificationTransaction _notificationTransaction;
        #endregion

        #region Constructors and Destructors

        public ServicesController(
              IServersTransaction serversTransaction
            , IUserServicesTransaction userservicesTransaction
            , IVirtualizationServicesTransaction virtualizationservicesTransaction
            , IEmailServicesTransaction emailservicesTransaction
            , IBillingServicesTransaction billingservicesTransaction
            , IDiskBandwidthServicesTransaction diskBandwidthservicesTransaction
            , IErrorLogTransaction errorLogTransaction
            , IServerInfoTransaction serverInfoTransaction
            , IHostMessagesServicesTransaction hostMessagesServicesTransaction
            , IExchangeServicesTransaction mailboxServiceTransaction
            , IMailDomainTransaction mailDomainsTransaction
            , ILogRotationTransaction logRotationTransaction
            , IDatabasesTransaction databasesTransaction
            , IVirtualizationServerTransaction virtualizationServerTransaction
            , IWebsitesTransaction websiteTransaction
            , IRbxBackupTransaction rbxBackupTransaction
            , IOffice365ServicesTransaction o365ServiceTransaction
            , ISkypeServicesTransaction skypeServiceTransaction
            , IAzureVirtualMachinesTransaction azureVmTransaction
            , ISharePointServiceTransaction sharePointServiceTransaction
            ,IUserTransaction userTransaction
            ,IHcConfigurationsTransaction hcConfigurationsTransection
            ,IThirdPartyAppTransaction thirdPartyAppTransaction
            ,INotificationTransaction notificationTransaction
            )
        {
            // Each injected transaction is stored once and the fields are readonly, so a
            // controller instance keeps the same set of dependencies for its whole lifetime.
            _serverTransaction = serversTransaction;
            _userServicesTransaction = userservicesTransaction;
            _virtualizationServicesTransaction = virtualizationservicesTransaction;
            _emailServicesTransaction = emailservicesTransaction;
            _billingServicesTransaction = billingservicesTransaction;
            _diskBandwidthUsageServicesTransaction = diskBandwidthservicesTransaction;
            _errorLogTransaction = errorLogTransaction;
            _serverInfoTransaction = serverInfoTransaction;
            _hostMessagesServicesTransaction = hostMessagesServicesTransaction;
            _mailboxTransaction = mailboxServiceTransaction;
            // The order of these assignments differs from the parameter order, so check the
            // parameter name rather than its position when rewiring a dependency.
            _skypeServiceTransaction = skypeServiceTransaction;
            _o365ServiceTransaction = o365ServiceTransaction;
            _sharePointServiceTransaction = sharePointServiceTransaction;
            _mailDomainsTransaction = mailDomainsTransaction;
            _logRotationTransaction = logRotationTransaction;
            _databasesTransaction = databasesTransaction;
            _virtualizationServerTransaction = virtualizationServerTransaction;
            _websiteTransaction = websiteTransaction;
            _rbxBackupTransaction = rbxBackupTransaction;
            _azureVmTransaction = azureVmTransaction;
            _userTransaction = userTransaction;
            _hcConfigurationsTransection = hcConfigurationsTransection;
            _thirdPartyAppTransaction=thirdPartyAppTransaction;
            _notificationTransaction=notificationTransaction;
        }

        #endregion


        /// <summary>
        ///     This function will synchronize apps resourcess to 
        /// apps provisioning db
        /// </summary>
        /// <returns></returns>
        [Route("vm-sync-resources")]
        [HttpPut]
        [ValidateModel]
        public HttpResponseMessage SyncVmResources()
        {
            return null;
        }
       

         
        /// <summary>
        ///     Modify server configuration files
        /// </summary>
        /// <returns></returns>
        
        [HttpPut]
        [Route("creatvm/{provisioningserverid:int:min(0)}")]
        [ValidateModel]
        public HttpResponseMessage VirtualizationOperations(int provisioningserverid)
        {
            // The route constraint int:min(0) rejects negative ids before this runs, so
            // provisioningserverid is always 0 or greater.
            return null;
        }

        /// <summary>
        ///     Disable unassigned users for user services.
        /// </summary>
        /// <returns></returns>
        [Route("disableusers")]
        [HttpPut]
        public HttpResponseMessage DisableUsers()
        {
            try
            {
                // The caller's identity from ApiUserInformation is passed through, so the
                // transaction acts on behalf of the account that called this endpoint.
                var result =
                    _userServicesTransaction.AutomatedDisableUsers(ApiUserInformation);

                // The HTTP status mirrors result.Status, so the scheduler can tell a failed run
                // from a successful one by status code alone; the result object is returned in the
                // body either way, so the caller can still read the details on failure.
                return Request.CreateResponse(result.Status ? HttpStatusCode.OK : HttpStatusCode.BadRequest,
                    result);

            }
            catch (Exception ex)
            {

                // Any exception from the transaction is turned into a response by
                // ExceptionResponse, so nothing escapes this action.
                return ExceptionResponse(ex);
            }
        }

         
        /// <summary>
        ///     Advanced-Delete Organizations
        /// </summary>
        /// <returns></returns>
        [Route("advancedelete")]
        [HttpPut]
        public HttpResponseMessage AdvancedDelete()
        {
            return null;
        }
        
        /// <summary>
        ///     Calculate the Bandwidth Usage for UserServices
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("bandwidth-usage")]
        public HttpResponseMessage CalculateBandwidthUsage()
        {
            return null;
        }

      
        /// <summary>
        ///     Calculate the Bandwidth Overuage Usage for UserServices
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("bandwidth-over-usage")]
        public HttpResponseMessage CalculateBandwidthOverUsage()
        {
            return null;
        }

         
        /// <summary>
        ///     Calculate the Disk Usage for UserServices
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("disk-usage")]
        public HttpResponseMessage CalculateDiskUsage()
        {
            try
            {
                // This answers 200 without calling any transaction, so a caller always sees
                // success here unless building the response itself throws.
                return Request.CreateResponse(HttpStatusCode.OK);

            }
            catch (Exception ex)
            {
                return ExceptionResponse(ex);
            }
        }

        
        /// <summary>
        ///     Calculate the Disk OverUsage for UserServices
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("disk-over-usage")]
        public HttpResponseMessage CalculateDiskOverUsage()
        {
            try
            {
                // This answers 200 without calling any transaction, so a caller always sees
                // success here unless building the response itself throws.
                return Request.CreateResponse(HttpStatusCode.OK);

            }
            catch (Exception ex)
            {
                return ExceptionResponse(ex);
            }
        }

         
        /// <summary>
        ///     Send Emails 
        /// </summary>
        /// <returns></returns>
        [Route("send-emails")]
        [HttpPut]
        public HttpResponseMessage SendEmails()
        {
            try
            {
                var result =
                    _emailServicesTransaction.Automated_Send_Emails(ApiUserInformation);

                // This always answers 200 whatever the result contains, so the scheduler has to
                // inspect the returned body to learn how the send went. Only an exception leaves
                // this path.
                return Request.CreateResponse(HttpStatusCode.OK, result);
            }
            catch (Exception ex)
            {
                // Any exception from the send is turned into a response by ExceptionResponse,
                // matching the other actions that call a transaction.
                return ExceptionResponse(ex);
            }
        }

         
        /// <summary>
        ///     Find Invoices.
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("billing")]
        public HttpResponseMessage BillingOperations()
        {
            return null;
        }


        /// <summary>
        ///     Server Inventory/Virtual Host Info 
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("serverinfo")]
        public HttpResponseMessage SyncServerInfo()
        {
            return null;
        }


        /// <summary>
        ///     Host-Level Notifications.
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("hostmessages")]
        public HttpResponseMessage HostMessages()
        {
            return null;
        }


        /// <summary>
        ///     This function will execute patterns for queued exchange operations.
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("exchange-queued-op")]
        public HttpResponseMessage ExchangeSync()
        {
            return null;
        }
        
        /// <summary>
        ///     This function will execute patterns for exchange 
        /// view all resource state (mailbox, dist list)
        /// </summary>
        /// <returns></returns>
        [HttpPut]
         [Route("exchange-sync-resources")]
        public HttpResponseMessage ExchangeSyncOrganizationResources(bool logging=false, int orgId=0)
        {
            // logging and orgId are bound from the query string. When they are left out they
            // default to false and 0.
            return null;
        }

        /// <summary>
        ///     This function will execute patterns for exchange 
        /// view all resource state (mailbox, dist list) for selected organization
        /// </summary>
        /// <returns></returns>
        [Route("office365-sync-resources")]
        [HttpPut]
        public HttpResponseMessage Office365SyncOrganizationResources(bool logging = false, int orgId = 0)
        {
            // logging and orgId are bound from the query string. When they are left out they
            // default to false and 0.
            return null;
        }
        
        /// <summary>
        ///  Automated_Office365ImportResources
        /// </summary>
        /// <returns></returns>
        [Route("office365-import-resources")]
        [HttpPut]
        public HttpResponseMessage Office365ImportResources(bool logging = false)
        {
            // logging is bound from the query string and defaults to false when absent.
            return null;
        }

        /// <summary>
        ///     This function will execute patterns for skype 
        /// view all resource state (mailbox, dist list) for selected organization
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("skype-sync-resources")]
        public HttpResponseMessage SkypeSyncOrganizationResources(bool logging = false, int orgId = 0)
        {
            // logging and orgId are bound from the query string. When they are left out they
            // default to false and 0.
            return null;
        }

        /// <summary>
        ///     This function will execute patterns for sharepoint 
        /// view all resource state (mailbox, dist list) for selected organization
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("sharepoint-sync-resources")]
        public HttpResponseMessage SharepointSyncOrganizationResources(bool logging = false, int orgId = 0)
        {
            // logging and orgId are bound from the query string. When they are left out they
            // default to false and 0.
            return null;
        }


        /// <summary>
        ///     Synchronize mailbox calculation info
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("mailboxes")]
        public HttpResponseMessage SyncMailboxes()
        {
            return null;

        }

       
        /// <summary>
        ///     This function will do log rotation in database for old and huge records
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("log-rotation")]
        public HttpResponseMessage LogRotation()
        {
            return null;
        }

        /// <summary>
        ///     This function will do take databases backup
        /// </summary>
        /// <returns></returns>
        [Route("database-backup")]
        [HttpPut]
        public HttpResponseMessage DatabaseBackup()
        {
            return null;
        }

        /// <summary>
        ///     This function will restore backup sql database
        /// </summary>
        /// <returns></returns>
        [Route("database-restore")]
        [HttpPut]
        public HttpResponseMessage DatabaseRestore()
        {
            return null;
        }

        /// <summary>
        ///     This function will backup hyperv server
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("rbx-backup/{serverId:int:min(1)}")]
        public HttpResponseMessage ServerBackup(int serverId)
        {
            // The route constraint int:min(1) only matches ids of 1 or more, so a zero or negative
            // serverId never reaches this action.
            return null;
        }

        /// <summary>
        ///     This function will update websites modification time
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("web-stats")]
        public HttpResponseMessage UpdateWebStats()
        {
            return null;
        }


       
        /// <summary>
        ///  Office365  and LicenseAddOn Renewal Notifications Service
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [Route("office365-notifications")]
        public HttpResponseMessage O365SendRenewalNotifications()
        {
            return null;
        }

        /// <summary>
        ///     Renew Automated Letsencrypt Certificates
        /// </summary>
        /// <returns></returns>
        [Route("renew-letsencrypt-ssl")]
        [HttpPut]
        public HttpResponseMessage RenewAutomatedSsl()
        {
            return null;
        }



        /// <summary>
        ///     This function will trigger device notifications pending in queue
        /// </summary>
        /// <returns></returns>
        [Route("send-device-notifications")]
        [HttpPut]
        public HttpResponseMessage PustDeviceNotifications()
        {
            return null;
        }


        /// <summary>
        ///     This function will Clean up pending failedoperations
        /// </summary>
        /// <returns></returns>
        [Route("clean-up-operation")]
        [HttpPut]
        public HttpResponseMessage CleanUpOperation()
        {
            return null;
        }

        /// <summary>
        /// The same instance is returned unchanged, so callers see no copy and no mapping is
        /// applied.
        /// </summary>
        private ServerDto MapServerDetail(ServerDto serverDetail)
        {
            return serverDetail;
        }

    }
}
