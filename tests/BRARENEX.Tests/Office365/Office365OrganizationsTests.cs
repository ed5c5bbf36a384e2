/*
 * Runs Office 365 organisations, partner customers and notification settings through the API, and
 * checks the results in its answers and in the shared database. Each test signs in first and
 * mostly reads answers through `O365.Data`. Where an answer gives no proof, a direct query
 * confirms the state instead.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class Office365OrganizationsTests
    {
        private readonly ApiFixture _api;

        public Office365OrganizationsTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void OrganisationIsAddedListedReadTransferredAndDeleted()
        {
            var token = _api.SignIn();
            var id = O365.AddOrganization(_api, token, "northwind");
            // The same system name with different casing counts as a duplicate. It answers 500
            // with "The record exists already.".
            var duplicate = _api.Send(HttpMethod.Post, "office365/organizations", token, new { SystemName = "NorthWind" });
            Assert.Equal(HttpStatusCode.InternalServerError, duplicate.StatusCode);
            Assert.Equal("The record exists already.", (string)ApiFixture.Json(duplicate)["Message"]);

            var details = O365.Data(_api.Send(HttpMethod.Get, "office365/organizations/" + id, token));
            // The customer domain is the system name followed by ".onmicrosoft.com", and the admin
            // user name is "admin" at that domain.
            Assert.Equal("northwind.onmicrosoft.com", (string)details["CustomerDetail"]["CustomerDomainName"]);
            Assert.Equal("admin@northwind.onmicrosoft.com", (string)details["AdminUsername"]);
            var page = ApiFixture.Json(_api.Send(HttpMethod.Get, "office365/organizations?StartNumber=0&Limit=100", token));
            Assert.Contains(page["Data"], o => (int)o["CustomerDetailId"] == id);
            // At least two organisations exist: the new one and the one seeded in the fixture
            // data.
            Assert.True((long)page["TotalRecords"] >= 2);

            _api.Db.Execute("insert into o365_subscriptions (organization_id, offer_id) values (@id, 'ENTERPRISEPACK')", new { id });
            // Transfer type 2 sets the subscription type of the organisation's subscriptions to 2.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/organizations/" + id + "/transfer", token, new { TransferType = 2, OperationType = 2 }).StatusCode);
            Assert.Equal(2, _api.Db.ExecuteScalar<int>("select subscription_type from o365_subscriptions where organization_id = @id", new { id }));

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, "office365/organizations/" + id, token).StatusCode);
            // After deletion the organisation reads as 404.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "office365/organizations/" + id, token).StatusCode);
        }

        [Fact]
        public void CloudAgreementPoliciesPublicFoldersAndWebTemplatesAreRead()
        {
            var token = _api.SignIn();
            // Uses an organisation already in the fixture data, found by its system name.
            var id = _api.Db.ExecuteScalar<int>("select organization_id from organizations where system_name = 'contoso'");
            var url = "office365/organizations/" + id;
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/cloud-agreement", token,
                new { OrganizationId = id, FirstName = "Ann", LastName = "Lee", Email = "ann@contoso.onmicrosoft.com", DateAgreed = "2024-01-02T00:00:00Z" }).StatusCode);
            Assert.Equal("Ann", (string)O365.Data(_api.Send(HttpMethod.Get, url + "/cloud-agreement", token))["FirstName"]);
            Assert.Equal("Default", (string)O365.Data(_api.Send(HttpMethod.Get, url + "/activesync-policies", token))[0]["PolicyName"]);
            Assert.Equal("PublicFolders01", (string)O365.Data(_api.Send(HttpMethod.Get, url + "/public-folder-mailboxes", token))[0]);
            Assert.Contains(O365.Data(_api.Send(HttpMethod.Get, url + "/sharepoint-web-templates", token)), t => (string)t["Name"] == "STS#0");
        }

        [Fact]
        public void PartnerCustomerIsFoundImportedOnceAndTheRelationshipLinkBuilt()
        {
            var token = _api.SignIn();
            // The company-name search finds one partner customer that isn't imported yet.
            var found = O365.Data(_api.Send(HttpMethod.Get, "office365/customers?CompanyName=fabrikam", token)).Single();
            Assert.False((bool)found["IsImported"]);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/customers", token, new { DomainName = "fabrikam.onmicrosoft.com" }).StatusCode);
            Assert.True((bool)O365.Data(_api.Send(HttpMethod.Get, "office365/customers?DomainName=fabrikam", token)).Single()["IsImported"]);
            // The import creates exactly one Office 365 organisation for owner 1.
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select count(*) from organizations where domain_name = 'fabrikam.onmicrosoft.com' and is_office365 and owner_id = 1"));
            // Importing the same domain a second time gives 400. A domain the partner doesn't know
            // gives 404.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, "office365/customers", token, new { DomainName = "fabrikam.onmicrosoft.com" }).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Put, "office365/customers", token, new { DomainName = "unknown.onmicrosoft.com" }).StatusCode);

            // The relationship link of role 21 ends with the partner id query value. A role that
            // doesn't exist gives 404.
            Assert.EndsWith("partnerId=4711", (string)O365.Data(_api.Send(HttpMethod.Get, "office365/reseller-relationship-url?serverRoleId=21", token))[0]["Url"]);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "office365/reseller-relationship-url?serverRoleId=99", token).StatusCode);
        }

        [Fact]
        public void NotificationSettingsAreReadAndUpdated()
        {
            var token = _api.SignIn();
            var items = O365.Data(_api.Send(HttpMethod.Get, "office365/o365-noti-settings", token));
            var expiry = items.Single(i => (string)i["ItemName"] == "SubscriptionExpiryDays");
            // Changes only the expiry-days item: it turns it off, marks it required, moves its
            // display order to 9, and sets its value to 14.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/o365-noti-settings", token, new
            {
                ConfigurationItems = new[] { new { ConfigurationItemId = (int)expiry["ConfigurationItemId"], IsEnabled = false, IsRequired = true, DisplayOrder = 9, ItemValue = "14" } }
            }).StatusCode);
            var saved = O365.Data(_api.Send(HttpMethod.Get, "office365/o365-noti-settings?metadata=false", token)).Single(i => (int)i["ConfigurationItemId"] == (int)expiry["ConfigurationItemId"]);
            Assert.Equal("14", (string)saved["ItemValue"]);
            Assert.False((bool)saved["IsEnabled"]);
            // With metadata=false the items come back without their names, so `ItemName` is null.
            Assert.Null((string)saved["ItemName"]);
        }
    }
}
