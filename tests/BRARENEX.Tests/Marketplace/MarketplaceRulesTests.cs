/*
 * Checks each refusal of the marketplace API through real HTTP calls against the shared fixture
 * database. Refused installs still answer 200 with a plain JSON string, so `Refusal` turns an
 * answer into that string, or null when a job object came back. `With` changes one static
 * `ConfigHelper.Settings` entry for a single check and always puts it back. This matters because
 * the "api" collection shares one fixture, and therefore one database and one settings store,
 * across test classes. Rows these tests add stay behind, so cleanup flags them as deleted instead.
 */
namespace BRARENEX.Tests.Marketplace
{
    using System;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Common.Helpers;
    using BRARENEX.Tests.Websites;
    using Dapper;
    using Xunit;

    /// <summary>
    /// The refusals the marketplace rests on: the web server kind, the release date, the allowed servers, the site and its
    /// token, pending jobs, a domain in use, the Node.js limit, and the uninstall of an unknown sign-up or customer.
    /// </summary>
    [Collection("api")]
    public class MarketplaceRulesTests
    {
        /// <summary>
        /// The shared fixture from the "api" collection; xUnit runs the classes of one collection
        /// one after another, never in parallel.
        /// </summary>
        private readonly ApiFixture _api;
        private readonly string _token;

        public MarketplaceRulesTests(ApiFixture api)
        {
            _api = api;
            // Every test runs as the signed-in administrator whose token this holds.
            _token = api.SignIn();
            // Restricts the allowed servers to localhost only. The tests reach the local server,
            // and the test that narrows this setting further relies on it.
            ConfigHelper.Settings["AllowedMarketplaceConfiguration"] = "localhost";
        }

        /// <summary>
        /// Sends the install with `MarketplaceTests.Install` defaults under the given body. It
        /// requires a 200 status even for a refusal, because refusals arrive as a JSON string
        /// rather than an error code. A job object or any other non-string answer gives null, which
        /// is how `Assert.Null(Refusal(...))` proves an install was accepted.
        /// </summary>
        private string Refusal(object body)
        {
            var response = MarketplaceTests.Install(_api, _token, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var answer = ApiFixture.Json(response);
            return answer.Type == Newtonsoft.Json.Linq.JTokenType.String ? (string)answer : null;
        }

        /// <summary>
        /// Sets one setting, runs the check, and in `finally` restores the earlier value. A failing
        /// assertion inside `check` therefore can't leave the setting changed for later tests.
        /// </summary>
        private static void With(string key, string value, Action check)
        {
            var before = ConfigHelper.Settings[key];
            ConfigHelper.Settings[key] = value;
            try
            {
                check();
            }
            finally
            {
                ConfigHelper.Settings[key] = before;
            }
        }

        [Fact]
        public void TheMarketplaceOpensOnItsReleaseDate()
        {
            // A release date of tomorrow, written as yyyy-MM-dd, shuts every marketplace action.
            // That covers install, update of sign-up 3, and the "false" update route, and all
            // three answer the same message.
            With("ReleaseDateVariable", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), () =>
            {
                Assert.Equal("The marketplace is not available yet.", Refusal(new { DomainName = "any.example" }));
                Assert.Equal("The marketplace is not available yet.", (string)ApiFixture.Json(_api.Send(HttpMethod.Put, "marketplace/3/update", _token)));
                Assert.Equal("The marketplace is not available yet.", (string)ApiFixture.Json(_api.Send(HttpMethod.Put, "marketplace/false/update", _token)));
            });
            // With the date set to today the same update goes through, and it returns a job whose
            // `ScriptType` is 1.
            With("ReleaseDateVariable", DateTime.Today.ToString("yyyy-MM-dd"), () => Assert.Equal(1, (int)ApiFixture.Json(_api.Send(HttpMethod.Put, "marketplace/3/update", _token))["ScriptType"]));
        }

        [Fact]
        public void InstallsAreRefusedOnIisUnlistedServersAndSitesWithoutTheirToken()
        {
            // An IIS web server refuses before the site is looked up, which is why an arbitrary
            // domain is enough here.
            With("WebServerType", "IIS", () => Assert.Equal("The marketplace does not work on IIS web servers.", Refusal(new { DomainName = "any.example" })));
            // Allowed servers that don't match the local server refuse the install. `With` then
            // restores the localhost value set in the constructor.
            With("AllowedMarketplaceConfiguration", "10.0.0.1", () => Assert.Equal("The marketplace is not available for the server.", Refusal(new { DomainName = "any.example" })));
            // A domain made of parent-directory steps gets the same "no site" answer as a domain
            // with no site folder at all.
            Assert.Equal("No site was found for the sign-up on the server.", Refusal(new { DomainName = "../../etc" }));
            Assert.Equal("No site was found for the sign-up on the server.", Refusal(new { DomainName = "missing.example" }));
            // A web.config with no auto-join token in it at all. The site exists, but the install
            // is still refused.
            MarketplaceTests.WebConfig("plain.example", "<appSettings><add key=\"x\" value=\"y\" /></appSettings>");
            Assert.Equal("The site is not ready for a sign-up: its auto-join token is missing.", Refusal(new { DomainName = "plain.example" }));
            // None of the refused installs above may have written a sign-up row.
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from auto_signups where domain_name in ('any.example', 'plain.example')"));
        }

