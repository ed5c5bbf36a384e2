/*
 * Pins who may write an owner's billing configuration, and how defaulters and switch words are
 * treated, all through the shared ApiFixture. Users come from BillingTests.User, and PostConfig is
 * the one write that each check repeats. Permissions and defaulter flags are set straight in the
 * database between calls.
 */
namespace BRARENEX.Tests.Billing
{
    using System.Net;
    using System.Net.Http;
    using Dapper;
    using Xunit;

    /// <summary>
    /// The rules the billing jobs rest on: who may write an owner's billing configuration (a sub-administrator with the
    /// "billing" permission), the defaulter refusals, and the exact "enable" of the switches.
    /// </summary>
    [Collection("api")]
    public class BillingRulesTests
    {
        private readonly ApiFixture _api;

        public BillingRulesTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Always posts the same small config, so only the caller's token changes between checks.
        /// </summary>
        private HttpResponseMessage PostConfig(string token)
        {
            return _api.Send(HttpMethod.Post, "billing/billing-config", token, new { CreditRemaining = 3, BillingProductUsageType = 1 });
        }

        [Fact]
        public void OnlySubAdministratorsWithTheBillingPermissionWriteTheOwnersConfig()
        {
            // A role-4 user owned by user 1 is refused both the config write and the switch.
            var customer = BillingTests.User(_api, 4, 1);
            Assert.Equal(HttpStatusCode.Unauthorized, PostConfig(customer.Token).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Post, "billing/billing-config/tax-status/enable", customer.Token).StatusCode);

            var owner = BillingTests.User(_api, 1, null, "owner");
            // The role-2 manager under the owner is refused until a 'billing' permission row names
            // it for that owner.
            var manager = BillingTests.User(_api, 2, owner.Id, "manager");
            Assert.Equal(HttpStatusCode.Unauthorized, PostConfig(manager.Token).StatusCode);

            _api.Db.Execute("insert into user_permissions (user_id, owner_id, permission_name) values (@manager, @owner, 'billing')", new { manager = manager.Id, owner = owner.Id });
            Assert.Equal(HttpStatusCode.OK, PostConfig(manager.Token).StatusCode);
            // The write lands on the owner's user id, not the manager's.
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select count(*) from billing_configs where user_id = @owner", new { owner = owner.Id }));
            var read = ApiFixture.Json(_api.Send(HttpMethod.Get, "billing/billing-config", manager.Token));
            Assert.Equal(("002", "Test owner"), ((string)read["Status"], (string)read["Response"]));
        }

        [Fact]
        public void DefaultersAreRefused()
        {
            var owner = BillingTests.User(_api, 1, null, "owner");
            var manager = BillingTests.User(_api, 2, owner.Id, "manager");
            // When the owner is a defaulter the write still answers 200, but with error code 402
            // in the body and no config written.
            _api.Db.Execute("update users set is_defaulter = true where user_id = @owner", new { owner = owner.Id });
            var refused = PostConfig(manager.Token);
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
            Assert.Equal(402, (int)ApiFixture.Json(refused)["ErrorCode"]);
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from billing_configs where user_id = @owner", new { owner = owner.Id }));

            // Marking the manager itself a defaulter turns the write and the reports summary into
            // 403, while the config read still answers 200.
            _api.Db.Execute("update users set is_defaulter = true where user_id = @manager", new { manager = manager.Id });
            Assert.Equal(HttpStatusCode.Forbidden, PostConfig(manager.Token).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Get, "reports/panel-summary", manager.Token).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "billing/billing-config", manager.Token).StatusCode);
        }

        [Fact]
        public void OnlyTheExactWordEnableSwitchesOn()
        {
            var owner = BillingTests.User(_api, 1, null, "owner");
            // Each word is sent from the on state, and enable is sent again after it, so each
            // assertion shows that the word turned the switch off.
            _api.Send(HttpMethod.Post, "billing/billing-config/tax-status/enable", owner.Token);
            Assert.True(_api.Db.ExecuteScalar<bool>("select tax_enabled from user_billing_settings where user_id = @id", new { id = owner.Id }));
            foreach (var word in new[] { "Enable", "on", "true" })
            {
                _api.Send(HttpMethod.Post, "billing/billing-config/tax-status/" + word, owner.Token);
                Assert.False(_api.Db.ExecuteScalar<bool>("select tax_enabled from user_billing_settings where user_id = @id", new { id = owner.Id }));
                _api.Send(HttpMethod.Post, "billing/billing-config/tax-status/enable", owner.Token);
            }
        }
    }
}
