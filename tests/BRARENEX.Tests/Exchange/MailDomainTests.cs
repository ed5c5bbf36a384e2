/*
 * Covers the mail domain API under one route, using Input to build the creation body. The first
 * test adds a domain to a fresh organisation and checks that it reaches the tenant's accepted
 * domains. It then reads the stored credentials, edits and disables them, deletes the domain and
 * checks that the domain left the tenant. The second test maps each refusal to its status: 404 for
 * an unknown organisation or id, 400 for a mismatched confirmation, 409 in the body for an
 * existing domain, and 403 or 404 for a user outside Contoso.
 */
namespace BRARENEX.Tests.Exchange
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class MailDomainTests
    {
        private const string Domains = "exchange/mail-domains";
        private readonly ApiFixture _api;

        public MailDomainTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void MailDomainIsAddedListedReadEditedDisabledAndDeleted()
        {
            var token = _api.SignIn();
            var org = ExchangeWorld.Organization(_api);
            var domain = ExchangeWorld.Name("fabrikam") + ".example";
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, Domains, token, Input(org, domain, "P@ss1")).StatusCode);
            Assert.Contains(domain, Stubs.Exchange.ExchangeStandIn.Instance.Tenant(org).AcceptedDomains);

            var listed = ApiFixture.Json(_api.Send(HttpMethod.Get, Domains + "?OrganizationId=" + org, token));
            // totalCount is 1, so the organisation returned by ExchangeWorld.Organization holds
            // only this domain, and entry 0 is that domain.
            Assert.Equal(1, (int)listed["totalCount"]);
            var id = (int)listed["exchangeMailDomains"][0]["ExchangeMailDomainId"];
            var details = ApiFixture.Json(_api.Send(HttpMethod.Get, Domains + "/" + id, token))["ExchangeMailDomain"];
            var credentials = details["ExchangeCredentials"]["provisioningCredentialsDto"];
            Assert.Equal(new[] { domain, "P@ss1", "administrator@" + domain }, new[] { (string)details["exchangeDomainEntity"]["MailDomain"], (string)credentials["Password"], (string)credentials["UserPrincipalName"] });

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, Domains + "/" + id, token, new { IsActive = true, FirstName = "Grace" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, Domains + "/" + id + "/enable-disable", token, new { IsActive = false }).StatusCode);
            details = ApiFixture.Json(_api.Send(HttpMethod.Get, Domains + "/" + id, token))["ExchangeMailDomain"];
            // The active state is reported as the text Messages.InActive, not as a boolean, and
            // the FirstName from the edit is kept after disabling.
            Assert.Equal(new[] { "Grace", BRARENEX.Common.Constants.Messages.InActive }, new[] { (string)details["ExchangeCredentials"]["provisioningCredentialsDto"]["FirstName"], (string)details["ExchangeCredentials"]["IsApplicationActive"] });
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, Domains + "/" + id, token).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, Domains + "/" + id, token).StatusCode);
            // Deleting removes the domain from the tenant's accepted domains as well as from the
            // API.
            Assert.DoesNotContain(domain, Stubs.Exchange.ExchangeStandIn.Instance.Tenant(org).AcceptedDomains);
        }

        [Fact]
        public void MailDomainsOfUnknownOrOthersOrganisationsAndUnknownDomainsAreRefused()
        {
            var token = _api.SignIn();
            var domain = ExchangeWorld.Name("northwind") + ".example";
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Post, Domains, token, Input(999999, domain, "P@ss1")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Post, Domains, token, Input(ExchangeWorld.Contoso, domain, "P@ss1", "other")).StatusCode);
            var duplicate = _api.Send(HttpMethod.Post, Domains, token, Input(ExchangeWorld.Contoso, "contoso.local", "P@ss1"));
            // The duplicate is detected by ErrorCode 409 in the JSON body; the HTTP status is not
            // asserted.
            Assert.Equal(409, (int)ApiFixture.Json(duplicate)["Error"]["ErrorCode"]);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, Domains + "?OrganizationId=999999", token).StatusCode);
            foreach (var method in new[] { HttpMethod.Get, HttpMethod.Put, HttpMethod.Delete })
            {
                // Only PUT carries a body; GET and DELETE on the unknown id 999999 send null.
                Assert.Equal(HttpStatusCode.NotFound, _api.Send(method, Domains + "/999999", token, method == HttpMethod.Put ? new { IsActive = true } : null).StatusCode);
            }

            // stranger is a user made by ExchangeWorld.User with 0 as organisation. The id of
            // Contoso's domain is read straight from the database for the checks below.
            var stranger = ExchangeWorld.User(_api, 0);
            var contosoDomain = _api.Db.ExecuteScalar<int>("select exchange_mail_domain_id from exchange_mail_domains where mail_domain = 'contoso.local'");
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Post, Domains, stranger, Input(ExchangeWorld.Contoso, domain, "P@ss1")).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Get, Domains + "?OrganizationId=" + ExchangeWorld.Contoso, stranger).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Get, Domains + "/" + contosoDomain, stranger).StatusCode);
            // Deleting Contoso's domain as stranger answers 404 rather than 403, while listing
            // without OrganizationId is allowed.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Delete, Domains + "/" + contosoDomain, stranger).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, Domains, stranger).StatusCode);
        }

        /// <summary>
        /// ConfirmPassword defaults to the password, so a mismatch only happens when a differing
        /// confirmation is passed, as with "other" above.
        /// </summary>
        private static object Input(int organizationId, string domain, string password, string confirmation = null) =>
            new { OrganizationId = organizationId, MailDomain = domain, FirstName = "Ada", LastName = "Admin", Password = password, ConfirmPassword = confirmation ?? password };
    }
}