        [Fact]
        public void PendingJobsAndDomainsInUseRefuseAnotherInstall()
        {
            // Here the web.config holds only the quoted token text and no XML. The token is still
            // found, since the first install below succeeds.
            MarketplaceTests.WebConfig("pending.example", "\"__AUTOJOINTOKEN__=p1\"");
            var first = ApiFixture.Json(MarketplaceTests.Install(_api, _token, new { DomainName = "pending.example", DomainId = 77 }));
            // While the first sign-up's job is still pending, a second install for the same domain
            // is refused.
            Assert.Equal("An auto installation is already in progress.", Refusal(new { DomainName = "pending.example" }));
            MarketplaceTests.Complete(_api, (int)first["AutoSignupId"]);
            // Once the job is done, the same domain with the same `DomainId` is refused as already
            // in use.
            Assert.Equal("The domain is already in use by another autoss folder.", Refusal(new { DomainName = "pending.example", DomainId = 77 }));

            // Sends the same body twice without a `DomainId`, so only the pending-job rule applies
            // to the second try.
            var site = new { WebsiteType = 2, DomainName = "embedded.example" };
            var embedded = (int)ApiFixture.Json(MarketplaceTests.Install(_api, _token, site))["AutoSignupId"];
            Assert.Equal("An auto installation is already in progress.", Refusal(site));
            MarketplaceTests.Complete(_api, embedded);
            // After completion the embedded-site install is accepted again: the answer is a job,
            // so `Refusal` gives null.
            Assert.Null(Refusal(site));
            // The embedded sign-up's application path is the company's home folder joined with the
            // domain and public_html.
            Assert.Equal("/home/panel.localhost/embedded.example/public_html", _api.Db.ExecuteScalar<string>("select application_path from auto_signups where auto_signup_id = @embedded", new { embedded }));
        }

        [Fact]
        public void ACustomerHasAtMostTenNodeJsApplications()
        {
            // Seeds ten type-3 sign-ups named node1 to node10 for the company. The row count of 10
            // is what the refusal message calls the limit.
            _api.Db.Execute("insert into auto_signups (owner_id, company_name, domain_name, website_type, server_id) select 1, 'panel.localhost', 'node' || n, 3, 1 from generate_series(1, 10) n");
            try
            {
                // With `SubDomain` "N" the eleventh application is refused.
                Assert.Equal("You can not create more than 10 NodeJs Application", Refusal(new { WebsiteType = 3, DomainName = "node11", SubDomain = "N" }));
                // With `SubDomain` "Y" the install is accepted even with ten already present. Its
                // `BasePath` is the company folder plus the domain, with no public_html.
                var job = ApiFixture.Json(MarketplaceTests.Install(_api, _token, new { WebsiteType = 3, DomainName = "sub.node11", SubDomain = "Y" }));
                Assert.Equal("/home/panel.localhost/sub.node11", (string)job["BasePath"]);
            }
            finally
            {
                // Flags, rather than deletes, every type-3 row of the company, the accepted
                // sub.node11 row included. Other tests sharing the database then don't meet the
                // limit.
                _api.Db.Execute("update auto_signups set is_deleted = true where company_name = 'panel.localhost' and website_type = 3");
            }
        }

        [Fact]
        public void UninstallNeedsAKnownSignupAndCustomer()
        {
            // Uninstalling a sign-up id that doesn't exist gives 404.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Delete, "marketplace/99999", _token).StatusCode);
            // A sign-up whose customer e-mail belongs to no user.
            var id = _api.Db.ExecuteScalar<int>("insert into auto_signups (owner_id, company_name, domain_name, website_type, server_id, customer_email) values (1, 'panel.localhost', 'gone.example', 1, 1, 'nobody@nowhere.example') returning auto_signup_id");
            var answer = _api.Send(HttpMethod.Delete, "marketplace/" + id, _token);
            // The uninstall answers with a message naming the e-mail that matches no user.
            Assert.Equal("No user has the e-mail address nobody@nowhere.example.", (string)ApiFixture.Json(answer));
            // The refused uninstall leaves the sign-up undeleted.
            Assert.False(_api.Db.ExecuteScalar<bool>("select is_deleted from auto_signups where auto_signup_id = @id", new { id }));
        }
    }
}
