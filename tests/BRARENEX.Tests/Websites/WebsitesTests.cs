/*
 * Exercises each website job through the HTTP API, then checks its effect in the database and on
 * the web server reached through Machine. Create and AddUser are shared with WebsitesRulesTests.
 * Create posts a complete site body with a name made unique by a random suffix, and AddUser
 * inserts a user directly with a known password. Every Machine read connects again, so each
 * assertion sees the server as it is at that moment.
 */
namespace BRARENEX.Tests.Websites
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Dapper;
    using Microsoft.Web.Administration;
    using Newtonsoft.Json.Linq;
    using Org.BouncyCastle.Pkcs;
    using WebServerStandIn;
    using Xunit;

    /// <summary>
    /// One test per website job, through the pipeline, the database and the web-server stand-in.
    /// </summary>
    [Collection("api")]
    public class WebsitesTests
    {
        /// <summary>
        /// A PEM certificate bundle posted to the dedicated-ssl route; the test then reads back the
        /// subject installed on the site.
        /// </summary>
        private const string Certificate = "-----BEGIN CERTIFICATE-----\nMIIDGTCCAgGgAwIBAgIUe0M7l9L/r/6vzN8Zz+nAmxswA0kwDQYJKoZIhvcNAQEL\nBQAwHDEaMBgGA1UEAwwRZGVkaWNhdGVkLmV4YW1wbGUwHhcNMjYxMjE0MjAwMzA0\nWhcNMzYxMjExMjAwMzA0WjAcMRowGAYDVQQDDBFkZWRpY2F0ZWQuZXhhbXBsZTCC\nASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBAJ98ANDwW/FP8pW6ZbB34g4K\nlLqeR11ItO06Sv+GKecMnnZ/e/S/bvUzkdP0nCjOXzM4J1BDDldjCFlRHeFMwNdD\nNL2WrkvubC5KPxk1eBfC0QOsJiSr/phNrrbE/bA9Zx9tdh/EmiY1Jb8XYgCgXSr4\n/bIfs+cxIzuE9/hcb19fqRRCxsHPoL6e29xajoRt8uEbu6NiqbNe5kBQgH78I5fV\nrowXaeXHeT5MNiB3NjaJLJI7cdRWYWh3tWtAbOgB2GSKwGszQJu5ecWuMrGZfjdT\nf0RLK9Jd/uzFUF91/Bm0lYRvaBfdPX0cD95WlJFjjKE2tnxEw4eW0rDJX/vT0VcC\nAwEAAaNTMFEwHQYDVR0OBBYEFJZnOlgqnueOPkFvRpQmSdtsFfyyMB8GA1UdIwQY\nMBaAFJZnOlgqnueOPkFvRpQmSdtsFfyyMA8GA1UdEwEB/wQFMAMBAf8wDQYJKoZI\nhvcNAQELBQADggEBAC4POcl4os2SkMC2TmcpSQQk1CeOv/kuHw5vM168ka5wKb+S\nhKARjBOF9xY3/DsEw6FjXXFepc+lpfzSqtckTrzMKYYEajST+HxMmdT+2i2a/IN1\n0cNiLXKFdsBCqIDmhbfjon807luyBDvpwBUMjuk/nj+h76GOFxafzhs9o9tiUzWv\naFfA5xK2D2z5Lv0nl48RfdcojwffXAu/mcPV63WBEHhnxJpWy7xRC+q4NPeL6Zda\nIxHs1mmY3xt2JAgY5xVPQ1dxOzYJGjQOtjg0BaV0PDIMIUgJCW2u6pgwUTgnLdg4\nPpE93/KZggwYL1N8S506JVV+dO7DSeKx+VU7nyc=\n-----END CERTIFICATE-----";

        private readonly ApiFixture _api;
        private readonly string _token;

        public WebsitesTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
        }

        /// <summary>
        /// Creates a website named after the prefix (unique per call) as the administrator; its id and name.
        /// </summary>
        internal static (int Id, string Name) Create(ApiFixture api, string token, string prefix, object extra = null)
        {
            // The name is the prefix plus six hex digits of a new Guid plus ".example". The system
            // user is "u" plus the name's first ten characters with dots dropped. For example,
            // "ssl3f9a2c.example" gives "ussl3f9a2c".
            var name = prefix + Guid.NewGuid().ToString("N").Substring(0, 6) + ".example";
            var body = JObject.FromObject(new { WebsiteName = name, Username = "u" + name.Substring(0, 10).Replace(".", string.Empty), Password = "Site@Pass1", ConfirmPassword = "Site@Pass1", ServerName = "web-01", ProvisioningPlatformTypeId = 1, ServiceId = 1 });
            if (extra != null)
            {
                // Extra properties replace or add to the defaults before sending.
                body.Merge(JObject.FromObject(extra));
            }

            var created = api.Send(HttpMethod.Post, "websites", token, body);
            // Asserting success here means every caller can rely on a created site.
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            // The new id is read from Result.Website.WebsiteId in the answer.
            return ((int)ApiFixture.Json(created)["Result"]["Website"]["WebsiteId"], name);
        }

        /// <summary>
        /// Adds a user of the role (password User@Pass1) owned by the owner; its id.
        /// </summary>
        internal static int AddUser(ApiFixture api, string prefix, int roleId, int? ownerId)
        {
            // The insert returns the new user_id. The user name is the prefix plus six hex digits,
            // the email adds @mail.example, and the password hash is made with
            // TokenTransaction.HashPassword.
            return api.Db.ExecuteScalar<int>(
                "insert into users (user_name, email, password_hash, first_name, last_name, role_id, owner_id) values (@name, @name || '@mail.example', @hash, 'Test', @prefix, @roleId, @ownerId) returning user_id",
                new { name = prefix + Guid.NewGuid().ToString("N").Substring(0, 6), prefix, hash = BRARENEX.Workflow.Apis.Transactions.TokenTransaction.HashPassword("User@Pass1"), roleId, ownerId });
        }

        /// <summary>
        /// All requests in this class go out as the administrator signed in by the constructor.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string url, object body = null)
        {
            return _api.Send(method, url, _token, body);
        }

        [Fact]
        public void WebsiteIsCreatedListedAndLookedUp()
        {
            var (id, name) = Create(_api, _token, "list");
            var list = ApiFixture.Json(Send(HttpMethod.Get, "websites?WebsiteName=" + name));
            // Single() fails unless the name filter returns exactly the new site.
            Assert.Equal(id, (int)list.Single()["WebsiteId"]);
            var details = ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id));
            Assert.Equal(name, (string)details["Website"]["PrimaryUrl"]);
            Assert.Equal("web-01", (string)details["Server"]["ServerName"]);
            // Status.IsDone is expected to be true as soon as Create returns.
            Assert.True((bool)details["Status"]["IsDone"]);
            Assert.Equal(name, (string)ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/basic-details"))["Website"]["WebsiteName"]);
        }

        /// <summary>
        /// Each read calls Connect again with no credentials and does not keep a connection between
        /// reads.
        /// </summary>
        internal static WebServer Machine => WebServer.Connect(WebServer.LocalAddress, null, null);

        [Fact]
        public void WebsiteIsCreatedOnTheServerWithItsTransactionAndWelcomeMail()
        {
            // The template's placeholders are filled by the API; the assertion below shows the
            // expected expansion.
            var (id, name) = Create(_api, _token, "mail", new
            {
                SendWellcomeEmail = true, ClientEmail = "client@" + "mail.example", WellcomeEmailContent = "Site {domain_name}, FTP {ftp-username}/{ftp-password}, panel {Panel_Url}, DNS {nameserver1}",
                QuotasSettings = new { DiskspaceLimit = 500 }
            });
            var site = Machine.Site(name);
            Assert.Equal(ObjectState.Started, site.State);
            // The site's single binding is expected on an address starting with 10.10.0., from the
            // server's pool.
            Assert.Equal("10.10.0.", site.Bindings.Single().IPAddress.Substring(0, 8));
            // The application pool runs as the site's system user.
            Assert.Equal(site.SystemUser, Machine.Pool(name).Identity);
            Assert.Equal(500, _api.Db.ExecuteScalar<int>("select diskspace_limit from websites where website_id = @id", new { id }));
            Assert.Equal(3, _api.Db.ExecuteScalar<int>("select status_id from website_transactions where website_id = @id", new { id }));
            Assert.Equal(name, _api.Db.ExecuteScalar<string>("select domain_name from domain_infos where domain_name = @name", new { name }));
            var mail = _api.LastMailTo("client@mail.example");
            Assert.Contains("Site " + name + ", FTP " + site.SystemUser + "/Site@Pass1, panel http://panel." + name + ", DNS ns1.localhost", mail);
            // The queued mail is keyed by the site's name and must be marked Success.
            Assert.Equal("Success", _api.Db.ExecuteScalar<string>("select status from email_queue where url = @name", new { name }));
        }

        [Fact]
        public void WebsiteIsEditedTransferredRestoredAndDeleted()
        {
            var (id, name) = Create(_api, _token, "edit");
            var url = "www." + name;
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id, new { Website = id, Url = url, Notes = "moved", Fee = 3 }).StatusCode);
            // Changing the URL replaces the host of the site's only binding.
            Assert.Equal(url, Machine.Site(name).Bindings.Single().Host);
            var other = Create(_api, _token, "edit2");
            // A second site cannot take a URL another site already uses.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, "websites/" + other.Id, new { Website = other.Id, Url = url }).StatusCode);

            var customer = AddUser(_api, "transfer", 4, 1);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/transfer", new { OwnerId = customer }).StatusCode);
            Assert.Equal(customer, _api.Db.ExecuteScalar<int>("select owner_id from websites where website_id = @id", new { id }));

            Send(HttpMethod.Post, "websites/" + id + "/url-redirection", new { Url = "http://elsewhere.example/", StatusCode = 302 });
            Send(HttpMethod.Post, "websites/" + id + "/host-headers", new { HostHeaderName = "alias." + name });
            // Restoring the defaults removes the redirection and the extra host header, leaving a
            // single binding.
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/restore-default").StatusCode);
            Assert.Null(Machine.Site(name).RedirectDestination);
            Assert.Single(Machine.Site(name).Bindings);

            var deleted = Send(HttpMethod.Delete, "websites/" + id);
            Assert.Equal(HttpStatusCode.OK, deleted.StatusCode);
            // Deleting removes the site from the server and releases all its addresses. A second
            // delete of the same id is refused.
            Assert.DoesNotContain(Machine.Sites, s => s.Name == name);
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from server_ip_addresses where website_id = @id", new { id }));
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Delete, "websites/" + id).StatusCode);
        }

        [Fact]
        public void SiteIsStartedStoppedAndScripted()
        {
            var (id, name) = Create(_api, _token, "start");
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/stop").StatusCode);
            Assert.Equal(ObjectState.Stopped, Machine.Site(name).State);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/start").StatusCode);
            Assert.Equal(ObjectState.Started, Machine.Site(name).State);

            var pid = Machine.Pool(name).WorkerProcessId;
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/scripting/recycleappplicationpool", new { websiteId = id }).StatusCode);
            // A recycle starts a new worker process, so its process id must differ from the one
            // read before.
            Assert.NotEqual(pid, Machine.Pool(name).WorkerProcessId);
            Send(HttpMethod.Put, "websites/" + id + "/scripting/blockid1forwardscripting", new { websiteId = id, enableBlockForward = true });
            Assert.True(Machine.Site(name).BlockAllRequests);
            // The server id is read from the database to build a body that names a different site
            // on the same server.
            var serverId = _api.Db.ExecuteScalar<int>("select server_id from websites where website_id = @id", new { id });
            var other = Create(_api, _token, "start2");
            var otherSite = new { websiteId = other.Id, webName = other.Name, serverId };
            // The body names the other site, but the pool and site stopped are those of the site
            // in the URL. The other site's site and pool stay started.
            Send(HttpMethod.Put, "websites/" + id + "/scripting/stopapplicationpool", otherSite);
            Assert.Equal(ObjectState.Stopped, Machine.Pool(name).State);
            Send(HttpMethod.Put, "websites/" + id + "/scripting/stopwebsite", otherSite);
            Assert.Equal(ObjectState.Stopped, Machine.Site(name).State);
            Assert.Equal((ObjectState.Started, ObjectState.Started), (Machine.Site(other.Name).State, Machine.Pool(other.Name).State));
            // Once the site is gone from the server, starting it through the API is refused with
            // 400.
            Machine.RemoveSite(name);
            var refused = Send(HttpMethod.Put, "websites/" + id + "/scripting/startwebsite", new { websiteId = id, webName = name, serverId });
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        }

        [Fact]
        public void ServerSitesAreListedAndImported()
        {
            // The site of web-01 that the web-server stand-in's first state (App_Data/webserver-standin.json) holds.
            const string name = "legacy.example", ip = "10.10.0.100";
            var serverId = _api.Db.ExecuteScalar<int>("select server_id from servers where server_name = 'web-01'");
            // SiteId and IsImported are read from the server listing; the site is not imported
            // yet.
            var listed = ApiFixture.Json(Send(HttpMethod.Get, "websites/system?ServerId=" + serverId)).Single(s => (string)s["Name"] == name);
            Assert.False((bool)listed["IsImported"]);
            Assert.Equal(name, (string)ApiFixture.Json(Send(HttpMethod.Get, "websites/system/details?SysUserName=ulegacy&ProvisioningPlatformTypeId=1")).Single()["Name"]);
            // The server's provisioning software is changed only for one lookup and set back to 0
            // in finally, so later tests see the server unchanged even if the assertion fails.
            _api.Db.Execute("update servers set provisioning_software_id = 2 where server_id = @serverId", new { serverId });
            try
            {
                Assert.Equal(name, (string)ApiFixture.Json(Send(HttpMethod.Get, "websites/system/details?SysUserName=ulegacy&ProvisioningPlatformTypeId=1&ProvisioningSoftwareId=2")).Single()["Name"]);
            }
            finally
            {
                _api.Db.Execute("update servers set provisioning_software_id = 0 where server_id = @serverId", new { serverId });
            }

            var imported = Send(HttpMethod.Post, "websites/import", new
            {
                ServerId = serverId, WebsiteId = (int)listed["SiteId"], DisplayName = name, ProvisioningPlatformTypeId = 1, IsSharedHosting = true, ServicePackageId = 1, IncludedDisk = 100, IncludedTraffic = 10
            });
            Assert.Equal(HttpStatusCode.OK, imported.StatusCode);
            // The imported site is the undeleted row with the site's name, and it must hold the
            // address the server already had.
            var id = _api.Db.ExecuteScalar<int>("select website_id from websites where website_name = @name and not is_deleted", new { name });
            Assert.Equal(ip, _api.Db.ExecuteScalar<string>("select ip_address from server_ip_addresses where website_id = @id", new { id }));
            // A package row with bill type 1 and fee 100 must be written for the imported site.
            Assert.Equal(100m, _api.Db.ExecuteScalar<decimal>("select fee from website_packages where website_name = @name and bill_type_id = 1", new { name }));
            Assert.True((bool)ApiFixture.Json(Send(HttpMethod.Get, "websites/system?ServerId=" + serverId)).Single(s => (string)s["Name"] == name)["IsImported"]);
            // Importing the same server site a second time does not succeed.
            Assert.False((bool)ApiFixture.Json(Send(HttpMethod.Post, "websites/import", new { ServerId = serverId, WebsiteId = (int)listed["SiteId"], DisplayName = name, ProvisioningPlatformTypeId = 1 }))["IsSucceed"]);
        }

        [Fact]
        public void ParkedDomainsAndHostHeadersAreBoundAndRemoved()
        {
            var (id, name) = Create(_api, _token, "park");
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "websites/" + id + "/parked-domains", new { ParkedDomainName = "parked." + name }).StatusCode);
            // Parking the same domain twice is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, "websites/" + id + "/parked-domains", new { ParkedDomainName = "parked." + name }).StatusCode);
            var parked = ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/parked-domains"));
            // The parked-domains answer carries the site's own name at the top, with the parked
            // domains listed under it.
            Assert.Equal(name, (string)parked["ParkedDomainName"]);
            var parkedId = (int)parked["ParkedDomains"].Single()["ParkedDomainId"];

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "websites/" + id + "/host-headers", new { HostHeaderName = "localhost" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "websites/" + id + "/host-headers", new { HostHeaderName = "shop." + name }).StatusCode);
            var hosts = ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/host-headers")).Select(h => (string)h["Key"]).ToList();
            // The listing expects the site name, the parked domain and shop, in that order,
            // without localhost, even though localhost was added and stays bound.
            Assert.Equal(new[] { name, "parked." + name, "shop." + name }, hosts);

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "websites/" + id + "/host-headers/shop." + name).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "websites/" + id + "/parked-domains/" + parkedId).StatusCode);
            // After deleting shop and the parked domain, the server keeps only the site name and
            // localhost.
            Assert.Equal(new[] { name, "localhost" }, Machine.Site(name).Bindings.Select(b => b.Host));
            Assert.Empty(ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/parked-domains"))["ParkedDomains"]);
            // The parked domain's id no longer exists, so deleting it again is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Delete, "websites/" + id + "/parked-domains/" + parkedId).StatusCode);
        }

        [Fact]
        public void StatisticsAreEnabledViewedAndDisabled()
        {
            var (id, name) = Create(_api, _token, "stats");
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/stats/enable").StatusCode);
            Assert.True(Machine.Site(name).StatisticsEnabled);
            // The view answer points to /stats/ under the site's name, and viewing leaves
            // statistics enabled.
            Assert.Equal("http://" + name + "/stats/", (string)ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/stats/view"))["ResultExtReference"]);
            Assert.True(Machine.Site(name).StatisticsEnabled);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/stats/disable").StatusCode);
            Assert.False(Machine.Site(name).StatisticsEnabled);
        }

        [Fact]
        public void SslCertificatesAreSharedInstalledRequestedAndRemoved()
        {
            var (id, name) = Create(_api, _token, "ssl");
            var ip = Machine.Site(name).Bindings[0].IPAddress;
            // A shared certificate is accepted on the site's own address. An address the site is
            // not bound to is refused.
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "websites/" + id + "/shared-ssl", new { Ip = ip }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, "websites/" + id + "/shared-ssl", new { Ip = "192.0.2.1" }).StatusCode);
            var sslId = (int)ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/shared-ssl")).Single()["SharedSslId"];
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "websites/" + id + "/shared-ssl/" + sslId).StatusCode);
            // After deleting its only shared certificate, the site lists none.
            Assert.Empty(ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/shared-ssl")));

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "websites/" + id + "/dedicated-ssl", new { CertBundle = Certificate }).StatusCode);
            Assert.Equal("CN=dedicated.example", Machine.Site(name).CertificateSubject);
            // Installing the bundle also adds a binding on port 443.
            Assert.Contains(Machine.Site(name).Bindings, b => b.Port == 443);
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, "websites/" + id + "/dedicated-ssl", new { CertBundle = "not a certificate" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "websites/" + id + "/dedicated-ssl").StatusCode);
            Assert.Null(Machine.Site(name).CertificateThumbprint);
            // Once the certificate is removed, a second delete is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Delete, "websites/" + id + "/dedicated-ssl").StatusCode);

            var csr = (string)ApiFixture.Json(Send(HttpMethod.Post, "websites/" + id + "/dedicated-ssl/csr", new { CommonName = name, OrganizationName = "Example Ltd", Country = "ZA" }))["Csr"];
            // The PEM lines starting with "-----" are dropped and the rest is joined and decoded
            // from Base64, giving the DER bytes BouncyCastle parses.
            var request = new Pkcs10CertificationRequest(Convert.FromBase64String(string.Concat(csr.Split('\n').Where(l => !l.StartsWith("-----")))));
            // Verify checks the request's signature with the public key it contains.
            Assert.True(request.Verify());
            // The subject lists CN, O and C in the order of the form fields.
            Assert.Equal("CN=" + name + ",O=Example Ltd,C=ZA", request.GetCertificationRequestInfo().Subject.ToString());

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, "websites/" + id + "/automated-ssl", new { }).StatusCode);
            // The automated certificate is issued for the site's own name, and deleting it clears
            // the subject.
            Assert.Equal("CN=" + name, Machine.Site(name).CertificateSubject);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, "websites/" + id + "/automated-ssl").StatusCode);
            Assert.Null(Machine.Site(name).CertificateSubject);
        }

        [Fact]
        public void VirtualDirectoriesAreAddedUpdatedListedAndDeleted()
        {
            var (id, name) = Create(_api, _token, "vdir");
            var url = "websites/" + id + "/virtual-directories";
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url, new { VirtualDirectoryName = "docs" }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, url, new { VirtualDirectoryName = "docs" }).StatusCode);
            // The server-side path is changed directly, so the update has to restore it.
            Machine.Site(name).VirtualDirectories[0].PhysicalPath = "/elsewhere";
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, url, new { VirtualDirectoryName = "docs" }).StatusCode);
            // The update sets the path back to /var/www/ plus the site name plus /docs.
            Assert.Equal("/var/www/" + name + "/docs", (string)ApiFixture.Json(Send(HttpMethod.Get, url + "/vdName/docs"))["PhysicalPath"]);
            Assert.Equal("/docs", (string)ApiFixture.Json(Send(HttpMethod.Get, url)).Single()["Path"]);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, url + "/vdName/docs").StatusCode);
            // After the delete, updating the same directory is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, url, new { VirtualDirectoryName = "docs" }).StatusCode);
        }

        [Fact]
        public void SystemUserPasswordIsChangedAndUsersListed()
        {
            var (id, name) = Create(_api, _token, "sysu");
            var user = Machine.Site(name).SystemUser;
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/virtual-directories/change-password", new { UserName = user, NewPassword = "New@Pass2" }).StatusCode);
            Assert.Equal("New@Pass2", Machine.User(user).Password);
            // Changing the password of a user the site does not own is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, "websites/" + id + "/virtual-directories/change-password", new { UserName = "someoneelse", NewPassword = "x" }).StatusCode);
            Assert.Contains(ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/system-users")), u => (string)u["Name"] == user);
        }

        [Fact]
        public void ApplicationPoolsAreListedUpdatedAndRecycled()
        {
            var (id, name) = Create(_api, _token, "pool");
            var url = "websites/" + id + "/app-pools";
            // Each new site gets one application pool named after it.
            Assert.Equal(name, (string)ApiFixture.Json(Send(HttpMethod.Get, url)).Single()["Name"]);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url, new { ApplicationPoolName = name, ManagedRuntimeVersion = "v2.0", IdleTimeoutMinutes = 5 }).StatusCode);
            var details = ApiFixture.Json(Send(HttpMethod.Get, url + "/" + name));
            Assert.Equal("v2.0", (string)details["ManagedRuntimeVersion"]);
            Assert.Equal(5, (int)details["IdleTimeoutMinutes"]);
            var pid = (int)ApiFixture.Json(Send(HttpMethod.Get, url + "/" + name + "/process-info"))["ProcessId"];
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, url + "/" + name + "/recycle").StatusCode);
            var recycled = ApiFixture.Json(Send(HttpMethod.Get, url + "/" + name + "/process-info"));
            // Recycling the pool by name starts a new worker process.
            Assert.NotEqual(pid, (int)recycled["ProcessId"]);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, "websites/" + id + "/app-pools-recycle").StatusCode);
            // Recycling through the site's app-pools-recycle route adds exactly one to the count
            // read just before.
            Assert.Equal((int)recycled["RecycleCount"] + 1, Machine.Pool(name).RecycleCount);
            var other = Create(_api, _token, "pool2");
            // A pool that belongs to another site cannot be recycled through this site's URL.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, url + "/" + other.Name + "/recycle").StatusCode);
        }

        [Fact]
        public void RedirectionAccessRulesAndCustomErrorsAreSavedAndReadBack()
        {
            var (id, name) = Create(_api, _token, "rules");
            var url = "websites/" + id;
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url + "/url-redirection", new { Url = "http://target.example/", StatusCode = 301 }).StatusCode);
            // The redirection is read back as the target's host only, without scheme or path.
            Assert.Equal("target.example", (string)ApiFixture.Json(Send(HttpMethod.Get, url + "/url-redirection"))["Url"]);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url + "/access-permissions", new { IpAddresses = new[] { "192.0.2.7" }, IpStatus = false }).StatusCode);
            // An entry that is not an IP address is refused, and the earlier list is kept.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, url + "/access-permissions", new { IpAddresses = new[] { "no-ip" } }).StatusCode);
            var access = ApiFixture.Json(Send(HttpMethod.Get, url + "/access-permissions"));
            Assert.Equal("192.0.2.7", (string)access["IpAddresses"].Single());
            Assert.False((bool)access["IpStatus"]);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url + "/custom-errors", JObject.Parse("{\"CustomErrorCodes\":{\"404\":\"/missing.html\"}}")).StatusCode);
            // Custom pages are accepted for error codes such as 404. Success code 200 is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, url + "/custom-errors", JObject.Parse("{\"CustomErrorCodes\":{\"200\":\"/ok.html\"}}")).StatusCode);
            Assert.Equal("/missing.html", (string)ApiFixture.Json(Send(HttpMethod.Get, url + "/custom-errors"))["404"]);
        }

        [Fact]
        public void FtpUsersAreAddedListedChangedAndDeleted()
        {
            var (id, name) = Create(_api, _token, "ftp");
            var url = "websites/" + id + "/ftp-users";
            // The users are added out of order, each with the site id appended to its name so
            // names stay unique across runs.
            foreach (var user in new[] { "carol", "alice", "bob" })
            {
                Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url, new { FtpUserName = user + id, Password = "Ftp@Pass1", RootDirectory = "/" + user }).StatusCode);
            }

            // A duplicate name is refused even when the root directory is left out.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, url, new { FtpUserName = "bob" + id, Password = "Ftp@Pass1" }).StatusCode);
            var page = ApiFixture.Json(Send(HttpMethod.Get, url + "?OrderBy=UserName&Descending=true&PageSize=2&PageNumber=1"));
            Assert.Equal(3, (int)page["TotalRecords"]);
            // Sorted by name descending, with pages of two: carol then bob on page 1, while
            // TotalRecords still counts all three.
            Assert.Equal(new[] { "carol" + id, "bob" + id }, page["Items"].Select(u => (string)u["UserName"]));
            // Filtering RootDirectory with startswith "/ali" leaves only alice.
            var filtered = ApiFixture.Json(Send(HttpMethod.Get, url + "?FilterValue=/ali&filtersource=RootDirectory&filteroperator=startswith"));
            var alice = filtered["Items"].Single();
            var ftpId = (int)alice["Id"];

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, url + "/" + ftpId + "/status", new { IsFtpUserActive = false }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, url + "/" + ftpId, new { Password = "New@Pass3" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, url + "/" + ftpId + "/permissions", new { CanWrite = true, CanRead = true, CanList = false }).StatusCode);
            var details = ApiFixture.Json(Send(HttpMethod.Get, url + "/" + ftpId));
            Assert.False((bool)details["IsActive"]);
            Assert.True((bool)details["CanWrite"]);
            Assert.False((bool)details["CanList"]);
            // The new password must also reach the FTP user on the server.
            Assert.Equal("New@Pass3", Machine.FtpUsers.Single(f => f.Id == ftpId).Password);

            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, url + "/" + ftpId).StatusCode);
            Assert.DoesNotContain(Machine.FtpUsers, f => f.Id == ftpId);
            // Once deleted, the user is gone from the server and a second delete is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Delete, url + "/" + ftpId).StatusCode);
        }

        [Fact]
        public void CronJobsAreAddedUpdatedListedAndDeleted()
        {
            var (id, name) = Create(_api, _token, "cron");
            var url = "websites/" + id + "/cronjob";
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Post, url, new { Name = "backup", Command = "/bin/backup", Schedule = "0 3 * * *", Timeout = 30 }).StatusCode);
            // A schedule that is not in cron format is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, url, new { Name = "bad", Command = "/bin/true", Schedule = "every day" }).StatusCode);
            var cronId = (int)ApiFixture.Json(Send(HttpMethod.Get, url)).Single()["Id"];
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Put, url + "/" + cronId, new { Name = "backup", Command = "/bin/backup --full", Schedule = "0 4 * * 0", Timeout = 60 }).StatusCode);
            var job = ApiFixture.Json(Send(HttpMethod.Get, url + "/" + cronId))["Result"];
            Assert.Equal("0 4 * * 0", (string)job["Schedule"]);
            // The job runs as the site's system user.
            Assert.Equal(Machine.Site(name).SystemUser, (string)job["SystemUser"]);
            Assert.Equal(HttpStatusCode.OK, Send(HttpMethod.Delete, url + "/" + cronId).StatusCode);
            Assert.Empty(ApiFixture.Json(Send(HttpMethod.Get, url)));
            // After the delete the list is empty, and deleting the same id again is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Delete, url + "/" + cronId).StatusCode);
        }
    }
}
