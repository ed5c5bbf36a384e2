/*
 * Exercises the resource mailbox routes of organisation 1101 through the HTTP API. Each change is
 * checked through the API and through Tenant, that organisation's Exchange Online state, which the
 * service reads and writes. Tests make their own mailboxes through Create, using aliases from
 * ExchangeWorld.Name; Create posts a room mailbox, or one of the given type, and returns its id.
 * Send and Json attach the token taken in the constructor, and Json also parses the body. Tests
 * cover create, read and delete, property writes, address and member lists, the route id winning
 * over the body, and the refusal messages.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Tests.Exchange;
    using Newtonsoft.Json.Linq;
    using Stubs.Exchange;
    using Xunit;

    [Collection("api")]
    public class ResourceMailboxTests
    {
        private const string Mailboxes = "office365/resource-mailboxes";
        /// <summary>
        /// Organisation that Create always posts to and whose Exchange Online state Tenant holds.
        /// </summary>
        private const int Fabrikam = 1101;
        /// <summary>
        /// Suffix of the organisation's addresses: alias + Domain is a new mailbox's primary
        /// address.
        /// </summary>
        private const string Domain = "@fabrikam.onmicrosoft.com";

        // The seed organisation's Exchange Online, as App_Data/exchange-standin.json gives it to the service.
        private static readonly ExchangeTenant Tenant = ExchangeStandIn.Instance.Tenant(Fabrikam);
        private readonly ApiFixture _api;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test signs in once and uses this
        /// token for all its calls.
        /// </summary>
        private readonly string _token;

        public ResourceMailboxTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
        }

        [Fact]
        public void MailboxIsCreatedReadListedAndDeleted()
        {
            var alias = ExchangeWorld.Name("room");
            var id = Create(alias, "EquipmentMailbox");
            var details = Json(HttpMethod.Get, Mailboxes + "/" + id);
            // A new mailbox's primary address is alias + Domain and its RecipientType is the type
            // given; the ActiveSync policy sent by Create is kept.
            Assert.Equal(new[] { alias + Domain, "EquipmentMailbox", "Default" }, new[] { (string)details["EmailAddress"], (string)details["RecipientType"], (string)details["GlobalSettings"]["ActiveSyncMailboxPolicy"] });
            // SearchText matches on the alias; the page reports RecordCount and Records.
            var page = Json(HttpMethod.Get, Mailboxes + "?OrganizationId=" + Fabrikam + "&SearchText=" + alias);
            Assert.Equal(1, (int)page["RecordCount"]);
            Assert.Equal(id, (int)page["Records"][0]["MailboxId"]);

            // Delete answers true, the route then gives NotFound, and Tenant no longer has the
            // mailbox, so the delete reached Exchange Online and not only the database.
            Assert.True((bool)Json(HttpMethod.Delete, Mailboxes + "/" + id));
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, Mailboxes + "/" + id).StatusCode);
            Assert.Throws<ExchangeException>(() => Tenant.Get(alias));
        }

        [Fact]
        public void PropertiesArchivePolicyAndStatisticsAreWrittenAndRead()
        {
            var alias = ExchangeWorld.Name("room");
            var mailbox = Mailboxes + "/" + Create(alias);
            var general = new { DisplayName = "Town hall", MailboxPermissions = new[] { "OWA", "ActiveSync" }, GlobalSettings = new { UpdateActiveSyncMailbox = true, ActiveSyncMailboxPolicy = "Strict" } };
            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/general-properties", general));
            var read = Json(HttpMethod.Get, mailbox + "/general-properties");
            Assert.Equal(new[] { "Town hall", "OWA,ActiveSync", "Strict" }, new[] { (string)read["DisplayName"], string.Join(",", read["MailboxPermissions"]), (string)read["GlobalSettings"]["ActiveSyncMailboxPolicy"] });

            // The archive is created first; the advanced properties then name its database ARC01,
            // which the archive read shows along with ArchiveEnabled.
            Assert.True((bool)Json(HttpMethod.Post, mailbox + "/archive-mailbox", new { ArchiveName = "Old bookings" }));
            // The organisational unit id is looked up for this organisation; after the write,
            // Tenant shows the mailbox under OU=Resources,OU=Fabrikam.
            var ou = _api.Db.ExecuteScalar<int>("select organizational_unit_id from organizational_units where organization_id = @Fabrikam", new { Fabrikam });
            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/advanced-properties", new { MaxSendSize = 10240, OrganizationalUnitId = ou, ArchiveDatabase = "ARC01" }));
            Assert.Equal(10240, (int)Json(HttpMethod.Get, mailbox + "/advanced-properties")["MaxSendSize"]);
            Assert.StartsWith("OU=Resources,OU=Fabrikam", (string)Tenant.Get(alias).Properties["OrganizationalUnit"]);
            var archive = Json(HttpMethod.Get, mailbox + "/archive-mailbox");
            Assert.Equal("True ARC01", (string)archive["ArchiveEnabled"] + " " + archive["ArchiveDatabase"]);
            // IsDisabledArchiveMailbox true turns the archive off, so ArchiveEnabled then reads
            // false.
            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/archive-mailbox/enable-disable", new { IsDisabledArchiveMailbox = true }));
            Assert.False((bool)Json(HttpMethod.Get, mailbox + "/archive-mailbox")["ArchiveEnabled"]);

            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/resource-mailbox-policy-settings", new { AutomateProcessing = "AutoAccept", BookingWindowInDays = 90 }));
            Assert.Equal(90, (int)Json(HttpMethod.Get, mailbox + "/resource-mailbox-policy-settings")["BookingWindowInDays"]);
            var statistics = Json(HttpMethod.Get, mailbox + "/stats");
            // Statistics carry the display name set above and an item count of 0 for the new
            // mailbox.
            Assert.Equal("Town hall 0", (string)statistics["DisplayName"] + " " + statistics["ItemCount"]);
        }

        [Fact]
        public void AddressesListsMembershipsAndForwardingAreKept()
        {
            var alias = ExchangeWorld.Name("room");
            var mailbox = Mailboxes + "/" + Create(alias);
            var added = "bookings-" + alias + Domain;
            Assert.True((bool)Json(HttpMethod.Post, mailbox + "/email-addresses", new { EmailAddresses = new[] { added } }));
            // Maps each address to its EmailAddressCode, the handle the PUT and DELETE address
            // routes take.
            var codes = Json(HttpMethod.Get, mailbox + "/email-addresses").ToDictionary(a => (string)a["EmailAddress"], a => (int)a["EmailAddressCode"]);
            // PUT with a code makes that address primary. After the old primary is deleted, only
            // the added address is left, both in Tenant and as the mailbox's EmailAddress.
            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/email-addresses", new { EmailAddressCode = codes[added] }));
            Assert.True((bool)Json(HttpMethod.Delete, mailbox + "/email-addresses?EmailAddressCode=" + codes[alias + Domain]));
            Assert.Equal(new[] { added }, Tenant.Get(alias).EmailAddresses);
            Assert.Equal(added, (string)Json(HttpMethod.Get, mailbox)["EmailAddress"]);

            var other = ExchangeWorld.Name("room");
            Create(other);
            var members = new { Members = new[] { new { EmailAddress = other + Domain } } };
            // Each list takes the other mailbox by address and lists it by user name. Add, read,
            // remove and read-empty run for every list, with the list name as the assertion
            // message.
            foreach (var list in new[] { "send-on-behalf", "accepted-senders", "rejected-senders", "full-access-permissions", "send-as-permissions", "delegates", "book-in-policy-users", "request-in-policy-users", "request-out-policy-users" })
            {
                Assert.True((bool)Json(HttpMethod.Put, mailbox + "/" + list, members), list);
                Assert.Equal(other, (string)Json(HttpMethod.Get, mailbox + "/" + list)[0]["UserName"]);
                Assert.True((bool)Json(HttpMethod.Delete, mailbox + "/" + list, members), list);
                Assert.Empty(Json(HttpMethod.Get, mailbox + "/" + list));
            }

            const string group = "all-staff";
            // Memberships are given by group name rather than by address.
            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/memberships", new { Members = new[] { new { Name = group } } }));
            Assert.Equal(group, (string)Json(HttpMethod.Get, mailbox + "/memberships")[0]["Name"]);
            Assert.True((bool)Json(HttpMethod.Delete, mailbox + "/memberships", new { Members = new[] { new { Name = group } } }));

            // The forwarding address is sent as a bare alias and read back with Domain appended.
            Assert.True((bool)Json(HttpMethod.Put, mailbox + "/forwarding-address", new { ForwardingAddress = other, DeliverToMailboxAndForward = true }));
            Assert.Equal(other + Domain, (string)Json(HttpMethod.Get, mailbox + "/forwarding-address")["ForwardingAddress"]);
        }

        [Fact]
        public void TheRouteMailboxIsUpdatedWhateverIdTheBodyCarries()
        {
            var alias = ExchangeWorld.Name("room");
            var id = Create(alias);
            var other = Create(ExchangeWorld.Name("room"));
            // The body names the other mailbox, but the route's mailbox is the one renamed. The
            // other mailbox keeps Room from Create, and the audit row records the route id.
            Assert.True((bool)Json(HttpMethod.Put, Mailboxes + "/" + id + "/general-properties", new { MailboxId = other, DisplayName = "Renamed" }));
            Assert.Equal(new[] { "Renamed", "Room" }, new[] { (string)Json(HttpMethod.Get, Mailboxes + "/" + id)["DisplayName"], (string)Json(HttpMethod.Get, Mailboxes + "/" + other)["DisplayName"] });
            Assert.Equal(id.ToString(), _api.Db.ExecuteScalar<string>("select record_id from audit_logs where action = 'UpdateExchangeResourceMailboxGeneralProperties' order by audit_log_id desc limit 1"));
        }

        [Fact]
        public void UnknownMailboxesDeactivatedOrganisationsAndMissingPermissionsAreRefused()
        {
            // An unknown id gives NotFound for read and update, and the delete answers with the
            // text below.
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, Mailboxes + "/999999").StatusCode);
            Assert.Equal("The specified mailbox was not found!", ExchangeWorld.Text(Send(HttpMethod.Delete, Mailboxes + "/999999")));
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Put, Mailboxes + "/999999/general-properties", new { DisplayName = "X" }).StatusCode);
            var mailbox = Mailboxes + "/" + Create(ExchangeWorld.Name("room"));
            // An empty permission list sent with UpdateActiveSyncMailbox is refused with a
            // message.
            var noPermission = new { MailboxPermissions = new string[0], GlobalSettings = new { UpdateActiveSyncMailbox = true } };
            Assert.Equal("Please provide atleast one mailbox permission.", ExchangeWorld.Text(Send(HttpMethod.Put, mailbox + "/general-properties", noPermission)));

            var deactivated = ExchangeWorld.Organization(_api);
            // After state_id is set to 2 on an organisation from ExchangeWorld.Organization,
            // creating a mailbox there is refused with the message below.
            _api.Db.Execute("update organizations set state_id = 2 where organization_id = @deactivated", new { deactivated });
            var refused = Send(HttpMethod.Post, Mailboxes, new { OrganizationId = deactivated, SamAccountName = ExchangeWorld.Name("room") });
            Assert.Equal("Selected organization provider has been deactivated by system admin.", ExchangeWorld.Text(refused));
        }

        [Fact]
        public void AddressChangesAreRefusedForUsedOutsideOrPrimaryAddressesAndAFailedDelete()
        {
            var alias = ExchangeWorld.Name("room");
            var mailbox = Mailboxes + "/" + Create(alias);
            var other = ExchangeWorld.Name("room");
            Create(other);
            // Adding an address another mailbox already uses is refused, and so is one outside the
            // organisation's domain.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, mailbox + "/email-addresses", new { EmailAddresses = new[] { other + Domain } }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, mailbox + "/email-addresses", new { EmailAddresses = new[] { alias + "@fabrikam.example" } }).StatusCode);
            // The first address listed is the primary; it can be neither deleted nor made primary
            // again.
            var primary = (int)Json(HttpMethod.Get, mailbox + "/email-addresses")[0]["EmailAddressCode"];
            Assert.Equal("Cannot delete primary email address.", ExchangeWorld.Text(Send(HttpMethod.Delete, mailbox + "/email-addresses?EmailAddressCode=" + primary)));
            Assert.Equal("Primary email address already exist.", ExchangeWorld.Text(Send(HttpMethod.Put, mailbox + "/email-addresses", new { EmailAddressCode = primary })));
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Put, mailbox + "/email-addresses", new { EmailAddressCode = 999999 }).StatusCode);
            Assert.True((bool)Json(HttpMethod.Delete, mailbox + "/email-addresses?EmailAddressCode=999999"));

            // An address that Exchange Online no longer has cannot be deleted.
            var extra = "extra-" + alias + Domain;
            Json(HttpMethod.Post, mailbox + "/email-addresses", new { EmailAddresses = new[] { extra } });
            // The address is removed in Tenant only, so the service still lists it, but Exchange
            // Online lacks it; the delete then answers BadRequest with a body of false.
            Tenant.RemoveAddress(alias, extra);
            var code = (int)Json(HttpMethod.Get, mailbox + "/email-addresses").First(a => (string)a["EmailAddress"] == extra)["EmailAddressCode"];
            var failed = Send(HttpMethod.Delete, mailbox + "/email-addresses?EmailAddressCode=" + code);
            Assert.Equal("BadRequest false", failed.StatusCode + " " + failed.Content.ReadAsStringAsync().Result.Trim());
        }

        [Fact]
        public void ListChangesAreRefusedForUnknownRecipientsAndThoseAlreadyInOrNotInTheList()
        {
            var mailbox = Mailboxes + "/" + Create(ExchangeWorld.Name("room"));
            var other = ExchangeWorld.Name("room");
            Create(other);
            var members = new { Members = new[] { new { EmailAddress = other + Domain } } };
            // A list member with no matching mailbox is refused.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, mailbox + "/send-on-behalf", new { Members = new[] { new { EmailAddress = "nobody" + Domain } } }).StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, Send(HttpMethod.Delete, mailbox + "/send-on-behalf", members).StatusCode);
            Json(HttpMethod.Put, mailbox + "/full-access-permissions", members);
            // A second full-access add of the same member gives BadRequest, while a second
            // accepted-senders add answers false; removing a membership the mailbox lacks also
            // answers false.
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Put, mailbox + "/full-access-permissions", members).StatusCode);
            Json(HttpMethod.Put, mailbox + "/accepted-senders", members);
            Assert.False((bool)Json(HttpMethod.Put, mailbox + "/accepted-senders", members));
            Assert.False((bool)Json(HttpMethod.Delete, mailbox + "/memberships", new { Members = new[] { new { Name = other } } }));
        }

        /// <summary>
        /// A new room (or the type's) mailbox of Fabrikam with its account; its id.
        /// </summary>
        private int Create(string alias, string type = "RoomMailbox")
        {
            // RecipientType defaults to RoomMailbox, and DisplayName is always Room, which the
            // rename test checks on the untouched mailbox; the POST answers with the new id as a
            // JSON number.
            var body = new { OrganizationId = Fabrikam, SamAccountName = alias, DisplayName = "Room", RecipientType = type, GlobalSettings = new { ActiveSyncMailboxPolicy = "Default" } };
            return (int)Json(HttpMethod.Post, Mailboxes, body);
        }

        /// <summary>
        /// Every call carries the token taken in the constructor.
        /// </summary>
        private HttpResponseMessage Send(HttpMethod method, string url, object body = null) => _api.Send(method, url, _token, body);

        /// <summary>
        /// Returns only the parsed body, so callers that check a status use Send instead.
        /// </summary>
        private JToken Json(HttpMethod method, string url, object body = null) => ApiFixture.Json(Send(method, url, body));
    }
}
