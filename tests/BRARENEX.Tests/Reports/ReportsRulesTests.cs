namespace BRARENEX.Tests.Reports
{
    using System.Linq;
    using System.Net.Http;
    using Dapper;
    using LicenseServer;
    using Xunit;

    /// <summary>
    /// The licence flags that hide reports: the key server refuses every feature, so white-label, custom and automation
    /// reports stay out of the catalogue, and saved billing filters on such reports out of their list.
    /// </summary>
    [Collection("api")]
    public class ReportsRulesTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public ReportsRulesTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
        }

        [Fact]
        public void ReportsTheLicenceDoesNotAllowAreHidden()
        {
            var asked = KeyServer.Requests.Count;
            var names = ReportsTests.Get(_api, "reports/dynamic-reports?PageSize=50", _token)["Items"].Select(r => (string)r["ReportName"]).ToList();
            Assert.Equal(new[] { "invoices", "users", "websites" }, names.OrderBy(n => n));
            Assert.Contains(KeyServer.Requests.Skip(asked), r => r.Url.EndsWith("licence/features/CustomReports"));

            var hidden = _api.Db.ExecuteScalar<int>("select report_id from dynamic_reports where report_name = 'white-label-users'");
            var id = (int)ApiFixture.Json(_api.Send(HttpMethod.Post, "reports/billing/filters", _token, new { BillingReportGroupId = hidden, Name = "Branded" }));
            Assert.DoesNotContain(id, ReportsTests.Get(_api, "reports/billing/filters?PageSize=100", _token)["Items"].Select(f => (int)f["Id"]));
            Assert.Equal("Branded", (string)ReportsTests.Get(_api, "reports/billing/filters/" + id, _token)["Name"]);
        }
    }
}
