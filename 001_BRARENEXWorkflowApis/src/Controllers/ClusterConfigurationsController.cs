/*
 * Exposes the HTTP surface for cluster configurations: eighteen POST actions, one per platform and
 * service pair, each binding its own configuration body type, plus one GET that lists
 * configurations from query-string criteria. The class-level ValidateRights attribute applies to
 * every action here. ValidateModel is on the POST actions only, so it gates each bound body before
 * the action runs. Collaborators come in by constructor injection as two transaction interfaces
 * held in read-only fields.
 */
using System.Net.Http;
using System.Web.Http;
using BRARENEX.Workflow.Apis.Models.ClusterConfigurations;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Attributes.Filters;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// Every route below is relative to this prefix, so the Windows DNS action resolves to
    /// cluster-configurations/windows/dns and the listing action to cluster-configurations itself.
    /// </summary>
    [RoutePrefix("cluster-configurations")]
    [ValidateRights]
    public class ClusterConfigurationsController : BaseController
    {
        #region private fields

        /// <summary>
        /// Set once in the constructor and never reassigned, so the instance injected by the
        /// container is the one the controller keeps.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermTransaction;
        /// <summary>
        /// Read-only like the field above, and likewise supplied by the constructor.
        /// </summary>
        private readonly IClusterConfigurationsTransaction _clusterConfigurationsTransaction;

        #endregion
        #region constructors

        /// <summary>
        /// Both dependencies are resolved by the Web API dependency resolver, which must have
        /// registrations for these two interfaces for the controller to be created.
        /// </summary>
        public ClusterConfigurationsController(
            IUserPermissionsTransaction userPermTransaction,
            IClusterConfigurationsTransaction clusterConfigurationsTransaction)
        {
            _userPermTransaction = userPermTransaction;
            _clusterConfigurationsTransaction = clusterConfigurationsTransaction;
        }

        #endregion
        #region endpoints

        #region WindowsDnsConfigurations

        /// <summary>
        /// Accepts a WinClusterDns body at windows/dns; the Windows actions share the windows/
        /// segment and differ only in the last segment and body type.
        /// </summary>
        [HttpPost]
        [Route("windows/dns")]
        [ValidateModel]
        public HttpResponseMessage UpdateWindowsDnsClusterConfigurations(
            WinClusterDns dnsClusterConfiguration)
        {
            return null;
        }

        #endregion WindowsDnsConfigurations

        #region WindowsWebConfigurations

        /// <summary>
        /// Binds WinClusterWeb at windows/web.
        /// </summary>
        [HttpPost]
        [Route("windows/web")]
        [ValidateModel]
        public HttpResponseMessage UpdateWindowsWebClusterConfigurations(
            WinClusterWeb webClusterConfiguration)
        {
            return null;
        }

        #endregion WindowsWebConfigurations

        #region WindowsMailConfigurations

        /// <summary>
        /// Binds WinClusterMail at windows/mail.
        /// </summary>
        [HttpPost]
        [Route("windows/mail")]
        [ValidateModel]
        public HttpResponseMessage UpdateWindowsMailClusterConfigurations(
            WinClusterMail mailClusterConfiguration)
        {
            return null;
        }

        #endregion WindowsMailConfigurations

        #region WindowsDatabaseConfigurations

        /// <summary>
        /// Binds WinClusterDatabase at windows/database.
        /// </summary>
        [HttpPost]
        [Route("windows/database")]
        [ValidateModel]
        public HttpResponseMessage UpdateWindowsDatabaseClusterConfigurations(
            WinClusterDatabase databaseClusterConfiguration)
        {
            return null;
        }

        #endregion WindowsDatabaseConfigurations

        #region WindowsVirtualizationConfigurations

        /// <summary>
        /// Binds WinClusterVirtualization at windows/virtualization.
        /// </summary>
        [HttpPost]
        [Route("windows/virtualization")]
        [ValidateModel]
        public HttpResponseMessage UpdateWindowsVirtualizationClusterConfigurations(
            WinClusterVirtualization virtualizationClusterConfiguration)
        {
            return null;
        }

        #endregion WindowsVirtualizationConfigurations

        #region WindowsSharePointConfigurations

        /// <summary>
        /// Sits under the windows/ segment, but its method name has no Windows part and its body
        /// type, ClusterSharePoint, has no Win prefix.
        /// </summary>
        [HttpPost]
        [Route("windows/sharepoint")]
        [ValidateModel]
        public HttpResponseMessage UpdateSharePointClusterConfigurations(
            ClusterSharePoint sharePointClusterConfiguration)
        {
            return null;
        }

        #endregion WindowsSharePointConfigurations

        #region LinuxDnsConfigurations

        /// <summary>
        /// Linux actions mirror the Windows set at linux/ for DNS, web, mail, database and
        /// virtualization, each with its own Lin-prefixed body type, so a Windows body is not bound
        /// on these routes.
        /// </summary>
        [HttpPost]
        [Route("linux/dns")]
        [ValidateModel]
        public HttpResponseMessage UpdateLinuxDnsClusterConfigurations(
            LinClusterDns dnsClusterConfiguration)
        {
            return null;
        }

        #endregion LinuxDnsConfigurations

        #region LinuxWebConfigurations

        /// <summary>
        /// Binds LinClusterWeb at linux/web.
        /// </summary>
        [HttpPost]
        [Route("linux/web")]
        [ValidateModel]
        public HttpResponseMessage UpdateLinuxWebClusterConfigurations(
            LinClusterWeb webClusterConfiguration)
        {
            return null;
        }

        #endregion LinuxWebConfigurations

        #region LinuxMailConfigurations

        /// <summary>
        /// Binds LinClusterMail at linux/mail.
        /// </summary>
        [HttpPost]
        [Route("linux/mail")]
        [ValidateModel]
        public HttpResponseMessage UpdateLinuxMailClusterConfigurations(
            LinClusterMail mailClusterConfiguration)
        {
            return null;
        }

        #endregion LinuxMailConfigurations

        #region LinuxDatabaseConfigurations

        /// <summary>
        /// Binds LinClusterDatabase at linux/database.
        /// </summary>
        [HttpPost]
        [Route("linux/database")]
        [ValidateModel]
        public HttpResponseMessage UpdateLinuxDatabaseClusterConfigurations(
            LinClusterDatabase databaseClusterConfiguration)
        {
            return null;
        }

        #endregion LinuxDatabaseConfigurations

        #region LinuxVirtualizationConfigurations

        /// <summary>
        /// Binds LinClusterVirtualization at linux/virtualization.
        /// </summary>
        [HttpPost]
        [Route("linux/virtualization")]
        [ValidateModel]
        public HttpResponseMessage UpdateLinuxVirtualizationClusterConfigurations(
            LinClusterVirtualization virtualizationClusterConfiguration)
        {
            return null;
        }

        #endregion LinuxVirtualizationConfigurations

        #region RemoteVirtualizationConfigurations

        /// <summary>
        /// The only action under the remote/ segment; it binds RemoteClusterVirtualization.
        /// </summary>
        [HttpPost]
        [Route("remote/virtualization")]
        [ValidateModel]
        public HttpResponseMessage UpdateRemoteVirtualizationClusterConfigurations(
            RemoteClusterVirtualization virtualizationClusterConfiguration)
        {
            return null;
        }

        #endregion RemoteVirtualizationConfigurations

        #region ExchangeConfigurations

        /// <summary>
        /// From here on the routes carry no platform segment, only a service name, as with exchange
        /// here.
        /// </summary>
        [HttpPost]
        [Route("exchange")]
        [ValidateModel]
        public HttpResponseMessage UpdateExchangeClusterConfigurations(
            ClusterExchange exchangeClusterConfiguration)
        {
            return null;
        }

        #endregion ExchangeConfigurations

        #region SkypeConfigurations

        /// <summary>
        /// The route segment is skypeforbusiness while the method and body type use only Skype.
        /// </summary>
        [HttpPost]
        [Route("skypeforbusiness")]
        [ValidateModel]
        public HttpResponseMessage UpdateSkypeClusterConfigurations(
            ClusterSkype skypeClusterConfiguration)
        {
            return null;
        }

        #endregion SkypeConfigurations

        #region ActiveDirectoryConfigurations

        /// <summary>
        /// Binds ClusterActiveDirectory at activedirectory.
        /// </summary>
        [HttpPost]
        [Route("activedirectory")]
        [ValidateModel]
        public HttpResponseMessage UpdateActiveDirectoryClusterConfigurations(
            ClusterActiveDirectory activeDirectoryClusterConfiguration)
        {
            return null;
        }

        #endregion ActiveDirectoryConfigurations

        #region AmazonConfigurations

        /// <summary>
        /// Binds ClusterAmazon at amazon.
        /// </summary>
        [HttpPost]
        [Route("amazon")]
        [ValidateModel]
        public HttpResponseMessage UpdateAmazonClusterConfigurations(
            ClusterAmazon amazonClusterConfiguration)
        {
            return null;
        }

        #endregion AmazonConfigurations

        #region AwsVirtualizationConfigurations

        /// <summary>
        /// Binds CloudClusterVirtualization at iaas; the route segment differs from both the region
        /// name and the method name.
        /// </summary>
        [HttpPost]
        [Route("iaas")]
        [ValidateModel]
        public HttpResponseMessage UpdateCloudVirtualizationConfigurations(CloudClusterVirtualization virClusterConfiguration)
        {
            return null;
        }

        #endregion AwsVirtualizationConfigurations

        #region MsOnlineConfigurations

        /// <summary>
        /// Binds ClusterMsOnline at msonline.
        /// </summary>
        [HttpPost]
        [Route("msonline")]
        [ValidateModel]
        public HttpResponseMessage UpdateCloudMsOnlineConfigurations(
            ClusterMsOnline msOnlineClusterConfiguration)
        {
            return null;
        }

        #endregion MsOnlineConfigurations

        #region ListClusterConfigurations

        /// <summary>
        /// The empty route maps this action to the bare prefix, and as the only GET it does not
        /// clash with the POST actions; it carries no ValidateModel, so the bound criteria reach
        /// the action without that check.
        /// </summary>
        [Route("")]
        [HttpGet]
        public HttpResponseMessage ListClusterConfigurations([FromUri] ClusterConfigurationSearchDto searchDto)
        {
            // Because of FromUri, the search object is filled from query-string parameters matched
            // to its property names rather than from a request body.
            return null;
        }

        #endregion ListClusterConfigurations

        #endregion endpoints
    }
}
