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
            // The key is spelled OrganizationID here, and no server id is sent, so the server the
            // mailbox lands on is chosen by the API and checked below.
            var created = _api.Send(HttpMethod.Post, Mailboxes, token, new { OrganizationID = ExchangeWorld.Contoso, SamAccountName = name, DisplayName = "Board room" });
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            var id = (int)ApiFixture.Json(created)["Id"];
            // The returned Url ends with the collection path and the new id.
            Assert.EndsWith(Mailboxes + "/" + id, (string)ApiFixture.Json(created)["Url"]);

            var details = ApiFixture.Json(_api.Send(HttpMethod.Get, Mailboxes + "/" + id, token));
            Assert.Equal(name + "@contoso.local", (string)details["EmailAddress"]);
            // ExgServerId equals the server role stored for organisation 1001, the one picked when
            // no server is given.
            Assert.Equal(_api.Db.ExecuteScalar<int>("select server_role_id from exchange_server_roles where organization_id = 1001"), (int)details["ExgServerId"]);
            var page = ApiFixture.Json(_api.Send(HttpMethod.Get, Mailboxes + "?OrganizationId=1001&SearchText=" + name, token));
            Assert.Equal(1, (int)page["TotalRecords"]);
            // A search by the account name finds exactly one item, of type RoomMailbox.
            Assert.Equal("RoomMailbox", (string)page["Items"][0]["RecipientType"]);

            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, Mailboxes + "/" + id + "/enable-disable", token, new { IsDisabled = true }).StatusCode);
            // Disabling through the API also switches the mailbox off in the tenant.
            Assert.False(ExchangeWorld.Tenant.Get(name).Enabled);
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, Mailboxes + "/" + id, token).StatusCode);
            // After deletion the read answers 400, not 404, and the tenant no longer knows the
            // name.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Get, Mailboxes + "/" + id, token).StatusCode);
            Assert.Throws<Stubs.Exchange.ExchangeException>(() => ExchangeWorld.Tenant.Get(name));
        }

        [Fact]
        public void CreationIsRefusedWithTheCodeOfEachCheck()
        {
            var token = _api.SignIn();
            // Posts only the organisation and SamAccountName and returns the Message field, which
            // carries the refusals and the success text alike.
            string Refusal(int organizationId, string name) =>
                (string)ApiFixture.Json(_api.Send(HttpMethod.Post, Mailboxes, token, new { OrganizationID = organizationId, SamAccountName = name }))["Message"];

            // The cases follow in turn: an empty name, a name containing a colon, "nobody", then a
            // successful creation and a repeat of the same name.
            Assert.Equal("SamAccountName should be specified", Refusal(ExchangeWorld.Contoso, ""));
            Assert.Equal(Messages.ExchangeMailboxUserAccountNotFound, Refusal(ExchangeWorld.Contoso, "bad:name"));
            Assert.Equal(Messages.ExgMbxUserNotExists, Refusal(ExchangeWorld.Contoso, "nobody"));
            var name = ExchangeWorld.Account("room");
            Assert.Equal(Messages.ExgMbxCreatedSuccessfully, Refusal(ExchangeWorld.Contoso, name));
            // The same name a second time is a duplicate, which also depends on the creation in
            // the previous assertion having succeeded.
            Assert.Equal(Messages.DuplicateExgMailboxSamAccountName, Refusal(ExchangeWorld.Contoso, name));

            // This organisation has no exchange_server_roles row, which gives
            // OrgExchangeServerNotFound.
            var noServer = _api.Db.ExecuteScalar<int>("insert into organizations (organization_name, created_by) values ('No server', 1) returning organization_id");
            Assert.Equal(Messages.OrgExchangeServerNotFound, Refusal(noServer, ExchangeWorld.Account("room", noServer)));
            // Makes an organisation that has a server role, adds the given licence row, and tries
            // one creation in it, so the licence is the only difference between the four cases
            // below.
            string Licensed(string licence)
            {
                var organizationId = Organization(licence);
                return Refusal(organizationId, ExchangeWorld.Account("room", organizationId));
            }

            // No licence row at all gives ExchangeEditionNotFound. An expiry of yesterday, a null
            // mailbox limit and a limit of 0 each give their own message.
            Assert.Equal(Messages.ExchangeEditionNotFound, Licensed(null));
            Assert.Equal(Messages.OrgLicenseExpired, Licensed("('Enterprise', 5, now() - interval '1 day')"));
            Assert.Equal(Messages.UsageLimitNotFound, Licensed("('Enterprise', null, now() + interval '1 day')"));
            Assert.Equal(Messages.LicensesLimitReached, Licensed("('Enterprise', 0, now() + interval '1 day')"));
        }

        [Fact]
        public void ArchiveMailboxIsCreatedReadChangedAndDisabled()
        {
            var token = _api.SignIn();
            // The archive sub-route of a new room mailbox; the account name is discarded here.
            var archive = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out _) + "/archive-mailbox";
            var created = _api.Send(HttpMethod.Post, archive, token, new { ArchiveName = "Old bookings", ArchiveQuota = 1024 });
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            Assert.EndsWith(archive, (string)ApiFixture.Json(created)["Url"]);
            // A second archive creation on the same mailbox is refused with
            // ExgMbxArchiveEnabledAlready.
            Assert.Equal(Messages.ExgMbxArchiveEnabledAlready, ExchangeWorld.Text(_api.Send(HttpMethod.Post, archive, token, new { ArchiveName = "Again" })));

            // The PUT changes only the quota; the read shows the name from creation kept and the
            // quota raised from 1024 to 2048.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, archive, token, new { ArchiveQuota = 2048 }).StatusCode);
            var read = ApiFixture.Json(_api.Send(HttpMethod.Get, archive, token));
            Assert.Equal(new object[] { true, "Old bookings", 2048 }, new object[] { (bool)read["ArchiveEnabled"], (string)read["ArchiveName"], (int)read["ArchiveQuota"] });
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, archive + "/enable-disable", token, new { IsDisabledArchiveMailbox = true }).StatusCode);
            Assert.False((bool)ApiFixture.Json(_api.Send(HttpMethod.Get, archive, token))["ArchiveEnabled"]);
            // Disabling an archive that is already disabled is refused with
            // ExgMbxArchiveSpaceDisableFailed.
            Assert.Equal(Messages.ExgMbxArchiveSpaceDisableFailed, ExchangeWorld.Text(_api.Send(HttpMethod.Put, archive + "/enable-disable", token, new { IsDisabledArchiveMailbox = true })));
        }

        [Fact]
        public void GeneralAndAdvancedPropertiesAreWrittenAndRead()
        {
            var token = _api.SignIn();
            var mailbox = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out var name);
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, mailbox + "/general-properties", token, new { DisplayName = "Board room", Department = "Facilities" }).StatusCode);
            // An unknown ExgServerId 9999 is refused, and the read below shows that the refused
            // DisplayName "Nowhere" was not written.
            Assert.Equal(Messages.OrgExchangeServerNotFound, ExchangeWorld.Text(_api.Send(HttpMethod.Put, mailbox + "/general-properties", token, new { DisplayName = "Nowhere", ExgServerId = 9999 })));
            var general = ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/general-properties", token));
            // PrimarySmtpAddress is the default address built from the account name on
            // contoso.local.
            Assert.Equal(new[] { "Board room", "Facilities", name + "@contoso.local" }, new[] { (string)general["DisplayName"], (string)general["Department"], (string)general["PrimarySmtpAddress"] });
            // The mailbox's own read reflects the DisplayName set through general-properties.
            Assert.Equal("Board room", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox, token))["DisplayName"]);

            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, mailbox + "/advanced-properties", token, new { HiddenFromAddressListsEnabled = true, MaxSendSize = 10240 }).StatusCode);
            var advanced = ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/advanced-properties", token));
            Assert.True((bool)advanced["HiddenFromAddressListsEnabled"]);
            // MaxSendSize is read back unchanged as 10240.
            Assert.Equal(10240, (int)advanced["MaxSendSize"]);
        }

        [Fact]
        public void EmailAddressesAreAddedMadePrimaryAndDeleted()
        {
            var token = _api.SignIn();
            var mailbox = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out var name);
            var added = "bookings-" + name + "@contoso.local";
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Post, mailbox + "/email-addresses", token, new { EmailAddress = added }).StatusCode);
            // POST adds the address and PUT with the same address makes it primary; the mailbox
            // read then reports it as EmailAddress.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, mailbox + "/email-addresses", token, new { EmailAddress = added }).StatusCode);
            Assert.Equal(added, (string)ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox, token))["EmailAddress"]);
            // The former default address can be deleted once it is no longer primary, leaving the
            // tenant with only the added address.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, mailbox + "/email-addresses?EmailAddress=" + name + "@contoso.local", token).StatusCode);
            Assert.Equal(new[] { added }, ExchangeWorld.Tenant.Get(name).EmailAddresses);
        }

        [Fact]
        public void AddressesThatAreUsedUnknownOrOutsideTheAcceptedDomainsAreRefused()
        {
            var token = _api.SignIn();
            var addresses = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out var name) + "/email-addresses";
            // Creates a second mailbox, whose default address, other plus @contoso.local, is then
            // already taken for the first mailbox.
            ExchangeWorld.RoomMailbox(_api, token, out var other);
            Assert.Equal(Messages.EmailAddressAlreadyExists, ExchangeWorld.Text(_api.Send(HttpMethod.Post, addresses, token, new { EmailAddress = other + "@contoso.local" })));
            // An address on fabrikam.example draws FailedToInsertEmailAddress.
            Assert.Equal(Messages.FailedToInsertEmailAddress, ExchangeWorld.Text(_api.Send(HttpMethod.Post, addresses, token, new { EmailAddress = name + "@fabrikam.example" })));
            Assert.Equal(Messages.EmailDoesNotExistInMailbox, ExchangeWorld.Text(_api.Send(HttpMethod.Delete, addresses + "?EmailAddress=nobody@contoso.local", token)));
            // Deleting the mailbox's own primary address draws the same message as deleting an
            // unknown one.
            Assert.Equal(Messages.EmailDoesNotExistInMailbox, ExchangeWorld.Text(_api.Send(HttpMethod.Delete, addresses + "?EmailAddress=" + name + "@contoso.local", token)));
            // Making an unknown address primary gives MailboxDoesNotExistWithThisEmail.
            Assert.Equal(Messages.MailboxDoesNotExistWithThisEmail, ExchangeWorld.Text(_api.Send(HttpMethod.Put, addresses, token, new { EmailAddress = "nobody@contoso.local" })));
        }

        [Fact]
        public void SendersPermissionsForwardingStatisticsAndMembershipsAreKept()
        {
            var token = _api.SignIn();
            var mailbox = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out _);
            var alice = ExchangeWorld.UserMailbox();
            var users = new { RecipientName = new[] { alice } };
            foreach (var list in new[] { "send-on-behalf", "accepted-senders", "rejected-senders", "full-access-permissions", "send-as-permissions" })
            {
                // The list name is the assertion message, so a failure names the list it happened
                // on.
                Assert.True(_api.Send(HttpMethod.Put, mailbox + "/" + list, token, users).IsSuccessStatusCode, list);
                // The GET body is searched as raw text: after adding, it shows alice's address,
                // and after removal alice must not appear at all.
                Assert.Contains(alice + "@contoso.local", _api.Send(HttpMethod.Get, mailbox + "/" + list, token).Content.ReadAsStringAsync().Result);
                Assert.True(_api.Send(HttpMethod.Delete, mailbox + "/" + list, token, users).IsSuccessStatusCode, list);
                Assert.DoesNotContain(alice, _api.Send(HttpMethod.Get, mailbox + "/" + list, token).Content.ReadAsStringAsync().Result);
            }

            Assert.Equal(alice + "@contoso.local:" + alice + ":User " + alice + ":" + alice + ":::True", Added(mailbox + "/send-on-behalf", users)["Addresses"][0]);
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, mailbox + "/forwarding-address", token, new { ForwardingAddress = alice, DeliverToMailboxAndForward = true }).StatusCode);
            // Forwarding is read back as the forwarding address and the DeliverToMailboxAndForward
            // flag joined by a comma.
            Assert.Equal(alice + "@contoso.local,True", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/forwarding-address", token))["Addresses"][0]);
            // A new mailbox reports 0 items.
            Assert.Equal(0, (int)ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/stats", token))["ItemCount"]);

            const string staff = "staff";
            // The mailbox is added to the group "staff" and removed again, leaving no memberships.
            Assert.Equal(staff, (string)Added(mailbox + "/memberships", new { RecipientName = new[] { staff } })[0]["Name"]);
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, mailbox + "/memberships", token, new { RecipientName = new[] { staff } }).StatusCode);
            Assert.Empty(ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/memberships", token)));
        }

        [Fact]
        public void BookingListsAndPolicySettingsAreKept()
        {
            var token = _api.SignIn();
            var mailbox = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out var name);
            var alice = ExchangeWorld.UserMailbox();
            var bob = ExchangeWorld.UserMailbox();
            foreach (var list in new[] { "delegates", "book-in-policy-users", "request-in-policy-users", "request-out-policy-users" })
            {
                // Added returns the list as a JSON array, whose first entry is named by the alias.
                Assert.Equal(alice, (string)Added(mailbox + "/" + list, new { RecipientName = new[] { alice } })[0]["Name"]);
                Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, mailbox + "/" + list, token, new { RecipientName = new[] { alice } }).StatusCode);
                Assert.Empty(ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/" + list, token)));
            }

            Added(mailbox + "/delegates", new { RecipientName = new[] { alice } });
            // update-delegates replaces the list: after alice is added and bob is sent, the
            // tenant's ResourceDelegates holds bob alone.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, mailbox + "/update-delegates", token, new { RecipientName = new[] { bob } }).StatusCode);
            Assert.Equal(new[] { bob }, ExchangeWorld.Tenant.GetList(name, "ResourceDelegates").ConvertAll(r => r.Alias));
            // Policy settings are written with 204 and read back unchanged.
            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Put, mailbox + "/resource-mailbox-policy-settings", token, new { AutomateProcessing = "AutoAccept", BookingWindowInDays = 90 }).StatusCode);
            var policy = ApiFixture.Json(_api.Send(HttpMethod.Get, mailbox + "/resource-mailbox-policy-settings", token));
            Assert.Equal("AutoAccept", (string)policy["AutomateProcessing"]);
            Assert.Equal(90, (int)policy["BookingWindowInDays"]);
        }

        [Fact]
        public void ListChangesAreRefusedForUnknownUsersAndForUsersAlreadyInOrNotInTheList()
        {
            var token = _api.SignIn();
            var mailbox = Mailboxes + "/" + ExchangeWorld.RoomMailbox(_api, token, out _);
            var users = new { RecipientName = new[] { ExchangeWorld.UserMailbox() } };
            // An unknown recipient gives ExchangeMailboxUserAccountNotFound.
            Assert.Equal(Messages.ExchangeMailboxUserAccountNotFound, ExchangeWorld.Text(_api.Send(HttpMethod.Put, mailbox + "/full-access-permissions", token, new { RecipientName = new[] { "nobody" } })));
            Added(mailbox + "/full-access-permissions", users);
            // Adding a user already on the full access list is refused, as is a second add to
            // book-in-policy-users.
            Assert.Equal(Messages.UserAlreadyExistsInUserFullPermission, ExchangeWorld.Text(_api.Send(HttpMethod.Put, mailbox + "/full-access-permissions", token, users)));
            Added(mailbox + "/book-in-policy-users", users);
            Assert.Equal(Messages.BookInPolicyUserAddedAlreadyExist, ExchangeWorld.Text(_api.Send(HttpMethod.Put, mailbox + "/book-in-policy-users", token, users)));
            // Each pair is a route and the message for removing a user who was never put on that
            // list.
            var notInList = new[]
            {
                new[] { "send-on-behalf", Messages.UserNotExistInSendOnBehalf }, new[] { "accepted-senders", Messages.UserNotExistInAcceptedSendersList },
                new[] { "send-as-permissions", Messages.UserDoesnotExistsInUserSendAs },
                new[] { "delegates", Messages.DelegatesForResourceMailboxDoesnotExists }, new[] { "request-in-policy-users", Messages.RequestInPolicyUserDoesnotExist },
                new[] { "request-out-policy-users", Messages.OutOfPolicyRequestUserDoesnotExists }
            };
            foreach (var list in notInList)
            {
                Assert.Equal(list[1], ExchangeWorld.Text(_api.Send(HttpMethod.Delete, mailbox + "/" + list[0], token, users)));
            }
        }

        /// <summary>
        /// Puts the recipients on the list and reads it back.
        /// </summary>
        private Newtonsoft.Json.Linq.JToken Added(string list, object recipients)
        {
            // Signs in again for its own token, so it needs nothing from the caller but the path
            // and the body.
            var token = _api.SignIn();
            // The list path is the assertion message; the read after a successful PUT is returned.
            Assert.True(_api.Send(HttpMethod.Put, list, token, recipients).IsSuccessStatusCode, list);
            return ApiFixture.Json(_api.Send(HttpMethod.Get, list, token));
        }

        /// <summary>
        /// A new organisation with an Exchange server role and, when given, a licence (edition, limit, expiry).
        /// </summary>
        private int Organization(string licence)
        {
            // One statement creates the organisation and a role row with server 'exmbx01' and user
            // 'admin', and returns the new organisation id.
            var id = _api.Db.ExecuteScalar<int>(
                "with o as (insert into organizations (organization_name, created_by) values ('Fabrikam', 1) returning organization_id) " +
                "insert into exchange_server_roles (organization_id, server_name, user_name, password) select organization_id, 'exmbx01', 'admin', '' from o returning organization_id");
            if (licence != null)
            {
                // licence is SQL text of a bracketed tuple, and Substring(1) drops its opening
                // bracket so the rest follows @id. For example, ('Enterprise', 0, now() + interval
                // '1 day') becomes values (@id, 'Enterprise', 0, now() + interval '1 day').
                _api.Db.Execute("insert into exchange_licenses (organization_id, edition_name, mailbox_limit, expiry_date) values (@id, " + licence.Substring(1), new { id });
            }

            return id;
        }
    }
}
