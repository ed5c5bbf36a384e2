/*
 * Reads and changes each website's configuration on its web server: certificates, virtual
 * directories, application pools, redirects, IP restrictions, custom errors, FTP users and cron
 * jobs. Changes are made inside an OnSite action that receives the server (m) and the site (s),
 * and its CrudResult is returned. Reads go through Read with a server id and a selector.
 * Certificates are parsed from PEM or generated with BouncyCastle. BindCertificate and
 * UnbindCertificate keep the certificate fields and the https binding in step. Shared SSL rows
 * live only in the database.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Provisioning.Endpoints.Website;
    using BRARENEX.Workflow.Apis.Models.Server;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Website;
    using Microsoft.Web.Administration;
    using Org.BouncyCastle.Asn1.X509;
    using Org.BouncyCastle.Crypto;
    using Org.BouncyCastle.Crypto.Generators;
    using Org.BouncyCastle.Crypto.Operators;
    using Org.BouncyCastle.Math;
    using Org.BouncyCastle.OpenSsl;
    using Org.BouncyCastle.Pkcs;
    using Org.BouncyCastle.Security;
    using Org.BouncyCastle.X509;
    using WebServerStandIn;

    /// <summary>
    /// What the websites' web servers hold: certificates, virtual directories, system users, application pools, site settings, FTP users and cron entries.
    /// </summary>
    public partial class WebsitesTransaction
    {
        #region SSL

        /// <inheritdoc />
        public List<SharedSsl> GetSharedSsls(int websiteId, int organizationId)
        {
            // Shared SSLs reach a website through its server IP address, are limited to the
            // website and organisation given, and come back ordered by id.
            return Db.Query<SharedSsl>(
                "select s.shared_ssl_id, s.ip_address, s.ip_v6, s.user_id, s.created_date from shared_ssls s join server_ip_addresses p on p.ip_address = s.ip_address " +
                "join websites w on w.website_id = p.website_id where w.website_id = @websiteId and w.organization_id = @organizationId order by s.shared_ssl_id",
                new { websiteId, organizationId });
        }

        /// <inheritdoc />
        public CrudResult DeleteSharedSsl(int sslId)
        {
            // Execute returns the number of affected rows, and only exactly one deleted row counts
            // as Ok.
            return Result(Db.Execute("delete from shared_ssls where shared_ssl_id = @sslId", new { sslId }) == 1 ? ServerCRUDResult.Ok : ServerCRUDResult.NotFound);
        }

        /// <inheritdoc />
        public SecurityRequestResult AddWebServerDedicatedSSL(ThirdPartySecurityDto security, string clientIp, ServerInfo serverInfo, int login)
        {
            // The website is matched by primary URL on this server among non-deleted rows, and
            // QueryFirstOrDefault gives null when no row matches.
            var website = Db.QueryFirstOrDefault<WebsiteInfo>(WebsiteColumns + "where w.primary_url = @DomainName and w.server_id = @ServerId and not w.is_deleted",
                new { security.DomainName, serverInfo.ServerId });
            // The certificate is passed as a Func, so the bundle is parsed only inside the OnSite
            // action, and a malformed bundle throws there rather than here.
            return BindCertificate(website, () => new X509Certificate2(PemBody(security.CertBundle)));
        }

        /// <inheritdoc />
        public SecurityRequestResult AddDedicatedSsl(int websiteId, string certBundle, string certificateChain, string hash, string clientIp, int? apiUserId, string ipV6, bool isDedicated)
        {
            return BindCertificate(Find(websiteId), () => new X509Certificate2(PemBody(certBundle)));
        }

        /// <inheritdoc />
        public CsrResult GenerateCsr(string commonName, string organizationName, string address, string city, string state, string zip, string country, string domain, string comment, int websiteId)
        {
            // Each subject field is paired with its X.509 name OID, and blank values are dropped
            // in order. With only commonName "shop.test" and country "US" set, the subject is
            // CN=shop.test,C=US.
            var parts = new[] { (X509Name.CN, commonName), (X509Name.O, organizationName), (X509Name.Street, address), (X509Name.L, city), (X509Name.ST, state), (X509Name.PostalCode, zip), (X509Name.C, country) }
                .Where(p => !string.IsNullOrWhiteSpace(p.Item2)).ToList();
            var website = Find(websiteId);
            var generator = new RsaKeyPairGenerator();
            // A fresh 2048-bit RSA key pair is made for each request.
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var keys = generator.GenerateKeyPair();
            // The request is signed with SHA-256 and RSA using the new private key, and it carries
            // no extra attributes.
            var request = new Pkcs10CertificationRequest(
                new Asn1SignatureFactory("SHA256WITHRSA", keys.Private), new X509Name(parts.Select(p => p.Item1).ToList(), parts.Select(p => p.Item2).ToList()), keys.Public, null);
            // The private key is kept on the site in PEM form, and only the request leaves this
            // method.
            var kept = OnSite(website, (m, s) => s.CertificateRequestKey = Pem(keys.Private));
            // A request is returned only when the key was stored; otherwise the result is null, so
            // a caller never holds a CSR whose key was not kept.
            return kept.CRUDResult == ServerCRUDResult.Ok ? new CsrResult { WebsiteId = websiteId, Csr = Pem(request) } : null;
        }

        /// <inheritdoc />
        public SecurityRequestResult DeleteWebServerDedicatedSSL(string domainName, ServerInfo serverInfo, int login, int organizationId)
        {
            var website = Db.QueryFirstOrDefault<WebsiteInfo>(WebsiteColumns + "where w.primary_url = @domainName and w.server_id = @ServerId and not w.is_deleted",
                new { domainName, serverInfo.ServerId });
            // This stays null when the site has no certificate or when the action does not run.
            SecurityRequestResult removed = null;
            OnSite(website, (m, s) => removed = UnbindCertificate(s, website));
            return removed;
        }

        /// <inheritdoc />
        public CrudResult DeleteDedicatedSsl(int websiteId, int organizationId)
        {
            var website = Find(websiteId);
            // A null from UnbindCertificate is turned into a KeyNotFoundException inside the
            // action, so a site with no certificate does not come back as Ok. The discard exists
            // only so that the throw expression can be used.
            return OnSite(website, (m, s) => _ = UnbindCertificate(s, website) ?? throw new KeyNotFoundException("The site has no certificate."));
        }

        /// <inheritdoc />
        public CrudResult InstallAutomatedSSL(WebsiteInfo website, int organizationId)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            var keys = generator.GenerateKeyPair();
            // The certificate is self-signed, so the issuer and the subject are the same CN built
            // from the primary URL.
            var name = new X509Name("CN=" + website?.PrimaryUrl);
            var certificate = new X509V3CertificateGenerator();
            // The serial is the current UTC tick count, so certificates made at different moments
            // get increasing serials.
            certificate.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            certificate.SetIssuerDN(name);
            certificate.SetSubjectDN(name);
            // Validity starts five minutes in the past, so a verifier whose clock runs a few
            // minutes behind still accepts the certificate, and it ends 90 days from now.
            certificate.SetNotBefore(DateTime.UtcNow.AddMinutes(-5));
            certificate.SetNotAfter(DateTime.UtcNow.AddDays(90));
            certificate.SetPublicKey(keys.Public);
            var issued = certificate.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private));
            // BindCertificate returns null when it did not reach the end of its action, and that
            // null becomes ExecFailed.
            return Result(BindCertificate(website, () => new X509Certificate2(issued.GetEncoded())) == null ? ServerCRUDResult.ExecFailed : ServerCRUDResult.Ok);
        }

        /// <inheritdoc />
        public CrudResult DeleteAutomatedSsl(int websiteId, int organizationId)
        {
            // Automated and dedicated certificates use the same certificate fields on the site, so
            // removing either one is the same operation.
            return DeleteDedicatedSsl(websiteId, organizationId);
        }

        /// <summary>
        /// Records the certificate's subject, thumbprint and UTC expiry on the site and makes sure
        /// an https binding exists. The result is captured from inside the action, so it stays null
        /// if the action does not run or throws before the end.
        /// </summary>
        private SecurityRequestResult BindCertificate(WebsiteInfo website, Func<X509Certificate2> certificate)
        {
            SecurityRequestResult bound = null;
            OnSite(website, (m, s) =>
            {
                var read = certificate();
                s.CertificateSubject = read.Subject;
                s.CertificateThumbprint = read.Thumbprint;
                s.CertificateExpires = read.NotAfter.ToUniversalTime();
                // An existing https binding is kept as it is, with its host and IP left unchanged;
                // only a site without one gets a new binding on port 443.
                if (!s.Bindings.Any(b => b.Protocol == "https"))
                {
                    s.Bindings.Add(new Binding { Protocol = "https", Port = 443, Host = website.PrimaryUrl, IPAddress = website.IpAddress });
                }

                bound = new SecurityRequestResult { DomainName = website.PrimaryUrl, Subject = read.Subject, Thumbprint = read.Thumbprint };
            });
            return bound;
        }

        /// <summary>
        /// Returns null when the site has no thumbprint, and callers read that null as "no
        /// certificate".
        /// </summary>
        private static SecurityRequestResult UnbindCertificate(Site site, WebsiteInfo website)
        {
            if (site.CertificateThumbprint == null)
            {
                return null;
            }

            // The result is built before the fields are cleared, so it carries the certificate
            // that was removed.
            var removed = new SecurityRequestResult { DomainName = website.PrimaryUrl, Subject = site.CertificateSubject, Thumbprint = site.CertificateThumbprint };
            site.CertificateSubject = site.CertificateThumbprint = null;
            site.CertificateExpires = null;
            // Every https binding goes, not only the one BindCertificate added.
            site.Bindings.RemoveAll(b => b.Protocol == "https");
            return removed;
        }

        /// <summary>
        /// The DER bytes of the first certificate of a PEM bundle (or of plain base 64).
        /// </summary>
        private static byte[] PemBody(string bundle)
        {
            var text = bundle ?? string.Empty;
            // If there is no BEGIN marker, the whole text is decoded as base 64.
            var begin = text.IndexOf("-----BEGIN CERTIFICATE-----", StringComparison.Ordinal);
            if (begin >= 0)
            {
                // 27 is the length of the BEGIN marker, so the text now starts at the body.
                text = text.Substring(begin + 27);
                // The text is cut at the first END marker, so only the first certificate of a
                // chain is kept. If there is no END marker, IndexOf gives -1, Math.Max turns that
                // into 0, and nothing is left to decode.
                text = text.Substring(0, Math.Max(text.IndexOf("-----END", StringComparison.Ordinal), 0));
            }

            // Text that is not valid base 64 makes Convert throw a FormatException.
            return Convert.FromBase64String(text.Trim());
        }

        private static string Pem(object value)
        {
            using (var writer = new StringWriter())
            {
                // PemWriter picks the PEM header from the object's type, which here is either a
                // private key or a PKCS#10 request.
                new PemWriter(writer).WriteObject(value);
                return writer.ToString();
            }
        }

        #endregion

        #region Virtual directories, system users, pools

        /// <inheritdoc />
        public CrudResult AddVirtualDirectory(string virtualDirectoryName, WebsiteInfo website, int organizationId)
        {
            return OnSite(website, (m, s) =>
            {
                // Paths are compared without case, with "/" added in front, so "Blog" clashes with
                // an existing "/blog". The throw stops the add inside the action.
                if (s.VirtualDirectories.Any(v => string.Equals(v.Path, "/" + virtualDirectoryName, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new DuplicateNameException("The virtual directory exists.");
                }

                // The physical path is the site's path, a "/" and the name.
                s.VirtualDirectories.Add(new VirtualDirectory { Path = "/" + virtualDirectoryName, PhysicalPath = s.PhysicalPath + "/" + virtualDirectoryName });
            });
        }

        /// <inheritdoc />
        public CrudResult UpdateVirtualDirectory(string virtualDirectoryName, WebsiteInfo website, int organizationId)
        {
            // Only the physical path is rebuilt from the site's current path, and the virtual path
            // stays the same.
            return OnSite(website, (m, s) => VirtualDirectoryOf(s, virtualDirectoryName).PhysicalPath = s.PhysicalPath + "/" + virtualDirectoryName);
        }

        /// <inheritdoc />
        public CrudResult DeleteVirtualDirectory(string virtualDirectoryName, WebsiteInfo website, int organizationId)
        {
            // VirtualDirectoryOf throws before Remove when the name is unknown, so a missing
            // directory never counts as removed.
            return OnSite(website, (m, s) => s.VirtualDirectories.Remove(VirtualDirectoryOf(s, virtualDirectoryName)));
        }

        /// <inheritdoc />
        public List<VirtualDirectory> GetVirtualDirectoryInfoByProvisioning(int serverId, int platformTypeId, string sysUserName, int dnsOwnerId, int userId, int ownerId, int organizationId, WebsiteInfo website)
        {
            return Read(serverId, m => m.SiteOf(sysUserName).VirtualDirectories.ToList());
        }

        /// <inheritdoc />
        public VirtualDirectory GetVirtualDirectoryDetails(int serverId, int platformTypeId, string virtualDirectoryName, string sysUserName, int dnsOwnerId, int ownerId, int organizationId, int websiteId)
        {
            return Read(serverId, m => VirtualDirectoryOf(m.SiteOf(sysUserName), virtualDirectoryName));
        }

        /// <inheritdoc />
        public List<SystemUser> GetSystemUsers(int serverId, int platformTypeId)
        {
            // Users come back sorted by name.
            return Read(serverId, m => m.Users.OrderBy(u => u.Name).ToList());
        }

        /// <inheritdoc />
        public List<ApplicationPool> GetApplicationPool(bool ofWebsite, int serverId, int platformTypeId, int websiteId, WebsiteInfo website, int resourceId, UserDetailDto apiUser, int? apiUserId)
        {
            // When ofWebsite is false, every pool on the server is returned. When it is true, only
            // the pools whose Identity equals the website's sysUserName, ignoring case, are
            // returned.
            return Read(serverId, m => m.ApplicationPools.Where(p => !ofWebsite || string.Equals(p.Identity, website.sysUserName, StringComparison.OrdinalIgnoreCase)).ToList());
        }

        /// <inheritdoc />
        public ApplicationPool GetApplicationPoolDetails(int serverId, int platformTypeId, string applicationPoolName, string sysUserName, int dnsOwnerId, int ownerId, int organizationId)
        {
            return Read(serverId, m => PoolOf(m, applicationPoolName, sysUserName));
        }

        /// <inheritdoc />
        public CrudResult UpdateApplicationPoolDetails(ApplicationPoolDto input, WebsiteInfo website, int ownerId, int organizationId)
        {
            return OnSite(website, (m, s) =>
            {
                // PoolOf refuses a pool that runs under another identity, so a website can only
                // change its own pools.
                var pool = PoolOf(m, input.ApplicationPoolName, website.sysUserName);
                // A null input field keeps the pool's current value.
                pool.ManagedRuntimeVersion = input.ManagedRuntimeVersion ?? pool.ManagedRuntimeVersion;
                pool.ManagedPipelineMode = input.ManagedPipelineMode ?? pool.ManagedPipelineMode;
                pool.Enable32BitAppOnWin64 = input.Enable32BitAppOnWin64 ?? pool.Enable32BitAppOnWin64;
                pool.IdleTimeoutMinutes = input.IdleTimeoutMinutes ?? pool.IdleTimeoutMinutes;
                // The pool is recycled even when every input field was null.
                pool.Recycle();
            });
        }

        /// <inheritdoc />
        public CrudResult RecycleApplicationPool(string applicationPoolName, WebsiteInfo website, int ownerId, int organizationId)
        {
            return OnSite(website, (m, s) => PoolOf(m, applicationPoolName, website.sysUserName).Recycle());
        }

        /// <inheritdoc />
        public object GetApplicationPoolProcessInfo(int serverId, string applicationPoolName, string sysUserName, int dnsOwnerId, int organizationId)
        {
            var pool = Read(serverId, m => PoolOf(m, applicationPoolName, sysUserName));
            // A null pool gives null; otherwise only these process details are exposed.
            return pool == null ? null : new { pool.Name, ProcessId = pool.WorkerProcessId, pool.State, pool.StartTime, pool.RecycleCount };
        }

        /// <summary>
        /// Looks the name up as "/" plus the name, ignoring case, and throws KeyNotFoundException
        /// when it is absent, which aborts the surrounding action.
        /// </summary>
        private static VirtualDirectory VirtualDirectoryOf(Site site, string name)
        {
            return site.VirtualDirectories.FirstOrDefault(v => string.Equals(v.Path, "/" + name, StringComparison.OrdinalIgnoreCase))
                ?? throw new KeyNotFoundException("The site has no virtual directory " + name + ".");
        }

        private static ApplicationPool PoolOf(WebServer machine, string name, string sysUserName)
        {
            var pool = machine.Pool(name);
            // The pool is returned only when its Identity equals the system user name, ignoring
            // case; otherwise a KeyNotFoundException is thrown.
            return string.Equals(pool.Identity, sysUserName, StringComparison.OrdinalIgnoreCase) ? pool : throw new KeyNotFoundException("The pool does not run as " + sysUserName + ".");
        }

        #endregion

        #region Site settings

        /// <inheritdoc />
        public CrudResult SaveUrlRedirectionSettings(string url, int websiteId, int statusCode, int organizationId)
        {
            return OnSite(Find(websiteId), (m, s) =>
            {
                // The URL and the status code are stored as given.
                s.RedirectDestination = url;
                s.RedirectStatusCode = statusCode;
            });
        }

        /// <inheritdoc />
        public object GetUrlRedirectionSettings(int serverId, string sysUserName, int dnsOwnerId, int ownerId, int organizationId)
        {
            // The "is Site s" pattern turns a null result from Read into a null response.
            return Read(serverId, m => m.SiteOf(sysUserName)) is Site s ? new { Url = s.RedirectDestination, StatusCode = s.RedirectStatusCode } : null;
        }

        /// <inheritdoc />
        public CrudResult SaveAccessPermissionSettings(List<string> ipAddresses, int websiteId, bool ipAllowed, int organizationId)
        {
            return OnSite(Find(websiteId), (m, s) =>
            {
                // Each address is parsed and written back in its canonical form, so
                // "2001:DB8:0:0:0:0:0:1" is stored as "2001:db8::1". An invalid address throws
                // before the assignment, so the list and the flag both stay unchanged. A null list
                // clears the addresses.
                s.IpAddresses = (ipAddresses ?? new List<string>()).Select(ip => IPAddress.Parse(ip).ToString()).ToList();
                s.IpAllowed = ipAllowed;
            });
        }

        /// <inheritdoc />
        public object GetAccessPermissionsSettings(WebsiteInfo website)
        {
            // Here the site is found by website name, not by system user.
            return Read(website.ServerID, m => m.Site(website.WebsiteName)) is Site s ? new { s.IpAddresses, IpStatus = s.IpAllowed } : null;
        }

        /// <inheritdoc />
        public CrudResult UpdateCustomErrors(Dictionary<int, string> customErrorCodes, int websiteId, int organizationId)
        {
            return OnSite(Find(websiteId), (m, s) =>
            {
                // Codes from 400 to 599 inclusive are allowed: 404 passes and 302 throws. The
                // check comes before the assignment, so a bad code leaves the existing map in
                // place.
                if ((customErrorCodes ?? new Dictionary<int, string>()).Keys.Any(code => code < 400 || code > 599))
                {
                    throw new ArgumentException("Custom errors are for the status codes 400 to 599.");
                }

                // The map is copied, so later changes to the caller's dictionary do not reach the
                // site. A null map clears the custom errors.
                s.CustomErrors = new Dictionary<int, string>(customErrorCodes ?? new Dictionary<int, string>());
            });
        }

        /// <inheritdoc />
        public Dictionary<int, string> GetCustomErrorsList(int serverId, string sysUserName, int dnsOwnerId, int ownerId, int organizationId)
        {
            return Read(serverId, m => m.SiteOf(sysUserName).CustomErrors);
        }

        #endregion

        #region FTP users

        /// <inheritdoc />
        public CrudResult AddFtpUser(string rootDirectory, string ftpUserName, string password, int permissionSettingId, int resourceId, bool isActive, bool canAdd, bool canDelete,
            bool canWrite, bool canRead, bool canList, int ownerId, WebsiteInfo website, int organizationId, int? apiUserId)
        {
            // A blank root directory becomes "/".
            return OnSite(website, (m, s) => m.AddFtpUser(s, new FtpUser
            {
                UserName = ftpUserName, Password = password, RootDirectory = string.IsNullOrWhiteSpace(rootDirectory) ? "/" : rootDirectory, IsActive = isActive,
                CanAdd = canAdd, CanDelete = canDelete, CanWrite = canWrite, CanRead = canRead, CanList = canList
            }));
        }

        /// <inheritdoc />
        public PagedListDto<FtpUser> ListAllFtpUsers(int serverId, string filterValue, int permissionSettingId, int resourceId, string sysUserName, int dnsOwnerId, int ownerId,
            int organizationId, int websiteID, int websiteId, bool getAll, int platformTypeId, WebsiteInfo website, int userId, int pageNumber, int pageSize,
            string orderBy, bool descending, string filterSource, string filterOperator)
        {
            // Users are taken from the website's own server and filtered by exact site name, and a
            // null result from Read becomes an empty list.
            var users = Read(website.ServerID, m => m.FtpUsers.Where(f => f.SiteName == website.WebsiteName).ToList()) ?? new List<FtpUser>();
            // The filter property is found by name, ignoring case. An unknown name gives null, and
            // then no filtering is done.
            var filtered = typeof(FtpUser).GetProperty(filterSource ?? "UserName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            // An unknown orderBy falls back to UserName, so sorting always has a property to use.
            var order = typeof(FtpUser).GetProperty(orderBy ?? "UserName", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) ?? typeof(FtpUser).GetProperty("UserName");
            if (filterValue != null && filtered != null)
            {
                // A null property value is compared as an empty string.
                users = users.Where(f => Matches(Convert.ToString(filtered.GetValue(f)) ?? string.Empty, filterValue, filterOperator)).ToList();
            }

            users = (descending ? users.OrderByDescending(order.GetValue) : users.OrderBy(order.GetValue)).ToList();
            // TotalRecords counts the users after filtering and before paging. A page number below
            // 1 is treated as 1, and a page size below 1 as 1. For 25 users, page 3 and size 10,
            // the code skips 20 and returns 5.
            return new PagedListDto<FtpUser>
            {
                TotalRecords = users.Count,
                Items = getAll ? users : users.Skip(Math.Max(pageNumber - 1, 0) * Math.Max(pageSize, 1)).Take(Math.Max(pageSize, 1)).ToList()
            };
        }

        /// <inheritdoc />
        public FtpUser GetFtpUserInfo(int serverId, int ftpUserId, string sysUserName, int? apiUserId, int organizationId, int siteOwnerId, int ownerId, int platformTypeId, WebsiteInfo website, int websiteId)
        {
            return Read(website.ServerID, m => m.FtpUser(m.Site(website.WebsiteName), ftpUserId));
        }

        /// <inheritdoc />
        public CrudResult UpdateFtpUserStatus(int serverId, int ftpUserId, int permissionSettingId, int resourceId, bool isActive, string sysUserName, int dnsOwnerId, int ownerId,
            int organizationId, int websiteID, bool checkPermission, int platformTypeId, WebsiteInfo website, int websiteId)
        {
            return OnSite(website, (m, s) => m.FtpUser(s, ftpUserId).IsActive = isActive);
        }

        /// <inheritdoc />
        public CrudResult UpdateFtpUserPassword(int serverId, int ftpUserId, int permissionSettingId, int resourceId, string password, string sysUserName, int dnsOwnerId, int ownerId,
            int organizationId, int websiteID, int platformTypeId, WebsiteInfo website, int websiteId)
        {
            // An empty or null password throws before the assignment, so the old password stays.
            return OnSite(website, (m, s) => m.FtpUser(s, ftpUserId).Password = string.IsNullOrEmpty(password) ? throw new ArgumentException("An FTP user needs a password.") : password);
        }

        /// <inheritdoc />
        public CrudResult UpdateFtpUserPermissions(int serverId, int ftpUserId, int permissionSettingId, int resourceId, bool canAdd, bool canDelete, bool canWrite, bool canRead,
            bool canList, string sysUserName, int dnsOwnerId, int ownerId, int organizationId, int websiteID, int platformTypeId, WebsiteInfo website, int websiteId)
        {
            return OnSite(website, (m, s) =>
            {
                // All five permission flags are overwritten, not merged.
                var user = m.FtpUser(s, ftpUserId);
                user.CanAdd = canAdd;
                user.CanDelete = canDelete;
                user.CanWrite = canWrite;
                user.CanRead = canRead;
                user.CanList = canList;
            });
        }

        /// <inheritdoc />
        public CrudResult DeleteFtpUser(int websiteId, int ftpUserId, int organizationId)
        {
            var website = Find(websiteId);
            // A website that belongs to another organisation, or that Find could not resolve, is
            // passed to OnSite as null.
            return OnSite(website?.OrganizationId == organizationId ? website : null, (m, s) => m.FtpUsers.Remove(m.FtpUser(s, ftpUserId)));
        }

        private static bool Matches(string value, string filter, string filterOperator)
        {
            // The operator is matched without case. "eq" means equal and "startswith" means
            // prefix, both ignoring case; anything else, including null, means the value contains
            // the filter. With the value "backup" and the filter "ack", only that default case
            // matches.
            switch ((filterOperator ?? string.Empty).ToLowerInvariant())
            {
                case "eq":
                    return string.Equals(value, filter, StringComparison.OrdinalIgnoreCase);
                case "startswith":
                    return value.StartsWith(filter, StringComparison.OrdinalIgnoreCase);
                default:
                    return value.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        #endregion

        #region Cron jobs

        /// <inheritdoc />
        public CrudResult AddCronJob(string name, string command, string schedule, int timeout, int permissionId, bool restart, string timeUnit, string cronSource,
            string machineName, string intervalScheduleType, WebsiteInfo website, int organizationId, bool isUpdate, int ownerId)
        {
            // The new job belongs to the site's system user, and Fill sets every other field.
            return OnSite(website, (m, s) => m.AddCronJob(Fill(new CronJob { SystemUser = s.SystemUser }, name, command, schedule, timeout, permissionId, restart, timeUnit, cronSource, machineName, intervalScheduleType)));
        }

        /// <inheritdoc />
        public CrudResult UpdateCronJob(int cronJobId, string name, string command, string schedule, int timeout, int permissionId, bool restart, string timeUnit,
            string cronSource, string machineName, string intervalScheduleType, WebsiteInfo website, int organizationId, int ownerId, bool isUpdate)
        {
            return OnSite(website, (m, s) =>
            {
                // CheckSchedule runs before Fill, so if it throws, the job is left unchanged.
                WebServer.CheckSchedule(schedule);
                // The job is looked up under the site's own system user.
                Fill(m.CronJob(s.SystemUser, cronJobId), name, command, schedule, timeout, permissionId, restart, timeUnit, cronSource, machineName, intervalScheduleType);
            });
        }

        /// <inheritdoc />
        public List<CronJob> GetCronJobsListByProvisioning(int serverId, int platformTypeId, string sysUserName, int dnsOwnerId, int siteOwnerId, int softwareId,
            WebsiteInfo website, int userId, int ownerId, int organizationId)
        {
            // The system user is compared with ==, so the match is ordinal and case-sensitive.
            return Read(serverId, m => m.CronJobs.Where(c => c.SystemUser == sysUserName).ToList());
        }

        /// <inheritdoc />
        public IList<CronJob> GetCronJob(int serverId, int platformTypeId, int cronJobId, string sysUserName, int dnsOwnerId, int siteOwnerId, WebsiteInfo website, int ownerId, int organizationId)
        {
            // No match, or a null result from Read, gives an empty list.
            return Read(serverId, m => m.CronJobs.Where(c => c.SystemUser == sysUserName && c.Id == cronJobId).ToList()) ?? new List<CronJob>();
        }

        /// <inheritdoc />
        public CrudResult DeleteCronJob(int cronJobId, WebsiteInfo website, int ownerId, int organizationId)
        {
            return OnSite(website, (m, s) => m.CronJobs.Remove(m.CronJob(s.SystemUser, cronJobId)));
        }

        /// <summary>
        /// Overwrites every field, nulls included, and returns the same job so that AddCronJob can
        /// build and fill one in a single expression.
        /// </summary>
        private static CronJob Fill(CronJob job, string name, string command, string schedule, int timeout, int permissionId, bool restart, string timeUnit, string cronSource,
            string machineName, string intervalScheduleType)
        {
            job.Name = name;
            job.Command = command;
            job.Schedule = schedule;
            job.Timeout = timeout;
            job.PermissionId = permissionId;
            job.Restart = restart;
            job.TimeUnit = timeUnit;
            job.CronSource = cronSource;
            job.MachineName = machineName;
            job.IntervalScheduleType = intervalScheduleType;
            return job;
        }

        #endregion
    }
}
