/*
 * Exercises the domain-registrant routes: paged listing with links, update and delete of a
 * registrar module, its configuration variables and privacy options, and refusal of modules that
 * another user owns. Seeded modules ("Gandi", "ZARegistry") are found by name through
 * RegistrantId. Extra rows are inserted directly with a chosen user_id to set up ownership.
 * Results are checked in the JSON and in the domain_registrants and audit_logs tables.
 */
namespace BRARENEX.Tests.Api
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class DomainRegistrantsTests
    {
        private readonly ApiFixture _api;

        public DomainRegistrantsTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void RegistrarModulesAreListedReadUpdatedAndDeleted()
        {
            var token = _api.SignIn();
            // PageSize=1 with at least two modules guarantees a second page, so a next link must
            // be there.
            var page = ApiFixture.Json(_api.Send(HttpMethod.Get, "domain-registrant?CurrentPage=1&PageSize=1", token));
            Assert.True((int)page["TotalRecords"] >= 2);
            Assert.Single(page["Items"]);
            // The next link is an absolute URL that keeps PageSize and moves CurrentPage from 1 to
            // 2.
            Assert.Equal("http://localhost/domain-registrant?CurrentPage=2&PageSize=1", (string)page["Links"].Single(l => (string)l["Rel"] == "next")["Href"]);

            var gandiId = RegistrantId("Gandi");
            // The body carries only IsEnabled.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "domain-registrant/" + gandiId, token, new { IsEnabled = false }).StatusCode);
            Assert.False((bool)ApiFixture.Json(_api.Send(HttpMethod.Get, "domain-registrant/" + gandiId, token))["IsEnabled"]);
            // The successful update is logged with the module id in record_id as text, hence the
            // ToString in the comparison.
            Assert.Equal(gandiId.ToString(), _api.Db.ExecuteScalar<string>("select record_id from audit_logs where action = 'UpdateDomainRegistrant' and status_code = 200"));

            // Owned by user 1, the signed-in admin, so the delete is allowed and answers 204.
            var spareId = _api.Db.ExecuteScalar<int>("insert into domain_registrants (registrant_name, user_id) values ('Spare registrar', 1) returning domain_registrant_id");
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, "domain-registrant/" + spareId, token).StatusCode);
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from domain_registrants where domain_registrant_id = @spareId", new { spareId }));
        }

        [Fact]
        public void RegistrarModuleConfigurationAndPrivacyAreSetAndRead()
        {
            var token = _api.SignIn();
            var id = RegistrantId("ZARegistry");
            var variable = new { DomainRegistrantId = id, VariableName = "ApiKey", VariableValue = "test-key" };
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "domain-registrant/configuration", token, variable).StatusCode);
            var configuration = ApiFixture.Json(_api.Send(HttpMethod.Get, "domain-registrant/configuration/" + id + "?CurrentPage=1&PageSize=10", token));
            // The configuration list is paged like the module list. The variable is found by name
            // among its items.
            Assert.Equal("test-key", (string)configuration["Items"].Single(v => (string)v["VariableName"] == "ApiKey")["VariableValue"]);

            var options = ApiFixture.Json(_api.Send(HttpMethod.Get, "domain-registrant/privacy/" + id + "?CurrentPage=1&PageSize=10", token))["Items"];
            // The option id is read from the list, not assumed, and then posted as the selection.
            var whois = (int)options.Single(o => (string)o["PrivacyName"] == "WHOIS privacy")["RegistrantPrivacyId"];
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "domain-registrant/privacy", token, new { DomainRegistrantId = id, RegistrantPrivacyId = whois }).StatusCode);
            options = ApiFixture.Json(_api.Send(HttpMethod.Get, "domain-registrant/privacy/" + id + "?CurrentPage=1&PageSize=10", token))["Items"];
            // Afterwards WHOIS privacy must be the only selected option, so any option already
            // selected beforehand would fail this.
            Assert.Equal(new[] { "WHOIS privacy" }, options.Where(o => (bool)o["IsSelected"]).Select(o => (string)o["PrivacyName"]));
        }

        [Fact]
        public void AnotherUsersRegistrarModuleIsRefusedWith401()
        {
            var token = _api.SignIn();
            // Owned by user 999, not by the caller.
            var id = _api.Db.ExecuteScalar<int>("insert into domain_registrants (registrant_name, user_id) values ('Other registrar', 999) returning domain_registrant_id");
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Put, "domain-registrant/" + id, token, new { IsEnabled = false }).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Delete, "domain-registrant/" + id, token).StatusCode);
            // The configuration post is refused for ownership even without a VariableValue.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Post, "domain-registrant/configuration", token, new { DomainRegistrantId = id, VariableName = "ApiKey" }).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Post, "domain-registrant/privacy", token, new { DomainRegistrantId = id, RegistrantPrivacyId = 1 }).StatusCode);
            // All three read routes take the module id in the path together with paging.
            foreach (var url in new[] { "domain-registrant/", "domain-registrant/configuration/", "domain-registrant/privacy/" })
            {
                Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, url + id + "?CurrentPage=1&PageSize=10", token).StatusCode);
            }

            // The refused PUT left the row unchanged: is_enabled still reads true.
            Assert.True(_api.Db.ExecuteScalar<bool>("select is_enabled from domain_registrants where domain_registrant_id = @id", new { id }));
        }

        /// <summary>
        /// Looks the id up by registrant_name, so the seeded names must be unique.
        /// </summary>
        private int RegistrantId(string name)
        {
            return _api.Db.ExecuteScalar<int>("select domain_registrant_id from domain_registrants where registrant_name = @name", new { name });
        }
    }
}
