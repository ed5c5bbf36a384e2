// Stand-in for the web servers (IIS, with their FTP service and task scheduler), which are not on these
// machines: one in-memory machine per address, holding sites with bindings, system users, application pools, FTP users
// and cron entries, and refusing what a web server refuses (unknown names, duplicates, a wrong account, a bad schedule).
// Its first state is read from the JSON file named by appSettings "WebServerStandInData" (see Load).
namespace WebServerStandIn
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Linq;
    using Microsoft.Web.Administration;
    using Newtonsoft.Json;

    /// <summary>
    /// A web server machine.
    /// </summary>
    public class WebServer
    {
        /// <summary>
        /// The address of this machine's own web server.
        /// </summary>
        public const string LocalAddress = "localhost";

        private static readonly ConcurrentDictionary<string, WebServer> Machines = Load(ConfigurationManager.AppSettings["WebServerStandInData"]);

        private string _account;
        private string _accountPassword;
        private long _lastId;

        public List<Site> Sites { get; } = new List<Site>();

        public List<SystemUser> Users { get; } = new List<SystemUser>();

        public List<ApplicationPool> ApplicationPools { get; } = new List<ApplicationPool>();

        public List<FtpUser> FtpUsers { get; } = new List<FtpUser>();

        public List<CronJob> CronJobs { get; } = new List<CronJob>();

        /// <summary>
        /// The machine at the address, signed in with the account (none on this machine's own server). The first account
        /// that signs in to a machine is its administrator; another is refused.
        /// </summary>
        public static WebServer Connect(string address, string account, string password)
        {
            var machine = Machines.GetOrAdd(address ?? LocalAddress, a => new WebServer());
            lock (machine)
            {
                if (account != null && machine._account == null)
                {
                    machine._account = account;
                    machine._accountPassword = password;
                }

                if (account != null && (account != machine._account || password != machine._accountPassword))
                {
                    throw new UnauthorizedAccessException("Logon failure: unknown user name or bad password.");
                }
            }

            return machine;
        }

        /// <summary>
        /// The machines with the sites of the JSON file named (relative to the application), none without one:
        /// {"address": [{"Name","SystemUser","Password","IPAddress"}]}, each site bound to its name and running as its own system user.
        /// </summary>
        private static ConcurrentDictionary<string, WebServer> Load(string path)
        {
            var machines = new ConcurrentDictionary<string, WebServer>(StringComparer.OrdinalIgnoreCase);
            var data = string.IsNullOrEmpty(path) ? new Dictionary<string, List<FirstSite>>()
                : JsonConvert.DeserializeObject<Dictionary<string, List<FirstSite>>>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path)));
            foreach (var machine in data)
            {
                var server = machines[machine.Key] = new WebServer();
                machine.Value.ForEach(site => server.AddSite(site.Name, server.AddUser(site.SystemUser, site.Password).Name, site.IPAddress, site.Name));
            }

            return machines;
        }

        /// <summary>
        /// The site, or KeyNotFoundException.
        /// </summary>
        public Site Site(string name)
        {
            return Sites.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new KeyNotFoundException("The site " + name + " does not exist.");
        }

        /// <summary>
        /// The site that runs as the system user, or KeyNotFoundException.
        /// </summary>
        public Site SiteOf(string systemUser)
        {
            return Sites.FirstOrDefault(s => string.Equals(s.SystemUser, systemUser, StringComparison.OrdinalIgnoreCase))
                ?? throw new KeyNotFoundException("No site runs as " + systemUser + ".");
        }

        /// <summary>
        /// The system user, or KeyNotFoundException.
        /// </summary>
        public SystemUser User(string name)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new KeyNotFoundException("The user " + name + " does not exist.");
        }

        /// <summary>
        /// The application pool, or KeyNotFoundException.
        /// </summary>
        public ApplicationPool Pool(string name)
        {
            return ApplicationPools.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new KeyNotFoundException("The application pool " + name + " does not exist.");
        }

        /// <summary>
        /// Adds a system user (refuses an empty or taken name or password).
        /// </summary>
        public SystemUser AddUser(string name, string password)
        {
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("A user needs a name and a password.");
            }

            Refuse(Users.Any(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase)), "The user " + name + " already exists.");
            var user = new SystemUser { Name = name, Password = password };
            Users.Add(user);
            return user;
        }

        /// <summary>
        /// Adds a started site that runs as the system user in an application pool of its own name, bound to the host on the IP address.
        /// </summary>
        public Site AddSite(string name, string systemUser, string ipAddress, string host)
        {
            User(systemUser);
            Refuse(Sites.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)), "The site " + name + " already exists.");
            var site = new Site { Id = ++_lastId, Name = name, SystemUser = systemUser, ApplicationPoolName = name, PhysicalPath = "/var/www/" + name };
            Bind(site, host, ipAddress);
            var pool = new ApplicationPool { Name = name, Identity = systemUser };
            pool.Start();
            ApplicationPools.Add(pool);
            Sites.Add(site);
            return site;
        }

        /// <summary>
        /// Removes the site with its pool, its system user, and the user's FTP users and cron entries.
        /// </summary>
        public void RemoveSite(string name)
        {
            var site = Site(name);
            Sites.Remove(site);
            ApplicationPools.RemoveAll(p => p.Name == site.ApplicationPoolName);
            Users.RemoveAll(u => u.Name == site.SystemUser);
            FtpUsers.RemoveAll(f => f.SiteName == site.Name);
            CronJobs.RemoveAll(c => c.SystemUser == site.SystemUser);
        }

        /// <summary>
        /// Binds a host name to the site on port 80 (refuses a host that a site of this machine answers already).
        /// </summary>
        public void Bind(Site site, string host, string ipAddress = null)
        {
            Refuse(Sites.Concat(new[] { site }).Any(s => s.Bindings.Any(b => string.Equals(b.Host, host, StringComparison.OrdinalIgnoreCase))), "The host " + host + " is bound already.");
            site.Bindings.Add(new Binding { Host = host, IPAddress = ipAddress ?? site.Bindings.FirstOrDefault()?.IPAddress ?? "*" });
        }

        /// <summary>
        /// Removes the site's binding of the host name.
        /// </summary>
        public void Unbind(Site site, string host)
        {
            if (site.Bindings.RemoveAll(b => string.Equals(b.Host, host, StringComparison.OrdinalIgnoreCase)) == 0)
            {
                throw new KeyNotFoundException("The site does not answer " + host + ".");
            }
        }

        /// <summary>
        /// Adds an FTP user rooted in a folder of the site (refuses a taken name).
        /// </summary>
        public FtpUser AddFtpUser(Site site, FtpUser user)
        {
            if (string.IsNullOrWhiteSpace(user.UserName) || string.IsNullOrEmpty(user.Password))
            {
                throw new ArgumentException("An FTP user needs a name and a password.");
            }

            Refuse(FtpUsers.Any(f => string.Equals(f.UserName, user.UserName, StringComparison.OrdinalIgnoreCase)), "The FTP user " + user.UserName + " already exists.");
            user.Id = (int)++_lastId;
            user.SiteName = site.Name;
            FtpUsers.Add(user);
            return user;
        }

        /// <summary>
        /// The site's FTP user, or KeyNotFoundException.
        /// </summary>
        public FtpUser FtpUser(Site site, int id)
        {
            return FtpUsers.FirstOrDefault(f => f.Id == id && f.SiteName == site.Name) ?? throw new KeyNotFoundException("No such FTP user.");
        }

        /// <summary>
        /// Adds the entry to the crontab of the system user (refuses a schedule that is not five fields).
        /// </summary>
        public CronJob AddCronJob(CronJob job)
        {
            User(job.SystemUser);
            CheckSchedule(job.Schedule);
            job.Id = (int)++_lastId;
            CronJobs.Add(job);
            return job;
        }

        /// <summary>
        /// The system user's cron entry, or KeyNotFoundException.
        /// </summary>
        public CronJob CronJob(string systemUser, int id)
        {
            return CronJobs.FirstOrDefault(c => c.Id == id && c.SystemUser == systemUser) ?? throw new KeyNotFoundException("No such cron entry.");
        }

        /// <summary>
        /// Refuses a schedule that is not five fields (minute hour day month weekday).
        /// </summary>
        public static void CheckSchedule(string schedule)
        {
            if ((schedule ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length != 5)
            {
                throw new ArgumentException("A cron schedule has five fields.");
            }
        }

        private static void Refuse(bool taken, string message)
        {
            if (taken)
            {
                throw new DuplicateNameException(message);
            }
        }
    }

    /// <summary>
    /// A site of a machine's first state.
    /// </summary>
    internal class FirstSite
    {
        public string Name { get; set; }

        public string SystemUser { get; set; }

        public string Password { get; set; }

        public string IPAddress { get; set; }
    }

    /// <summary>
    /// A system (operating-system) user.
    /// </summary>
    public class SystemUser
    {
        public string Name { get; set; }

        [JsonIgnore]
        public string Password { get; set; }
    }

    /// <summary>
    /// An FTP user of a site.
    /// </summary>
    public class FtpUser
    {
        public int Id { get; set; }

        public string SiteName { get; set; }

        public string UserName { get; set; }

        [JsonIgnore]
        public string Password { get; set; }

        /// <summary>
        /// The user's root folder, relative to the site's folder.
        /// </summary>
        public string RootDirectory { get; set; }

        public bool IsActive { get; set; }

        public bool CanAdd { get; set; }

        public bool CanDelete { get; set; }

        public bool CanWrite { get; set; }

        public bool CanRead { get; set; }

        public bool CanList { get; set; }
    }

    /// <summary>
    /// A cron entry of a system user.
    /// </summary>
    public class CronJob
    {
        public int Id { get; set; }

        public string SystemUser { get; set; }

        public string Name { get; set; }

        public string Command { get; set; }

        public string Schedule { get; set; }

        public int Timeout { get; set; }

        public int PermissionId { get; set; }

        public bool Restart { get; set; }

        public string TimeUnit { get; set; }

        public string CronSource { get; set; }

        public string MachineName { get; set; }

        public string IntervalScheduleType { get; set; }
    }
}
