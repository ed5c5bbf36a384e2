/*
 * Exercises every panel-users job end to end. Each test creates its own client through the same
 * POST the program uses, calls the endpoint, then checks the JSON answer and the rows the call
 * left in the shared database. CreateClient is also used by UsersRulesTests. NewPasswordMailedTo
 * reads passwords back from the mail pickup folder that ApiFixture exposes. Some steps write the
 * database directly to reach a state no endpoint offers (a Microsoft flag, an org_id of 0, seeded
 * billing rows, a failing constraint) before the call under test.
 */
namespace BRARENEX.Tests.Api
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using BRARENEX.Common.Constants;
    using Xunit;

    /// <summary>
    /// The panel-users jobs, one test each, through the pipeline and the database.
    /// </summary>
    [Collection("api")]
    public class UsersTests
    {
        /// <summary>
        /// The shared password for every client made by CreateClient; UsersRulesTests signs in with
        /// it too.
        /// </summary>
        public const string Password = "Secret#1";

        private readonly ApiFixture _api;

        public UsersTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Creates a client through POST panel-users (e-mail userName@example.test, password Secret#1) and returns its id.
        /// </summary>
        public static int CreateClient(ApiFixture api, string token, string userName, int roleId = 4)
        {
            // The anonymous member Password takes its name and value from the constant, so every
            // client gets Secret#1; TierId 2, a billing Name and PlanPrice 20 are sent so that
            // creation also sets up tier and billing.
            var response = api.Send(HttpMethod.Post, "panel-users", token, new
            {
                UserName = userName, Password, Email = userName + "@example.test", FirstName = "First", LastName = userName, RoleId = roleId,
                Config = new { TierId = 2 }, Name = userName + " billing", PlanPrice = 20
            });
            // Asserting 200 here makes the calling test fail at the creation step rather than at a
            // later, less telling check.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return (int)ApiFixture.Json(response)["UserId"];
        }

        [Fact]
        public void CreatesAClientWithOrganisationTierBillingProfileConfigAndOnboarding()
        {
            var response = _api.Send(HttpMethod.Post, "panel-users", _api.SignIn(), new
            {
                UserName = "newclient", Password, Email = "newclient@example.test", RoleId = 4, Config = new { TierId = 2 },
                BillingConfigs = new[] { new { CreditRemaining = 10, BillingProductUsageType = 1, AddCreditOnTotalStorage = true } },
                Name = "New Client", AddressLine1 = "1 Main St", PlanPrice = 20
            });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var userId = (int)ApiFixture.Json(response)["UserId"];

            // Joins the user to its organization, so one query gives the owner, the tier, the
            // organization and that organization's lead user.
            var user = _api.Db.QueryFirstOrDefault<(int OwnerId, int TierId, int OrgId, int LeadUserId)>(
                "select u.owner_id, u.tier_id, u.org_id, o.lead_user_id from users u join organizations o on o.organization_id = u.org_id where u.user_id = @userId", new { userId });
            // The new user is owned by user 1, takes tier 2 from Config, and is the lead of the
            // organization created for it.
            Assert.Equal((1, 2, userId), (user.OwnerId, user.TierId, user.LeadUserId));
            // Exactly one organization_users row links the user to that organization.
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select count(*) from organization_users where user_id = @userId and organization_id = @OrgId", new { userId, user.OrgId }));
            // The single billing profile takes tier 2 and is the default.
            Assert.Equal((2, true), _api.Db.QueryFirstOrDefault<(int, bool)>("select tier_id, is_default from billing_profiles where user_id = @userId", new { userId }));
            // CreditRemaining 10 from the BillingConfigs item is stored as the decimal 10.
            Assert.Equal(10m, _api.Db.ExecuteScalar<decimal>("select credit_remaining from billing_configs where user_id = @userId", new { userId }));
            // Role id 4 is stored in onboarding as the text "4".
            Assert.Equal("4", _api.Db.ExecuteScalar<string>("select selected_user_type from user_onboarding where user_id = @userId", new { userId }));
            // Creation writes two billing_profile_counts rows for the user.
            Assert.Equal(2, _api.Db.ExecuteScalar<int>("select count(*) from billing_profile_counts where user_id = @userId", new { userId }));

            // Without Config the user is still created, with tier_id 1.
            var noConfig = _api.Send(HttpMethod.Post, "panel-users", _api.SignIn(), new { UserName = "noconfig", Password, Email = "noconfig@example.test", RoleId = 4 });
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select tier_id from users where user_id = @id", new { id = (int)ApiFixture.Json(noConfig)["UserId"] }));
        }

        [Fact]
        public void ReadsListsAndSearchesUsersChecksALoginNameAndCountsClients()
        {
            var admin = _api.SignIn();
            var userId = CreateClient(_api, admin, "readme");

            // The full details carry the role list; for role 4 the first RoleName is Customer, and
            // the organization is named after the user.
            var details = ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/" + userId + "/true", admin));
            Assert.Equal(("readme", "readme", "Customer"), ((string)details["UserName"], (string)details["OrganizationName"], (string)details["Roles"][0]["RoleName"]));
            Assert.Equal("First", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/" + userId + "/general-profile", admin))["FirstName"]);
            // Filtering by UserIds returns only that user.
            var listed = ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users?UserIds=" + userId, admin));
            Assert.Equal(new[] { userId }, listed.Select(u => (int)u["UserId"]));
            // An unused login name answers the text true.
            Assert.Equal("true", _api.Send(HttpMethod.Get, "panel-users/user-names/free-name", admin).Content.ReadAsStringAsync().Result);
            var stats = ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/summary/Users-Customers", admin));
            // The check is only ">= 1" because other tests add active customers to the shared
            // database.
            Assert.True((int)stats["Active"] >= 1);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "panel-users/999999", admin).StatusCode);
        }

        [Fact]
        public void EditsTheGeneralFullAndMicrosoftProfile()
        {
            var admin = _api.SignIn();
            var userId = CreateClient(_api, admin, "editme");

            // A PUT on the user itself answers with the updated record, so FirstName and
            // TimeZoneId are read from the response.
            var updated = _api.Send(HttpMethod.Put, "panel-users/" + userId, admin, new { RoleId = 4, FirstName = "Edited", Email = "editme@example.test", TimeZoneId = 2 });
            Assert.Equal(("Edited", 2), ((string)ApiFixture.Json(updated)["FirstName"], (int)ApiFixture.Json(updated)["TimeZoneId"]));
            // The general-profile update answers with the saved profile, City included.
            var profile = _api.Send(HttpMethod.Put, "panel-users/" + userId + "/general-profile", admin, new { FirstName = "Again", Email = "editme@example.test", City = "Pune" });
            Assert.Equal("Pune", (string)ApiFixture.Json(profile)["City"]);

            // is_microsoft_user is set directly in the database, so the microsoft-profile call
            // below runs on a flagged user.
            _api.Db.Execute("update users set is_microsoft_user = true where user_id = @userId", new { userId });
            var microsoft = _api.Send(HttpMethod.Put, "panel-users/" + userId + "/microsoft-profile", admin,
                new { MicrosoftTenentId = "tenant-" + userId, StatusId = 1, FirstName = "Ms", Email = "editme@example.test" });
            Assert.True((bool)ApiFixture.Json(microsoft)["IsSuccess"]);
            Assert.Equal("tenant-" + userId, _api.Db.ExecuteScalar<string>("select microsoft_tenent_id from users where user_id = @userId", new { userId }));
            // The tenant id is also mailed to the user's address and read back from the pickup
            // folder.
            Assert.Contains("tenant-" + userId, _api.LastMailTo("editme@example.test"));
        }

        [Fact]
        public void DisablesEnablesChangesPasswordHandsOverDocumentsAndDeletesAUser()
        {
            var admin = _api.SignIn();
            var userId = CreateClient(_api, admin, "stateme");

            // Disabling takes notes and a PlanPriceLevelNo; afterwards the sign-in is refused and
            // SignIn yields a null token.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/disable", admin, new { Notes = "unpaid", PlanPriceLevelNo = 2 }).StatusCode);
            Assert.Null(_api.SignIn("stateme", Password));
            // Enable and then the password change must both succeed before the new password can
            // sign in.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/enable", admin).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/change-password", admin, new { NewPassword = "Other#2" }).StatusCode);
            var client = _api.SignIn("stateme", "Other#2");
            Assert.NotNull(client);

            // While the user keeps its organization, change-ownership answers 404 for both the
            // admin and the user itself.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/change-ownership", admin).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/change-ownership", client).StatusCode);
            // Once org_id is set to 0, the same call by the user succeeds.
            _api.Db.Execute("update users set org_id = 0 where user_id = @userId", new { userId });
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/change-ownership", client).StatusCode);

            // A plain delete keeps the row and sets status_id to 3; advanceDelete=true then
            // removes the row entirely.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, "panel-users/" + userId, admin).StatusCode);
            Assert.Equal(3, _api.Db.ExecuteScalar<int>("select status_id from users where user_id = @userId", new { userId }));
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, "panel-users/" + userId + "?advanceDelete=true", admin).StatusCode);
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from users where user_id = @userId", new { userId }));
        }

        [Fact]
        public void ManagesAUsersBillingProfiles()
        {
            var admin = _api.SignIn();
            var userId = CreateClient(_api, admin, "billme");
            // The one profile CreateClient made; it stays first in the list below.
            var first = _api.Db.ExecuteScalar<int>("select billing_profile_id from billing_profiles where user_id = @userId", new { userId });

            // The second profile is not the default, and adding it at price level 3 counts one
            // FileStorage profile at that level.
            var added = _api.Send(HttpMethod.Post, "panel-users/billing-profiles", admin, new { UserId = userId, Name = "Second", PriceLevel = 3 });
            var second = (int)ApiFixture.Json(added)["BillingProfileId"];
            Assert.False((bool)ApiFixture.Json(added)["IsDefault"]);
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select profile_count from billing_profile_counts where user_id = @userId and price_level = 3 and resource_type = 'FileStorage'", new { userId }));
            var url = "panel-users/billing-profiles/" + second;
            Assert.Equal("Renamed", (string)ApiFixture.Json(_api.Send(HttpMethod.Put, url, admin, new { Name = "Renamed", PlanPrice = 5 }))["Name"]);
            // Deactivating and then reading shows IsActive false; activating again and making it
            // the default moves billing-detail to the second profile.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/deactivate", admin).StatusCode);
            Assert.False((bool)ApiFixture.Json(_api.Send(HttpMethod.Get, url, admin))["IsActive"]);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/activate", admin).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "/default", admin).StatusCode);
            Assert.Equal(second, (int)ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/" + userId + "/billing-detail", admin))["BillingProfileId"]);
            // The list returns both profiles, the first before the second.
            Assert.Equal(new[] { first, second }, ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/billing-profiles?UserId=" + userId, admin)).Select(p => (int)p["BillingProfileId"]));

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, url, admin).StatusCode);
            // After the delete, the profile reads as 404.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, url, admin).StatusCode);

            // A check constraint that refuses price level 9 makes the counter write fail, so the
            // add answers 400 with ProfileCounterAdditionError; the constraint is dropped before
            // the assertion, so a failing assert cannot leave it in the shared database.
            _api.Db.Execute("alter table billing_profile_counts add constraint no_level_9 check (price_level <> 9)");
            var uncounted = _api.Send(HttpMethod.Post, "panel-users/billing-profiles", admin, new { UserId = userId, Name = "Third", PriceLevel = 9 });
            _api.Db.Execute("alter table billing_profile_counts drop constraint no_level_9");
            Assert.Equal((HttpStatusCode.BadRequest, CommonConstants.ProfileCounterAdditionError), (uncounted.StatusCode, uncounted.Headers.GetValues(CommonConstants.RequestMessage).Single()));
        }

        [Fact]
        public void ReadsBillingSettingsAndCreditAndResumesTheBillingCycle()
        {
            var admin = _api.SignIn();
            var userId = CreateClient(_api, admin, "creditme");
            // Seeds three billing configs with credits 10, 0 and 5, plus billing settings with the
            // cycle paused.
            _api.Db.Execute(
                "insert into billing_configs (user_id, billing_product_usage_type, credit_remaining) values (@userId, 1, 10), (@userId, 2, 0), (@userId, 3, 5); " +
                "insert into user_billing_settings (user_id, expiration_setting, purchase_limit_setting, billing_cycle_paused) values (@userId, 30, 100, true)",
                new { userId });

            var settings = ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/" + userId + "/billing-settings", admin));
            // CreditCurrent is 10 + 0 + 5 = 15, CreditCurrentCount 2 matches the two rows with
            // credit above zero, and all 3 configs are listed beside the 30 and 100 settings.
            Assert.Equal((15m, 2, 30, 100m, 3), ((decimal)settings["CreditCurrent"], (int)settings["CreditCurrentCount"], (int)settings["ExpirationSetting"], (decimal)settings["PurchaseLimitSetting"], settings["Configs"].Count()));
            // resumebillingcycle clears billing_cycle_paused.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "panel-users/" + userId + "/resumebillingcycle", admin).StatusCode);
            Assert.False(_api.Db.ExecuteScalar<bool>("select billing_cycle_paused from user_billing_settings where user_id = @userId", new { userId }));

            // For this user, both user-billing-config calls and the purchase-limit read answer
            // 400.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Get, "panel-users/" + userId + "/user-billing-config", admin).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Get, "panel-users/" + userId + "/purchase-limit", admin).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, "panel-users/" + userId + "/user-billing-config", admin, new { }).StatusCode);
        }

        [Fact]
        public void ResetsAPasswordByMail()
        {
            var admin = _api.SignIn();
            CreateClient(_api, admin, "resetme");

            var requested = ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/passwords/resetme/request"));
            // A request by user name answers an ActiveDuration of 30 and gives no first or last
            // name.
            Assert.Equal((30, null, null), ((int)requested["ActiveDuration"], requested["FirstName"], requested["LastName"]));
            // The confirmation code is the 32 lower-case hex characters after "code " in the
            // latest mail to the user.
            var code = Regex.Match(_api.LastMailTo("resetme@example.test"), "code ([0-9a-f]{32})").Groups[1].Value;
            // Confirming mails a new password that then signs in; confirming the same code again
            // answers 404.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "panel-users/passwords/" + code + "/confirm").StatusCode);
            Assert.NotNull(_api.SignIn("resetme", NewPasswordMailedTo("resetme@example.test")));
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "panel-users/passwords/" + code + "/confirm").StatusCode);

            // The admin's POST on the user name mails another new password directly, with no
            // confirmation step.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "panel-users/passwords/resetme", admin).StatusCode);
            Assert.NotNull(_api.SignIn("resetme", NewPasswordMailedTo("resetme@example.test")));
        }

        [Fact]
        public void KeepsTheCallersSignedInDevicesAndTheir2FAFlag()
        {
            var admin = _api.SignIn();
            CreateClient(_api, admin, "deviceme");
            var client = _api.SignIn("deviceme", Password);
            // Each caller records its own device; the admin's laptop must not appear in the
            // client's list.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "panel-users/device-signin?DeviceId=phone&Is2FAOn=true", client).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "panel-users/device-signin?DeviceId=laptop&Is2FAOn=false", admin).StatusCode);

            var devices = ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users/user-devices", client));
            Assert.Equal(new[] { ("phone", true) }, devices.Select(d => ((string)d["DeviceId"], (bool)d["Is2FAOn"])));
            // Removing the phone succeeds once; a second removal of the same device answers 400.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, "panel-users/device-signin?deviceId=phone", client).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Delete, "panel-users/device-signin?deviceId=phone", client).StatusCode);
        }

        /// <summary>
        /// Reads the text after "new password: " up to the first whitespace in the latest mail to
        /// the address.
        /// </summary>
        private string NewPasswordMailedTo(string email)
        {
            return Regex.Match(_api.LastMailTo(email), "new password: (\\S+)").Groups[1].Value;
        }
    }
}
