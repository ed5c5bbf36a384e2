// Replacement for Microsoft.Web.Administration (Windows only, not served): the web-server administration API that the
// panel opens on a web server. It reaches the in-memory web-server stand-in (stubs/WebServer) at the address set.
namespace Microsoft.Web.Administration
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using WebServerStandIn;

    /// <summary>
    /// A connection to the web server of this machine, or of the remote machine and account set.
    /// </summary>
    public class ServerManager : IDisposable
    {
        private string _address = WebServer.LocalAddress;
        private string _userName;
        private string _password;

        /// <summary>
        /// Points the connection at a remote web server.
        /// </summary>
        public void SetRemoteServer(string address, int port)
        {
            _address = address;
        }

        /// <summary>
        /// The account to sign in to the remote web server with; the hash type says how the password is given ("Clear").
        /// </summary>
        public void SetUserNameCredentials(string userName, string password, string passwordHashType)
        {
            _userName = userName;
            _password = password;
        }

        /// <summary>
        /// The web server reached (refuses a wrong account).
        /// </summary>
        public WebServer Server => WebServer.Connect(_address, _userName, _password);

        /// <summary>
        /// The sites of the web server.
        /// </summary>
        public IEnumerable<Site> Sites => Server.Sites;

        /// <inheritdoc />
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Whether a site or pool runs.
    /// </summary>
    public enum ObjectState
    {
        Started,
        Stopped
    }

    /// <summary>
    /// A site: its bindings, folders and the settings its configuration holds.
    /// </summary>
    public class Site
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public ObjectState State { get; set; }

        public string PhysicalPath { get; set; }

        /// <summary>
        /// The system user the site runs as.
        /// </summary>
        public string SystemUser { get; set; }

        public string ApplicationPoolName { get; set; }

        public List<Binding> Bindings { get; } = new List<Binding>();

        public List<VirtualDirectory> VirtualDirectories { get; } = new List<VirtualDirectory>();

        /// <summary>
        /// Where requests are redirected (empty: not redirected), and with which status code.
        /// </summary>
        public string RedirectDestination { get; set; }

        public int RedirectStatusCode { get; set; }

        /// <summary>
        /// The IP addresses of the access rule, and whether they are allowed (else denied).
        /// </summary>
        public List<string> IpAddresses { get; set; } = new List<string>();

        public bool IpAllowed { get; set; } = true;

        /// <summary>
        /// The page answered for each HTTP status code.
        /// </summary>
        public Dictionary<int, string> CustomErrors { get; set; } = new Dictionary<int, string>();

        public bool StatisticsEnabled { get; set; }

        public bool BlockAllRequests { get; set; }

        /// <summary>
        /// The certificate bound for HTTPS (its subject, thumbprint and expiry), if any.
        /// </summary>
        public string CertificateSubject { get; set; }

        public string CertificateThumbprint { get; set; }

        public DateTime? CertificateExpires { get; set; }

        /// <summary>
        /// The private key (PEM) of the site's pending certificate request.
        /// </summary>
        [JsonIgnore]
        public string CertificateRequestKey { get; set; }
    }

    /// <summary>
    /// A binding: protocol, IP address, port and host name.
    /// </summary>
    public class Binding
    {
        public string Protocol { get; set; } = "http";

        public string IPAddress { get; set; }

        public int Port { get; set; } = 80;

        public string Host { get; set; }
    }

    /// <summary>
    /// A virtual directory of a site.
    /// </summary>
    public class VirtualDirectory
    {
        public string Path { get; set; }

        public string PhysicalPath { get; set; }
    }

    /// <summary>
    /// An application pool and its worker process.
    /// </summary>
    public class ApplicationPool
    {
        private static int _lastProcessId = 1000;

        public string Name { get; set; }

        /// <summary>
        /// The system user the pool's worker runs as.
        /// </summary>
        public string Identity { get; set; }

        public string ManagedRuntimeVersion { get; set; } = "v4.0";

        public string ManagedPipelineMode { get; set; } = "Integrated";

        public bool Enable32BitAppOnWin64 { get; set; }

        public int IdleTimeoutMinutes { get; set; } = 20;

        public ObjectState State { get; private set; } = ObjectState.Stopped;

        public int WorkerProcessId { get; private set; }

        public DateTime? StartTime { get; private set; }

        public int RecycleCount { get; private set; }

        /// <summary>
        /// Starts a new worker process.
        /// </summary>
        public void Start()
        {
            State = ObjectState.Started;
            WorkerProcessId = System.Threading.Interlocked.Increment(ref _lastProcessId);
            StartTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Ends the worker process.
        /// </summary>
        public void Stop()
        {
            State = ObjectState.Stopped;
            WorkerProcessId = 0;
            StartTime = null;
        }

        /// <summary>
        /// Replaces the worker process by a new one.
        /// </summary>
        public void Recycle()
        {
            RecycleCount++;
            Start();
        }
    }
}
