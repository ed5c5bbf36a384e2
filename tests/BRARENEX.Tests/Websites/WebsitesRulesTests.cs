/*
 * Checks the API's validation and permission rules for websites by posting variations of one
 * default site body and reading the outcome from the MessageCode response header. Post merges each
 * test's overrides over the defaults and signs in as the administrator unless another token is
 * given. Sites that must already exist are made with WebsitesTests.Create, and their state on the
 * server is read through WebsitesTests.Machine.
 */
namespace BRARENEX.Tests.Websites
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Provisioning.ActionsCommon;
    using Dapper;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The rules the website jobs rest on: the system-user name checks, the fee, price and rights of a non-root caller,
    /// the not-found answers, the FTP-user and cron defaults, and the IP change from the server's pool.
    /// </summary>
    [Collection("api")]
    public class WebsitesRulesTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public WebsitesRulesTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
        }

        private HttpResponseMessage Post(object site, string token = null)
        {
            // The defaults describe a complete, valid request; each test changes only the fields
            // under test.
            var body = JObject.FromObject(new { WebsiteName = "rule.example", Username = "ruleuser", Password = "Site@Pass1", ConfirmPassword = "Site@Pass1", ServerName = "web-01", ProvisioningPlatformTypeId = 1, ServiceId = 1 });
            // JObject.Merge lets the override's properties replace the defaults. For example,
            // Post(new { Username = "Administrator" }) keeps every other default field.
            body.Merge(JObject.FromObject(site));
            return _api.Send(HttpMethod.Post, "websites", token ?? _token, body);
        }

        private static string Code(HttpResponseMessage response)
        {
            // Single() fails if the header appears more than once; a response without the header
            // gives null.
            return response.Headers.TryGetValues("MessageCode", out var codes) ? codes.Single() : null;
        }

        [Fact]
        public void SystemUserNamesAndPasswordsAreChecked()
        {
            // Each case differs from the defaults in one field. A reserved name, a name with an
            // underscore, a name starting with prueba and a mismatched confirmation each get their
            // own refusal.
            Assert.Equal("SysUserNameNotAddedSet", Code(Post(new { Username = "Administrator" })));
            var invalid = Post(new { Username = "bad_name" });
            Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
            Assert.Equal((int)ServerCRUDResult.SysUserNotValited, (int)ApiFixture.Json(invalid)["Status"]);
            Assert.Equal("SysUserNameNotAddedStart", Code(Post(new { Username = "prueba7" })));
            Assert.Equal("TransactionError", Code(Post(new { ConfirmPassword = "Other@Pass1" })));

            var (_, name) = WebsitesTests.Create(_api, _token, "taken");
            // The upper-cased copy of an existing name is still refused, so the registered-name
            // check ignores case.
            Assert.Equal("WebSiteRegisteredError", Code(Post(new { WebsiteName = name.ToUpperInvariant() })));
            var user = WebsitesTests.Machine.Site(name).SystemUser;
            // Reusing an existing site's system user under a new name fails, and no row is left
            // behind for that name.
            Assert.Equal("TransactionError", Code(Post(new { WebsiteName = "other" + name, Username = user })));
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from websites where website_name = @n", new { n = "other" + name }));
        }

        [Fact]
        public void NonRootCallersNeedAFeeAPriceAndAnAllowance()
        {
            // A role 3 user owned by user 1, then a role 4 user owned by it.
            var reseller = WebsitesTests.AddUser(_api, "reseller", 3, 1);
            var customer = WebsitesTests.AddUser(_api, "customer", 4, reseller);
            var token = _api.SignIn(_api.Db.ExecuteScalar<string>("select user_name from users where user_id = @customer", new { customer }), "User@Pass1");
            var site = new { WebsiteName = "fee" + customer + ".example", Username = "fee" + customer, Fee = 0 };

            var noFee = Post(site, token);
            Assert.Equal("InvalidFee", Code(noFee));
            // AddUser writes first name Test and last name equal to the prefix, so the refusal
            // names the caller as "Test customer".
            Assert.Contains("Test customer", (string)ApiFixture.Json(noFee));
            // With a fee but no PriceId, the request is refused with PriceNotFound before the
            // caller's rights are checked.
            Assert.Equal("PriceNotFound", Code(Post(new { site.WebsiteName, site.Username, Fee = 5 }, token)));
            var priced = new { site.WebsiteName, site.Username, Fee = 5, PriceId = "5b6a0c1e-8f0e-4a52-9a43-3f1d1b6c2a01" };
            // A valid price still fails while the customer's owner has no website allowance.
            Assert.Equal("InsufficientRights", Code(Post(priced, token)));

            // An allowance of one website on platform type 1, given to the customer's owner, lets
            // exactly one site through.
            _api.Db.Execute("insert into website_allowances (user_id, provisioning_platform_type_id, max_websites) values (@reseller, 1, 1)", new { reseller });
            Assert.Equal(HttpStatusCode.OK, Post(priced, token).StatusCode);
            // A second site with the same fee and price exceeds the allowance of one.
            Assert.Equal("InsufficientRights", Code(Post(new { WebsiteName = "fee2" + customer + ".example", Username = "fee2" + customer, priced.Fee, priced.PriceId }, token)));
        }

        [Fact]
        public void AnUnknownWebsiteIsNotFound()
        {
            // Each sub-resource route with an unknown website id answers 400 with
            // ResourceNotFoundError. The CSR route is a POST and is sent a minimal body.
            foreach (var (method, url) in new[] { (HttpMethod.Get, "99999"), (HttpMethod.Get, "99999/parked-domains"), (HttpMethod.Get, "99999/shared-ssl"), (HttpMethod.Post, "99999/dedicated-ssl/csr"), (HttpMethod.Get, "99999/ftp-users/1") })
            {
                var response = _api.Send(method, "websites/" + url, _token, method == HttpMethod.Post ? new { CommonName = "x.example" } : null);
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
                Assert.Equal("ResourceNotFoundError", Code(response));
            }
        }

        [Fact]
        public void FtpUsersAndCronJobsGetTheirDefaults()
        {
            var (id, name) = WebsitesTests.Create(_api, _token, "defaults");
            // The FTP user is created without root directory or rights, to see the defaults the
            // API fills in.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "websites/" + id + "/ftp-users", _token, new { FtpUserName = "plain" + id, Password = "Ftp@Pass1" }).StatusCode);
            var user = ApiFixture.Json(_api.Send(HttpMethod.Get, "websites/" + id + "/ftp-users?GetAll=true", _token))["Items"].Single();
            Assert.Equal("/", (string)user["RootDirectory"]);
            // Expected defaults in order: active, cannot add, cannot write, can read, can list.
            Assert.Equal(new[] { true, false, false, true, true }, new[] { "IsActive", "CanAdd", "CanWrite", "CanRead", "CanList" }.Select(p => (bool)user[p]));

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "websites/" + id + "/cronjob", _token, new { Name = "tick", Command = "/bin/true", Schedule = "* * * * *" }).StatusCode);
            // The cron job is found on the server by the site's system user, because the create
            // call does not return its id.
            var job = WebsitesTests.Machine.CronJobs.Single(c => c.SystemUser == WebsitesTests.Machine.Site(name).SystemUser);
            // A job sent without permission or timeout gets 1 for each.
            Assert.Equal((1, 1), (job.PermissionId, job.Timeout));
        }

        [Fact]
        public void IpAddressIsChangedWithinTheServersPool()
        {
            var (id, name) = WebsitesTests.Create(_api, _token, "ipmove");
            var current = WebsitesTests.Machine.Site(name).Bindings.Single().IPAddress;
            // The free address with the highest offset, taken from rows that belong to no website.
            var free = _api.Db.QueryFirstOrDefault<(int, string)>("select ip_offset, ip_address from server_ip_addresses where website_id is null order by ip_offset desc limit 1");
            var moved = _api.Send(HttpMethod.Put, "websites/" + id + "/ipaddress", _token, new { Offset = free.Item1 });
            Assert.Equal(HttpStatusCode.OK, moved.StatusCode);
            // Besides moving the site, the answer reports the server pool's offset range, expected
            // to be 1 to 100.
            Assert.Equal((1, 100), ((int)ApiFixture.Json(moved)["StartingOffset"], (int)ApiFixture.Json(moved)["EndingOffset"]));
            Assert.Equal(free.Item2, WebsitesTests.Machine.Site(name).Bindings.Single().IPAddress);
            // The new address is booked for the site and the old one is released, so the pool
            // never holds the site twice.
            Assert.Equal(id, _api.Db.ExecuteScalar<int>("select website_id from server_ip_addresses where ip_address = @ip", new { ip = free.Item2 }));
            Assert.Null(_api.Db.ExecuteScalar<int?>("select website_id from server_ip_addresses where ip_address = @current", new { current }));

            // In SQL, website_id <> @id is never true for a null website_id, so this picks an
            // offset that another website holds.
            var takenOffset = _api.Db.ExecuteScalar<int>("select ip_offset from server_ip_addresses where website_id <> @id limit 1", new { id });
            var refused = _api.Send(HttpMethod.Put, "websites/" + id + "/ipaddress", _token, new { Offset = takenOffset });
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            // A taken offset is refused with NoServerAvailable, and the site keeps the address it
            // already had.
            Assert.Equal((int)ServerCRUDResult.NoServerAvailable, (int)ApiFixture.Json(refused)["CRUDResult"]);
            Assert.Equal(free.Item2, WebsitesTests.Machine.Site(name).Bindings.Single().IPAddress);
        }
    }
}
