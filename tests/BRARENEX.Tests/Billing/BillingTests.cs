/*
 * Walks the billing endpoints as the seeded admin: the owner configuration, switches, currencies,
 * tax rules, recurring durations, and a sold item's pricing periods and next invoice. The private
 * Send asserts the status and returns the parsed body, whose Meta field carries the payload or a
 * new id. User is shared with BillingRulesTests and builds a signed-in user on top of
 * WebsitesTests.AddUser. Some checks seed rows directly and read them back through the API.
 */
namespace BRARENEX.Tests.Billing
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Tests.Websites;
    using Dapper;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The billing jobs through the pipeline: the owner's billing configuration, its switches, currencies, tax rules,
    /// billing cycles and the pricing periods and next invoice of a sold item.
    /// </summary>
    [Collection("api")]
    public class BillingTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public BillingTests(ApiFixture api)
        {
            _api = api;
            // xUnit builds a new instance for each test, so each test signs in afresh.
            _token = api.SignIn();
        }

        /// <summary>
        /// A new user of the role (owned by the owner) and its token.
        /// </summary>
        internal static (int Id, string Token) User(ApiFixture api, int roleId, int? ownerId, string prefix = "billing")
        {
            var id = WebsitesTests.AddUser(api, prefix, roleId, ownerId);
            // The user name is read back because AddUser returns only the id; User@Pass1 is the
            // password these users sign in with.
            return (id, api.SignIn(api.Db.ExecuteScalar<string>("select user_name from users where user_id = @id", new { id }), "User@Pass1"));
        }

        private JToken Send(HttpMethod method, string url, object body = null, HttpStatusCode status = HttpStatusCode.OK)
        {
            var response = _api.Send(method, url, _token, body);
            Assert.Equal(status, response.StatusCode);
            // An empty body returns null instead of failing the parse.
            var text = response.Content?.ReadAsStringAsync().Result;
            return string.IsNullOrEmpty(text) ? null : JToken.Parse(text);
        }

        [Fact]
        public void OwnerBillingConfigIsAddedUpdatedAndRead()
        {
            var id = (int)Send(HttpMethod.Post, "billing/billing-config", new { CreditRemaining = 10, BillingProductUsageType = 1 })["Meta"];
            // BillingConfigId 999 in the body does not redirect the update: the config found below
            // under the route id carries 25 and type 2.
            Send(HttpMethod.Put, "billing/billing-config/" + id, new { CreditRemaining = 25, BillingProductUsageType = 2, BillingConfigId = 999 });
            var config = Send(HttpMethod.Get, "billing/billing-config");
            Assert.Equal("00", (string)config["Status"]);
            var saved = config["Meta"]["Configs"].Single(c => (int)c["BillingConfigId"] == id);
            Assert.Equal((25m, 2), ((decimal)saved["CreditRemaining"], (int)saved["BillingProductUsageType"]));
            // The update is logged as UpdateBillingConfig, with the config id as record_id.
            Assert.Equal(id.ToString(), _api.Db.ExecuteScalar<string>("select record_id from audit_logs where action = 'UpdateBillingConfig' order by audit_log_id desc limit 1"));

            var settings = Send(HttpMethod.Get, "billing/billing-settings/1");
            // CreditCurrent equals the sum of CreditRemaining over all listed configs.
            Assert.Equal(config["Meta"]["Configs"].Sum(c => (decimal)c["CreditRemaining"]), (decimal)settings["Meta"]["CreditCurrent"]);
            Send(HttpMethod.Get, "billing/billing-settings/99999", status: HttpStatusCode.NotFound);
        }

        [Fact]
        public void BillingTaxAndGatewaySwitchesAreSet()
        {
            foreach (var name in new[] { "billing", "tax", "gateway" })
            {
                Send(HttpMethod.Post, "billing/billing-config/" + name + "-status/enable");
            }

            var config = Send(HttpMethod.Get, "billing/billing-config")["Meta"];
            // All three switches read true after enable; disabling gateways turns only that one
            // false.
            Assert.Equal(new[] { true, true, true }, new[] { "BillingEnabled", "TaxEnabled", "GatewaysEnabled" }.Select(s => (bool)config[s]));
            Send(HttpMethod.Post, "billing/billing-config/gateway-status/disable");
            Assert.False((bool)Send(HttpMethod.Get, "billing/billing-config")["Meta"]["GatewaysEnabled"]);
        }

        [Fact]
        public void CurrenciesAndTheBillingCurrencyAreReadAndChanged()
        {
            // The seeded billing currency is USD.
            Assert.Equal("USD", (string)Send(HttpMethod.Get, "billing/billing-config/currency-config")["Meta"]["CurrencyCode"]);
            // The search "eur" must match exactly one currency, or Single throws.
            var currencies = Send(HttpMethod.Get, "billing/currencies?SearchText=eur")["Meta"];
            var euro = (int)currencies["Items"].Single()["CurrencyId"];
            Assert.Equal("€", (string)Send(HttpMethod.Get, "billing/currencies/" + euro)["Meta"]["Symbol"]);
            // The update answers a bare true, and the exchange rate then reads back as 0.95.
            Assert.True((bool)Send(HttpMethod.Put, "billing/currencies/" + euro, new { Code = "EUR", Name = "Euro", Symbol = "€", ExchangeRate = 0.95, IsActive = true }));
            Assert.Equal(0.95m, (decimal)Send(HttpMethod.Get, "billing/currencies/" + euro)["Meta"]["ExchangeRate"]);

            Send(HttpMethod.Post, "billing/billing-config/currency-config", new { CurrencyId = euro });
            Assert.Equal("EUR", (string)Send(HttpMethod.Get, "billing/billing-config/currency-config")["Meta"]["CurrencyCode"]);
            Send(HttpMethod.Post, "billing/billing-config/currency-config", new { CurrencyId = euro - 1 });
        }

        [Fact]
        public void TaxRulesAndBillingCyclesAreAddedListedChangedAndDeleted()
        {
            var rule = (int)Send(HttpMethod.Post, "billing/tax-rules", new { TaxRuleName = "GST", Rate = 18, Country = "IN" })["Meta"];
            Send(HttpMethod.Put, "billing/tax-rules/" + rule, new { TaxRuleName = "GST", Rate = 12, Country = "IN" });
            Assert.Equal(12m, (decimal)Send(HttpMethod.Get, "billing/tax-rules/" + rule)["Meta"]["Rate"]);
            Assert.Contains("GST", Send(HttpMethod.Get, "billing/tax-rules")["Meta"].Select(r => (string)r["TaxRuleName"]));
            Send(HttpMethod.Delete, "billing/tax-rules/" + rule);
            // A deleted rule reads back with 200 and a null Meta rather than 404.
            Assert.Equal(JTokenType.Null, Send(HttpMethod.Get, "billing/tax-rules/" + rule)["Meta"].Type);

            var cycle = (int)Send(HttpMethod.Post, "billing/recurring-durations", new { RecurringType = "domain", DisplayName = "Two years", Months = 24 })["Meta"];
            Send(HttpMethod.Put, "billing/recurring-durations/" + cycle, new { DisplayName = "Biennial", Months = 24 });
            Assert.Equal("Biennial", (string)Send(HttpMethod.Get, "billing/recurring-durations/" + cycle)["Meta"]["DisplayName"]);
            // The domain list holds only this cycle, and it is empty after the delete.
            Assert.Equal(new[] { cycle }, Send(HttpMethod.Get, "billing/recurring-durations/domain")["Meta"].Select(d => (int)d["RecurringDurationId"]));
            Send(HttpMethod.Delete, "billing/recurring-durations/" + cycle);
            Assert.Empty(Send(HttpMethod.Get, "billing/recurring-durations/domain")["Meta"]);
        }

        [Fact]
        public void ItemPricingPeriodsAndNextInvoiceAreRead()
        {
            var customer = WebsitesTests.AddUser(_api, "item", 4, 1);
            // Prices are months * 5 over owner 1's hosting durations, so the asserted 5, 15 and 60
            // come from 1, 3 and 12 months; the three invoices are dated 60 days ago (paid), 30
            // days ago and today.
            _api.Db.Execute(
                "insert into item_recurring_durations (source_item_id, source_item_type, recurring_duration_id, price) select 7, 'website', recurring_duration_id, months * 5 from recurring_durations where owner_id = 1 and recurring_type = 'hosting'; " +
                "insert into invoices (owner_id, user_id, source_item_id, source_item_type, invoice_date, amount, status) values " +
                "(1, @customer, 7, 'website', current_date - 60, 5, 'paid'), (1, @customer, 7, 'website', current_date - 30, 5, 'unpaid'), (1, @customer, 7, 'website', current_date, 5, 'unpaid')",
                new { customer });
            var meta = Send(HttpMethod.Get, "billing/item-recurring-durations/7/type-name/website")["Meta"];
            Assert.Equal(new[] { 5m, 15m, 60m }, meta["recurringDurations"].Select(d => (decimal)d["Price"]));
            // The next invoice is the one dated 30 days ago, the earliest unpaid one.
            Assert.Equal(System.DateTime.Today.AddDays(-30), (System.DateTime)meta["nextInvoice"]["InvoiceDate"]);
        }
    }
}
