/*
 * Drives one dynamic distribution list through the whole API over HTTP, using the shared
 * ApiFixture to send requests with a signed-in token and to reach the database. The list is
 * created first, and its id forms the base path for every later call. The steps therefore run in a
 * fixed order: rules, advanced properties, addresses, the four recipient lists, then deletion.
 * After deletion the test checks the Exchange tenant itself, not only the API, for the alias.
 */
namespace BRARENEX.Tests.Exchange
{
    using System.Net;
    using System.Net.Http;
    using Xunit;

    /// <summary>
    /// Joins the xUnit "api" collection, so the ApiFixture given to the constructor is shared with
    /// the other classes of that collection, and those classes do not run in parallel with one
    /// another.
    /// </summary>
    [Collection("api")]
    public class DynamicDistributionListTests
    {
        private readonly ApiFixture _api;

        public DynamicDistributionListTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void DynamicListIsCreatedWithRulesPropertiesAddressesSendersAndPermissionsAndDeleted()
        {
            var token = _api.SignIn();
            var alias = ExchangeWorld.Name("all");
            var input = new { OrganizationId = ExchangeWorld.Contoso, Alias = alias, DisplayName = "All staff" };
            var created = ApiFixture.Json(_api.Send(HttpMethod.Post, "exchange/dynamic-distribution-list", token, input));
            Assert.True((bool)created["Success"]);
            // Posting the identical input a second time must report Success false, so a second
            // list with the same alias in the same organisation is refused.
            Assert.False((bool)ApiFixture.Json(_api.Send(HttpMethod.Post, "exchange/dynamic-distribution-list", token, input))["Success"]);
            var list = "exchange/dynamic-distribution-list/" + (int)created["DistributionListId"];

            // Inserts a bare organisation row and takes its generated id; a CompanyList naming
            // only that id is still accepted with 200.
            var withoutUser = _api.Db.ExecuteScalar<int>("insert into organizations (organization_name, created_by) values ('no user', 1) returning organization_id");
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, list + "/rules", token, new { CompanyList = withoutUser.ToString() }).StatusCode);
            var rules = new { IncludedRecipients = "MailboxUsers", DepartmentList = "Sales", CompanyList = ExchangeWorld.Contoso + "," + ExchangeWorld.Organization(_api) };
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, list + "/rules", token, rules).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, list + "/rule-remove", token, new { RuleName = "DepartmentList" }).StatusCode);
            var read = ApiFixture.Json(_api.Send(HttpMethod.Get, list + "/rules", token));
            // Of the two companies sent, only ExchangeWorld.Contoso's id is read back.
            // DepartmentList comes back null after rule-remove, while IncludedRecipients keeps its
            // value.
            Assert.Equal(new[] { "MailboxUsers", ExchangeWorld.Contoso.ToString(), null }, new[] { (string)read["IncludedRecipients"], (string)read["CompanyList"], (string)read["DepartmentList"] });
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, list + "/advprop", token, new { HiddenFromAddressListsEnabled = true }).StatusCode);
            Assert.True((bool)ApiFixture.Json(_api.Send(HttpMethod.Get, list + "/advprop", token))["HiddenFromAddressListsEnabled"]);

            var address = "everyone-" + alias + "@contoso.local";
            Assert.True((bool)ApiFixture.Json(_api.Send(HttpMethod.Post, list + "/email-addresses", token, new { EmailAddress = address }))["Success"]);
            Assert.True((bool)ApiFixture.Json(_api.Send(HttpMethod.Put, list + "/email-addresses", token, new { EmailAddress = address }))["Success"]);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, list + "/email-addresses?EmailAddress=" + alias + "@contoso.local", token).StatusCode);
            Assert.Equal(new[] { address }, ApiFixture.Json(_api.Send(HttpMethod.Get, list + "/email-addresses", token)).ToObject<string[]>());

            var users = new { RecipientName = new[] { ExchangeWorld.UserMailbox() } };
            foreach (var route in new[] { "accepted-senders", "rejected-senders", "send-on-behalf", "send-as-permissions" })
            {
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, list + "/" + route, token, users).StatusCode);
                Assert.Single(ApiFixture.Json(_api.Send(HttpMethod.Get, list + "/" + route, token)));
                // send-as-permissions is removed through its own /delete route; the other three
                // routes use DELETE on the list path itself.
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, list + "/" + route + (route == "send-as-permissions" ? "/delete" : string.Empty), token, users).StatusCode);
                Assert.Empty(ApiFixture.Json(_api.Send(HttpMethod.Get, list + "/" + route, token)));
            }

            // An unknown recipient name makes send-on-behalf answer 500 rather than a validation
            // status.
            Assert.Equal(HttpStatusCode.InternalServerError, _api.Send(HttpMethod.Put, list + "/send-on-behalf", token, new { RecipientName = new[] { "nobody" } }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, list, token).StatusCode);
            // Getting the alias from the tenant throws once the list is deleted, so the deletion
            // reached Exchange as well.
            Assert.Throws<Stubs.Exchange.ExchangeException>(() => ExchangeWorld.Tenant.Get(alias));
        }
    }
}
