namespace BRARENEX.Provisioning.Contracts
{
    using System.Collections.Generic;
    using BRARENEX.Common.Helpers;
    using CloudManager;

    /// <summary>
    /// What the provisioning agent needs to prepare an application's folder.
    /// </summary>
    public class MarketplaceAppInfo
    {
        public int ServerId { get; set; }
        public string DomainName { get; set; }
        public string TokenValue { get; set; }
        public string ApplicationPath { get; set; }
        public string CustomerDomainUser { get; set; }
        public string CustomerDomainPassword { get; set; }
        public string BasePath { get; set; }
        public int WebServerType { get; set; }
        public int NodejsPort { get; set; }
        public string NodeJsLocation { get; set; }
        public string JavaLocation { get; set; }
    }

    /// <summary>
    /// What the provisioning agent needs to deploy or update an application: the job, the site and the Node.js settings.
    /// </summary>
    public class MarketplaceWebAppInfo : BRARENEX.DAL.AutoInstallJob
    {
        public string DomainName { get; set; }
        public int NodejsPort { get; set; }
        public bool IsAppNodejs { get; set; }
        public int WebServerType { get; set; }
    }

    /// <summary>
    /// The installation the key server is told about.
    /// </summary>
    public class MarketplaceDetails
    {
        public int CustomerId { get; set; }
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public bool FirstInstallation { get; set; }
    }

    /// <summary>
    /// A call to a service: its method, address and JSON body.
    /// </summary>
    public static class RestServices
    {
        public class Endpoint
        {
            public string Method { get; set; }
            public string Url { get; set; }
            public string Body { get; set; }
        }
    }

    /// <summary>
    /// The calls to the key/licence server (appSettings "KeyServerUrl").
    /// </summary>
    public static class EndpointServices
    {
        /// <summary>
        /// Whether the marketplace product of these settings is registered.
        /// </summary>
        public static RestServices.Endpoint CheckMarketplaceSetup(string json) => KeyServer("PUT", "marketplace/existence", json);

        /// <summary>
        /// Whether a newer marketplace product than the settings' VersionNumber exists.
        /// </summary>
        public static RestServices.Endpoint CheckMarketplaceUpdate(string json) => KeyServer("PUT", "marketplace/check-update", json);

        /// <summary>
        /// Tells the key server of a deployment or update of the marketplace product.
        /// </summary>
        public static RestServices.Endpoint VSQWNotification(string json) => KeyServer("POST", "marketplace/notification", json);

        /// <summary>
        /// Whether the installation's licence holds the feature.
        /// </summary>
        public static RestServices.Endpoint CheckLicenseFeature(string feature) => KeyServer("GET", "licence/features/" + feature, null);

        private static RestServices.Endpoint KeyServer(string method, string path, string json)
        {
            return new RestServices.Endpoint { Method = method, Url = ConfigHelper.GetString("KeyServerUrl") + path, Body = json };
        }
    }

    /// <summary>
    /// The addresses of the provisioning agent (appSettings "ProvisioningAgentUrl").
    /// </summary>
    public static class EndpointUrls
    {
        public static string InstallApplication => ConfigHelper.GetString("ProvisioningAgentUrl") + "install-application";

        public static string WebProcessScriptApp => ConfigHelper.GetString("ProvisioningAgentUrl") + "web-process-script-app";
    }

    /// <summary>
    /// An answer of a service: whether it succeeded, its data, or why not.
    /// </summary>
    public class APIResult<T>
    {
        public bool IsSuccess { get; set; }
        public T Data { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The messages a call collects.
    /// </summary>
    public class ListAPIResult<T>
    {
        public List<T> Messages { get; } = new List<T>();
    }

    /// <summary>
    /// The result shapes of the service calls.
    /// </summary>
    public static class DataContracts
    {
        /// <summary>
        /// An empty list of messages.
        /// </summary>
        public static ListAPIResult<T> ListAPIResult<T>() => new ListAPIResult<T>();
    }

    /// <summary>
    /// The cloud manager service: sign-up indexing and the MySQL databases of the applications.
    /// </summary>
    public interface ICloudManagerServices
    {
        void AddElasticSearchLog(int autoSignupId);

        bool DestroyMysqlDatabase(string adminUser, string serverIp, string adminPassword, string databaseName, int port);
    }

    /// <summary>
    /// The client of the cloud manager service.
    /// </summary>
    public class CloudManagerServices : ICloudManagerServices
    {
        /// <inheritdoc />
        public void AddElasticSearchLog(int autoSignupId) => CloudManagerServer.AddElasticSearchLog(autoSignupId);

        /// <inheritdoc />
        public bool DestroyMysqlDatabase(string adminUser, string serverIp, string adminPassword, string databaseName, int port) =>
            CloudManagerServer.DestroyMysqlDatabase(adminUser, serverIp, adminPassword, databaseName, port);
    }
}
