/*
 * Drives the skype/users routes: creation, settings, bulk import, delegates and refusals, each
 * checked on the server reached through LyncServer and in the skype_users tables. Create posts a
 * user in the seeded organisation and SIP domain on pool01, and CreateId also asserts 200 and
 * returns the new id. The organisation and domain ids are read by name on every access. When the
 * server refuses a change the API answers 400 with a Message and stores nothing, and a user
 * created a second time is stored as "Staged".
 */
namespace BRARENEX.Tests.Skype
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Lync;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Xunit;

    [Collection("api")]
    public class SkypeUserTests
    {
        /// <summary>
        /// The seeded Skype server (its address and credential are in user_organization_server_roles).
        /// </summary>
        public const string Servers = "127.0.0.1;lyncadmin:Lync#2024;pool01.skype.test;Global,Standard";

        private const string Users = "skype/users";

        private readonly ApiFixture _api;
        private readonly string _token;

        public SkypeUserTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
            if (LyncServer.Settings != Servers)
            {
                LyncServer.Settings = Servers;
            }
        }

        private static LyncServer Server => LyncServer.Connect("127.0.0.1", "lyncadmin:Lync#2024");

        private int OrgId => _api.Db.ExecuteScalar<int>("select organization_id from organizations where organization_name = 'Skype organisation'");

        private int SipDomainId => _api.Db.ExecuteScalar<int>("select sip_domain_id from skype_sip_domains where sip_domain_name = 'skype.test'");

        /// <summary>
        /// A null orgId or sipDomain falls back to the seeded ids, and a null lineUri is sent as
        /// given.
        /// </summary>
        private HttpResponseMessage Create(string username, int? orgId = null, int? sipDomain = null, string lineUri = null)
        {
            return _api.Send(HttpMethod.Post, Users, _token, new
            {
                OrganizationId = orgId ?? OrgId, SipDomain = sipDomain ?? SipDomainId, Username = username, ConnectorToken = "skype-connector-01",
                VoicePolicy = "Global", LineUri = lineUri, PoolsList = new[] { new { FQDN = "pool01.skype.test", IsSelected = true } }
            });
        }

        private int CreateId(string username)
        {
            var created = Create(username);
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            return (int)ApiFixture.Json(created)["Id"];
        }

        [Fact]
        public void SkypeUserIsCreatedOnTheServerListedReadAndDeleted()
        {
            var created = ApiFixture.Json(Create("ann", lineUri: "tel:+15551000"));
            var id = (int)created["Id"];
            Assert.Equal("Success", (string)created["Status"]);
            // The server user holds the selected pool and the line URI from the request.
            Assert.Equal(("pool01.skype.test", "tel:+15551000"), (Server.GetUser("ann")["RegistrarPool"], Server.GetUser("ann")["LineUri"]));

            Assert.Contains(ApiFixture.Json(_api.Send(HttpMethod.Get, Users + "?Username=ann", _token)), u => (int)u["Id"] == id);
            Assert.Equal("ann", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, Users + "/" + id, _token))["OnPremSkypeUsers"][0]["Username"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, Users + "/" + id, _token).StatusCode);
            Assert.Null(Server.GetUser("ann"));
            // After the delete, reading the id still answers 200 but lists no users, and a second
            // delete gives 400.
            Assert.Empty(ApiFixture.Json(_api.Send(HttpMethod.Get, Users + "/" + id, _token))["OnPremSkypeUsers"]);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Delete, Users + "/" + id, _token).StatusCode);
        }

        [Fact]
        public void SkypeUserSettingsAreSetOnTheServerThenStored()
        {
            var id = CreateId("bob");
            var url = Users + "/" + id;
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/change-password", _token, new { Password = "Longer#Pass1" }).StatusCode);
            Assert.Equal("Longer#Pass1", Server.GetUser("bob")["Password"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/general-profile", _token, new { DisplayName = "Bob B" }).StatusCode);
            Assert.Equal("Bob B", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, url + "/general-profile", _token))["DisplayName"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/advanced-properties", _token, new { RecordingBot = "https://bots.skype.test/recorders/rec1", UMDisabled = true }).StatusCode);
            // The server keeps only the last segment of the RecordingBot URL, "rec1".
            Assert.Equal("rec1", Server.GetUser("bob")["RecordingBot"]);
            Assert.True((bool)ApiFixture.Json(_api.Send(HttpMethod.Get, url + "/advanced-properties", _token))["UMDisabled"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/telephony-settings", _token, new { EnterpriseVoiceEnabled = true, LineUri = "tel:+15551001", PSTNTrunk = "trunk1" }).StatusCode);
            // Telephony settings are checked in the database column rather than on the server.
            Assert.Equal("tel:+15551001", _api.Db.ExecuteScalar<string>("select line_uri from skype_users where id = @id", new { id }));

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/status", _token, new { UserEnabled = false }).StatusCode);
            // The server reports Enabled as the string "False".
            Assert.Equal("False", Server.GetUser("bob")["Enabled"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/forwarding", _token, new { EnabledForE964 = true, ForwardingNumber = "+15559999", ForwardingType = "Immediate" }).StatusCode);
            Assert.Equal("+15559999", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, url + "/forwarding", _token))["ForwardingNumber"]);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/policy-settings", _token, new { ConferencingPolicy = "Standard", VoicePolicy = "Global" }).StatusCode);
            Assert.Equal("Standard", Server.GetUser("bob")["ConferencingPolicy"]);

            // This route takes the user id in the body, and disabling the policy sets the pool's
            // Authentication flag to "False".
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, Users + "/pin-policy", _token, new { UserId = id, PinPolicyStatus = "Disabled", DirectoryServer = "pool01.skype.test" }).StatusCode);
            Assert.Equal("False", Server.GetPinFlag("pool01.skype.test", "Authentication"));
            Assert.Equal("Disabled", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, url + "/pin-policy", _token))["PinPolicyStatus"]);
        }

        [Fact]
        public void BulkUsersAreCheckedThenTheFeasibleOnesImported()
        {
            CreateId("taken");
            // A second create of "taken" is stored but comes back "Staged".
            Assert.Equal("Staged", (string)ApiFixture.Json(Create("taken"))["Status"]);
            // Source is a JSON string: bulk1 has no pool and a new line URI, while taken is
            // already in use.
            var source = JsonConvert.SerializeObject(new[]
            {
                new { SAMAccount = "bulk1", RegistrarPool = (string)null, LineUri = "tel:+15550100" },
                new { SAMAccount = "taken", RegistrarPool = "pool01.skype.test", LineUri = "tel:+15550101" }
            });
            var rows = ApiFixture.Json(_api.Send(HttpMethod.Put, Users + "/bulk/feasibility", _token, new { Source = source }))["SkypeUserBulks"];
            // The feasibility check marks bulk1 true and taken false, in source order.
            Assert.Equal(new bool?[] { true, false }, rows.Select(r => (bool?)r["Feasible"]));

            // The checked rows are sent back as the source, and only the feasible one is imported.
            var imported = _api.Send(HttpMethod.Post, Users + "/bulk", _token, new { Source = rows.ToString(), ConnectorToken = "skype-connector-01" });
            Assert.Equal(HttpStatusCode.OK, imported.StatusCode);
            Assert.Equal("bulk1", (string)ApiFixture.Json(imported).Single()["Username"]);
            // bulk1 had no pool in the source yet ends up on pool01.
            Assert.Equal(("pool01.skype.test", "tel:+15550100"), (Server.GetUser("bulk1")["RegistrarPool"], Server.GetUser("bulk1")["LineUri"]));
            Assert.Equal("Success", _api.Db.ExecuteScalar<string>("select status from skype_users where username = 'bulk1'"));
            // The imported line URI is marked as assigned.
            Assert.True(_api.Db.ExecuteScalar<bool>("select is_assigned from line_uris where line_uri = 'tel:+15550100'"));
        }

        [Fact]
        public void DelegatesAndTeamMembersAreAddedAndRemoved()
        {
            var (a, b) = (CreateId("boss"), CreateId("aide"));
            const string Members = "select count(*) from skype_user_members where skype_user_id = @a and member_user_id = @b and member_type = @type";
            // Delegates and team members share one table and differ only in member_type; each pair
            // is added, counted, removed and counted again.
            foreach (var (route, type, body) in new[] { ("delegate", "delegate", (object)new { SkypeUserId = a, DelegateUserId = b }), ("teammember", "team", new { SkypeUserId = a, TeamMemberUserId = b }) })
            {
                Assert.Equal(a, (int)ApiFixture.Json(_api.Send(HttpMethod.Post, Users + "/" + route, _token, body))["SkypeUserId"]);
                Assert.Equal(1, _api.Db.ExecuteScalar<int>(Members, new { a, b, type }));
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, Users + "/" + route, _token, body).StatusCode);
                Assert.Equal(0, _api.Db.ExecuteScalar<int>(Members, new { a, b, type }));
            }
        }

        [Fact]
        public void CreationRefusesAnUnknownSipDomainOrOrganisation()
        {
            Assert.Equal("SIP domain does not exist", Message(Create("nosip", sipDomain: 999999)));
            Assert.Equal("Organization server does not exist", Message(Create("noorg", orgId: 999999)));
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from skype_users where username in ('nosip', 'noorg')"));
        }

        [Fact]
        public void ARefusalOfTheServerIsA400AndNothingIsStored()
        {
            var id = CreateId("carl");
            // The server refuses "12345" as a line URI, so the answer is 400 with this message and
            // the column stays null.
            var refused = _api.Send(HttpMethod.Put, Users + "/" + id + "/telephony-settings", _token, new { EnterpriseVoiceEnabled = true, LineUri = "12345" });
            Assert.Equal("Error in modifying the user", Message(refused));
            Assert.Null(_api.Db.ExecuteScalar<string>("select line_uri from skype_users where id = @id", new { id }));
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, Users + "/" + id + "/policy-settings", _token, new { VoicePolicy = "NoSuchPolicy" }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, Users + "/" + id + "/change-password", _token, new { Password = "short" }).StatusCode);

            // The same user created again is stored but refused by the server: it stays staged.
            Assert.Equal("Staged", (string)ApiFixture.Json(Create("carl"))["Status"]);
        }

        /// <summary>
        /// Asserts 400 and returns the body's Message field.
        /// </summary>
        private static string Message(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            return (string)ApiFixture.Json(response)["Message"];
        }
    }
}
