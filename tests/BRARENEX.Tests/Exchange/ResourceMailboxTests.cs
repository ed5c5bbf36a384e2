namespace BRARENEX.Tests.Exchange
{
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Common.Resources;
    using Xunit;

    [Collection("api")]
    public class ResourceMailboxTests
    {
        private const string Mailboxes = "exchange/resource-mailboxes";
        private readonly ApiFixture _api;

        public ResourceMailboxTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void ResourceMailboxIsCreatedOnTheDefaultServerReadListedDisabledAndDeleted()
        {
            var token = _api.SignIn();
            var name = ExchangeWorld.Account("room");
            var created = _api.Send(HttpMethod.Post, Mailboxes, token, new { OrganizationID = ExchangeWorld.Contoso, SamAccountName = name, DisplayName = "Board room" });
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            var id = (int)ApiFixture.Json(created)["Id"];
            Assert.EndsWith(Mailboxes + "/" + id, (string)ApiFixture.Json(created)["Url"]);

            var details = ApiFixture.Json(_api.Send(HttpMethod.Get, Mailboxes + "/" + id, token));
            Assert.Equal(name + "@contoso.local", (string)details["EmailAddress"]);
            Assert.Equal(_api.Db.ExecuteScalar<int>("select server_role_id from exchange_server_roles where organization_id = 1001"), (int)details["ExgServerId"]);
            var page = ApiFixture.Json(_api.Send(HttpMethod.Get, Mailboxes + "?OrganizationId=1001&SearchText=" + name, token));
            Assert.Equal(1, (int)page["TotalRecords"]);
            Assert.Equal("RoomMailbox", (string)page["Items"][0]["RecipientType"]);

            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, Mailboxes + "/" + id + "/enable-disable", token, new { IsDisabled = true }).StatusCode);
            Assert.False(ExchangeWorld.Tenant.Get(name).Enabled);
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, Mailboxes + "/" + id, token).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Get, Mailboxes + "/" + id, token).StatusCode);
            Assert.Throws<Stubs.Exchange.ExchangeException>(() => ExchangeWorld.Tenant.Get(name));
        }

        [Fact]
        public void CreationIsRefusedWithTheCodeOfEachCheck()
        {
            var token = _api.SignIn();
            string Refusal(int organizationId, string name) =>
                (string)ApiFixture.Json(_api.Send(HttpMethod.Post, Mailboxes, token, new { OrganizationID = organizationId, SamAccountName = name }))["Message"];

            Assert.Equal("SamAccountName should be specified", Refusal(ExchangeWorld.Contoso, ""));
            Assert.Equal(Messages.ExchangeMailboxUserAccountNotFound, Refusal(ExchangeWorld.Contoso, "bad:name"));
            Assert.Equal(Messages.ExgMbxUserNotExists, Refusal(ExchangeWorld.Contoso, "nobody"));
            var name = ExchangeWorld.Account("room");
            Assert.Equal(Messages.ExgMbxCreatedSuccessfully, Refusal(ExchangeWorld.Contoso, name));
            Assert.Equal(Messages.DuplicateExgMailboxSamAccountName, Refusal(ExchangeWorld.Contoso, name));

            var noServer = _api.Db.ExecuteScalar<int>("insert into organizations (organization_name, created_by) values ('No server', 1) returning organization_id");
            Assert.Equal(Messages.OrgExchangeServerNotFound, Refusal(noServer, ExchangeWorld.Account("room", noServer)));
            string Licensed(string licence)
            {
                var organizationId = Organization(licence);
                return Refusal(organizationId, ExchangeWorld.Account("room", organizationId));
            }

            Assert.Equal(Messages.ExchangeEditionNotFound, Licensed(null));
            Assert.Equal(Messages.OrgLicenseExpired, Licensed("('Enterprise', 5, now() - interval '1 day')"));
            Assert.Equal(Messages.UsageLimitNotFound, Licensed("('Enterprise', null, now() + interval '1 day')"));
            Assert.Equal(Messages.LicensesLimitReached, Licensed("('Enterprise', 0, now() + interval '1 day')"));
        }

        /// <summary>
        /// A new organisation with an Exchange server role and, when given, a licence (edition, limit, expiry).
        /// </summary>
        private int Organization(string licence)
        {
            var id = _api.Db.ExecuteScalar<int>(
                "with o as (insert into organizations (organization_name, created_by) values ('Fabrikam', 1) returning organization_id) " +
                "insert into exchange_server_roles (organization_id, server_name, user_name, password) select organization_id, 'exmbx01', 'admin', '' from o returning organization_id");
            if (licence != null)
            {
                _api.Db.Execute("insert into exchange_licenses (organization_id, edition_name, mailbox_limit, expiry_date) values (@id, " + licence.Substring(1), new { id });
            }

            return id;
        }
    }
}
