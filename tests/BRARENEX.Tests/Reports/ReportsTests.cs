/*
 * Checks the report endpoints against rows inserted straight into the database with Dapper,
 * comparing the sums, counts, orderings and export files with those rows. Users are made with
 * WebsitesTests.AddUser and BillingTests.User, and the billing cases read as the owner's token
 * rather than the admin's. Both Get overloads assert 200 and parse the JSON, while Send also
 * accepts an empty body. Because the database is shared across the collection, global totals are
 * checked with >= and per-user results are narrowed by Search or by id.
 */
namespace BRARENEX.Tests.Reports
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Tests.Billing;
    using BRARENEX.Tests.Exchange;
    using BRARENEX.Tests.Websites;
    using Dapper;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The report jobs through the pipeline: usage, quotas and resources, the dynamic reports, the custom Exchange
    /// reports, the billing reports and the users' websites.
    /// </summary>
    [Collection("api")]
    public class ReportsTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public ReportsTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
        }

        /// <summary>
        /// Made internal static so other test classes can call it with their own fixture and token.
        /// On failure the message holds the URL and the response body.
        /// </summary>
        internal static JToken Get(ApiFixture api, string url, string token)
        {
            var response = api.Send(HttpMethod.Get, url, token);
            Assert.True(response.StatusCode == HttpStatusCode.OK, url + ": " + response.Content?.ReadAsStringAsync().Result);
            return ApiFixture.Json(response);
        }

        private JToken Get(string url) => Get(_api, url, _token);

        /// <summary>
        /// Returns null for an empty body so that PUT and DELETE calls with no content pass; POST
        /// callers cast the result to int to get the new id.
        /// </summary>
        private JToken Send(HttpMethod method, string url, object body = null)
        {
            var response = _api.Send(method, url, _token, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var text = response.Content?.ReadAsStringAsync().Result;
            return string.IsNullOrEmpty(text) ? null : JToken.Parse(text);
        }

        [Fact]
        public void DiskAndBandwidthUsageAreReportedInAllAndPerUser()
        {
            var user = WebsitesTests.AddUser(_api, "usage", 4, 1);
            var name = _api.Db.ExecuteScalar<string>("select user_name from users where user_id = @user", new { user });
            foreach (var table in new[] { "disk_usages", "bandwidth_usages" })
            {
                // The table name is joined in from the fixed array. Both tables get the same three
                // rows: a = 100 and b = 50 on the first day, then a = 120 on the second day.
                _api.Db.Execute("insert into " + table + " (user_id, website_name, usage_date, usage_mb) values " +
                    "(@user, 'a', '2001-01-01', 100), (@user, 'b', '2001-01-01', 50), (@user, 'a', '2001-01-02', 120)", new { user });
            }

            var range = "StartDate=2001-01-01&EndDate=2001-01-31";
            // Disk usage comes out as 150, which is the first day's total (100 + 50), while
            // bandwidth adds all three rows to give 270.
            Assert.Equal(150m, (decimal)Get("reports/disk-usage-report/monthly?" + range).Single()["UsageMb"]);
            Assert.Equal(270m, (decimal)Get("reports/bandwidth-usage-report/monthly?" + range).Single()["UsageMb"]);
            // The daily report has one row per date, and the rows fall on two dates.
            Assert.Equal(2, Get("reports/bandwidth-usage-report/daily?" + range).Count());
            // The per-user disk report is called without a date range and still gives 150 for this
            // user.
            Assert.Equal(150m, (decimal)Get("reports/disk-usage-users-report?Search=" + name)["Items"].Single()["UsageMb"]);
            var users = Get("reports/bandwidth-usage-users-report?" + range + "&Search=" + name + "&SortColumn=UsageMb&SortOrder=desc");
            Assert.Equal((user, 270m), ((int)users["Items"].Single()["UserId"], (decimal)users["Items"].Single()["UsageMb"]));
        }

        [Fact]
        public void QuotasResourcesAndThePanelSummaryAreReported()
        {
            var user = WebsitesTests.AddUser(_api, "quota", 4, 1);
            var name = _api.Db.ExecuteScalar<string>("select user_name from users where user_id = @user", new { user });
            // The user gets two quota rows, plus websites usage of 2 today and 1 yesterday.
            _api.Db.Execute("insert into user_quotas (user_id, resource_name, allocated, used) values (@user, 'websites', 5, 2), (@user, 'databases', 3, 1); " +
                "insert into resource_usages (user_id, resource_name, usage_date, used) values (@user, 'websites', current_date, 2), (@user, 'websites', current_date - 1, 1)", new { user });

            // TotalCount is 2, one for each quota row of this user.
            Assert.Equal(2, Get("reports/quota?Search=" + name)["TotalCount"].Value<int>());
            // The resourceNames parameter narrows the allocated report to databases only.
            Assert.Equal(new[] { "databases" }, Get("reports/quota/" + user + "/allocated-resource-report?resourceNames=databases").Select(q => (string)q["ResourceName"]));
            var consumed = Get("reports/quota/consumed").Single(r => (string)r["ResourceName"] == "websites");
            // The consumed totals cover every user in the shared database, so they are checked
            // only as lower bounds.
            Assert.True((int)consumed["Allocated"] >= 5 && (int)consumed["Used"] >= 2);
            Assert.True(Get("reports/quota/daily-consumed").Count(r => (string)r["ResourceName"] == "websites") >= 2);
            // The monthly figure of 3 adds the two usage rows, 2 + 1.
            Assert.Equal(3, (int)Get("reports/quota/monthly-consumed?userId=" + user).Single()["Used"]);
            Assert.Equal(_api.Db.ExecuteScalar<int>("select count(*) from users"), (int)Get("reports/panel-summary")["Users"]);
        }

        [Fact]
        public void DynamicReportsAreListedFilteredRunAndExported()
        {
            // PageSize 50 keeps the whole catalogue on one page, so the "users" report can be
            // found without paging.
            var catalogue = Get("reports/dynamic-reports?PageSize=50")["Items"];
            var users = (int)catalogue.Single(r => (string)r["ReportName"] == "users")["ReportId"];
            Assert.Equal(5, Get("reports/dynamic-reports/" + users)["Columns"].Count());
            // The second column of the report is user_name.
            Assert.Equal("user_name", (string)Get("reports/dynamic-reports/" + users + "/columns")[1]["ColumnName"]);

            var filter = (int)Send(HttpMethod.Post, "reports/dynamic-reports/" + users + "/filters", new { DisplayName = "Admins", ColumnName = "user_name", Operation = "eq", Value = "nobody" });
            // The PUT replaces the filter's column, operation and value, so the single filter then
            // read back has role_name.
            Send(HttpMethod.Put, "reports/dynamic-reports/" + users + "/filters/" + filter, new { DisplayName = "Admins", ColumnName = "role_name", Operation = "startswith", Value = "Administ" });
            Assert.Equal("role_name", (string)Get("reports/dynamic-reports/" + users + "/filters").Single()["ColumnName"]);
            // Reading a filter by its id returns the list of allowed operations.
            Assert.Equal(new[] { "eq", "ne", "contains", "startswith" }, Get("reports/dynamic-reports/" + users + "/filters/" + filter).Select(o => (string)o));

            // The filter, role_name starting with "Administ", should match exactly the users whose
            // role_id is 1, in descending user_id order.
            var run = Get("reports/users?Filters=" + filter + "&SortExpression=user_id%20desc&PageSize=500");
            var expected = _api.Db.Query<int>("select user_id from users where role_id = 1 order by user_id desc").ToList();
            Assert.Equal(expected, run["Results"].Select(r => (int)r["user_id"]));
            Assert.Equal((expected.Count, "Panel Administrator"), ((int)run["TotalCount"], (string)run["PreparedBy"]));
            // WhereCondition matches free text, and here only user 1 matches.
            Assert.Equal(new[] { 1 }, Get("reports/users?WhereCondition=admin@localhost")["Results"].Select(r => (int)r["user_id"]));

            // IsExportAll together with Ids=1 exports only user 1: row 1 holds the headers, row 2
            // holds admin, and row 3 is empty.
            var xlsx = _api.Send(HttpMethod.Get, "reports/users?Type=xlsx&IsExportAll=true&Ids=1", _token);
            Assert.Equal(("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "Report.xlsx"), (xlsx.Content.Headers.ContentType.MediaType, xlsx.Content.Headers.ContentDisposition.FileName));
            using (var book = new ClosedXML.Excel.XLWorkbook(xlsx.Content.ReadAsStreamAsync().Result))
            {
                Assert.Equal(("User name", "admin"), (book.Worksheet(1).Cell(1, 2).GetString(), book.Worksheet(1).Cell(2, 2).GetString()));
                Assert.True(book.Worksheet(1).Cell(3, 2).IsEmpty());
            }

            var pdf = _api.Send(HttpMethod.Get, "reports/users?Type=pdf", _token);
            Assert.Equal(("application/pdf", "Report.pdf"), (pdf.Content.Headers.ContentType.MediaType, pdf.Content.Headers.ContentDisposition.FileName));
            // A PDF file always begins with the bytes "%PDF".
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(pdf.Content.ReadAsByteArrayAsync().Result, 0, 4));

            Send(HttpMethod.Delete, "reports/dynamic-reports/" + users + "/filters/" + filter);
            Assert.Empty(Get("reports/dynamic-reports/" + users + "/filters"));
        }

        [Fact]
        public void ExchangeMailboxesAreReported()
        {
            // UserMailbox returns the alias of a new mailbox, whose counts are then set on the
            // tenant object the reports read.
            var alias = ExchangeWorld.UserMailbox();
            var mailbox = ExchangeWorld.Tenant.Get(alias);
            mailbox.ItemCount = 42;
            mailbox.TotalItemSize = 4200;
            // The smallest server role of organisation 1001 picks the role whose reports are
            // queried.
            var role = _api.Db.ExecuteScalar<int>("select min(server_role_id) from exchange_server_roles where organization_id = 1001");
            var stats = Get("reports/exchange/" + role + "/mailbox")["Items"].Single();
            Assert.True((int)stats["Mailboxes"] >= 1 && (long)stats["ItemCount"] >= 42);
            var listed = Get("reports/exchange/" + role + "/mailbox-list?Search=" + alias + "&PageSize=100")["Items"].Single(m => (string)m["Alias"] == alias);
            Assert.Equal((alias, 42L, 4200L), ((string)listed["Alias"], (long)listed["ItemCount"], (long)listed["TotalItemSize"]));
        }

        [Fact]
        public void CustomExchangeReportsAreSavedListedChangedRunAndDeleted()
        {
            ExchangeWorld.UserMailbox();
            var role = _api.Db.ExecuteScalar<int>("select min(server_role_id) from exchange_server_roles where organization_id = 1001").ToString();
            var id = (int)Send(HttpMethod.Post, "reports/exchange/custom-report", new { ReportName = "Large mailboxes", ReportCommand = "Get-Recipient", ReportType = "mailbox", ReportFor = role });
            // The update swaps the command to one that returns a single row, which the view-result
            // checks below rely on.
            Send(HttpMethod.Put, "reports/exchange/custom-report/" + id, new { ReportName = "Large mailboxes", ReportCommand = "Get-Mailbox -ResultSize 1", ReportType = "mailbox", ReportFor = role });
            Assert.Equal("Get-Mailbox -ResultSize 1", (string)Get("reports/exchange/custom-report/" + id)["ReportCommand"]);
            Assert.Equal(new[] { id }, Get("reports/exchange/custom-report?ReportType=mailbox")["Items"].Select(r => (int)r["ReportId"]));

            var result = _api.Send(HttpMethod.Get, "reports/exchange/custom-report/" + id + "/view-result", _token);
            Assert.EndsWith("Mailbox", (string)ApiFixture.Json(result)["Rows"].Single()["RecipientType"]);
            // The X-Pagination header carries TotalCount 1 but never the rows themselves.
            Assert.Equal(1, (int)JObject.Parse(result.Headers.GetValues("X-Pagination").Single())["TotalCount"]);
            Assert.DoesNotContain("Rows", result.Headers.GetValues("X-Pagination").Single());

            Send(HttpMethod.Delete, "reports/exchange/custom-report/" + id);
            Assert.Empty(Get("reports/exchange/custom-report?ReportType=mailbox")["Items"]);
        }

        [Fact]
        public void BillingIncomeCashFlowAndTaxAreReported()
        {
            var owner = BillingTests.User(_api, 1, null, "owner");
            var customer = WebsitesTests.AddUser(_api, "client", 4, owner.Id);
            // There are two invoices: 100 with tax 20, paid today, and 50 with tax 10, dated 40
            // days ago, due 10 days ago and still unpaid.
            _api.Db.Execute("insert into invoices (owner_id, user_id, invoice_date, due_date, amount, tax_amount, status, paid_date) values " +
                "(@owner, @customer, current_date, current_date + 30, 100, 20, 'paid', current_date), (@owner, @customer, current_date - 40, current_date - 10, 50, 10, 'unpaid', null)",
                new { owner = owner.Id, customer });

            var clients = Get(_api, "reports/billing/" + owner.Id + "/client-invoice-stats", owner.Token);
            // From those rows: 2 invoices, 150 in total, 100 paid and 50 overdue.
            Assert.Equal((2, 150m, 100m, 50m), ((int)clients["InvoiceCount"], (decimal)clients["TotalAmount"], (decimal)clients["PaidAmount"], (decimal)clients["OverdueAmount"]));
            WebsitesTests.AddUser(_api, "idle", 4, owner.Id);
            // With 0 in the route, the owner's children are listed: the customer with 2 invoices
            // and tax 20 + 10 = 30, then the idle user with nothing.
            Assert.Equal(new[] { (2, 30m), (0, 0m) }, Get(_api, "reports/billing/0/child-stats", owner.Token).Select(c => ((int)c["InvoiceCount"], (decimal)c["TaxAmount"])));
            Assert.Equal(50m, (decimal)Get(_api, "reports/billing/" + customer + "/user-stats", owner.Token)["UnpaidAmount"]);
            // Daily income shows only today's 100, while the monthly and weekly sums reach 150.
            // "monthy" is the route as spelled.
            Assert.Equal(new[] { 100m }, Get(_api, "reports/billing/incomestats/daily", owner.Token).Select(s => (decimal)s["Amount"]));
            Assert.Equal(150m, Get(_api, "reports/billing/incomestats/monthy", owner.Token).Sum(s => (decimal)s["Amount"]));
            Assert.Equal(150m, Get(_api, "reports/billing/incomestats/weekly", owner.Token).Sum(s => (decimal)s["Amount"]));
            foreach (var span in new[] { "daily", "monthy", "weekly" })
            {
                // Cash flow counts only the paid 100, whatever the span.
                Assert.Equal(new[] { 100m }, Get(_api, "reports/billing/cashflow/" + span, owner.Token).Select(s => (decimal)s["Amount"]));
            }

            var tax = Get(_api, "reports/billing/user-tax-reports?UserTypes=Customer,Reseller&SortColumn=TaxAmount&SortOrder=desc", owner.Token)["Items"];
            Assert.Equal(new[] { 20m, 10m }, tax.Select(t => (decimal)t["TaxAmount"]));
            Assert.Empty(Get(_api, "reports/billing/user-tax-reports?UserTypes=Reseller", owner.Token)["Items"]);

            // The customer report is empty until billing is enabled for the owner; after that it
            // gives one row, with 150 invoiced and 50 outstanding.
            Assert.Empty(Get(_api, "reports/billing/customer-report", owner.Token)["Items"]);
            _api.Send(HttpMethod.Post, "billing/billing-config/billing-status/enable", owner.Token);
            var report = Get(_api, "reports/billing/customer-report", owner.Token)["Items"].Single();
            Assert.Equal((customer, 150m, 50m), ((int)report["UserId"], (decimal)report["InvoicedAmount"], (decimal)report["OutstandingAmount"]));
        }

        [Fact]
        public void BillingReportFiltersAreSavedListedAndRead()
        {
            var invoices = _api.Db.ExecuteScalar<int>("select report_id from dynamic_reports where report_name = 'invoices'");
            var id = (int)Send(HttpMethod.Post, "reports/billing/filters", new { BillingReportGroupId = invoices, Name = "This year", StartDate = "2025-01-01" });
            // The PUT renames the filter and adds UserTypes; reading it back also joins in the
            // group's report name.
            Send(HttpMethod.Put, "reports/billing/filters/" + id, new { BillingReportGroupId = invoices, Name = "Customers this year", StartDate = "2025-01-01", UserTypes = "Customer" });
            var filter = Get("reports/billing/filters/" + id);
            Assert.Equal(("Customers this year", "invoices", "Customer"), ((string)filter["Name"], (string)filter["ReportName"], (string)filter["UserTypes"]));
            // The search text "customers" matches the name "Customers this year", so the search
            // does not depend on case.
            Assert.Contains(id, Get("reports/billing/filters?SearchText=customers")["Items"].Select(f => (int)f["Id"]));
        }

        [Fact]
        public void UsersWebsitesAreListedToASignedInCallerThatManagesThem()
        {
            var (id, name) = WebsitesTests.Create(_api, _token, "report");
            // A call with no token gets 401 before any listing is made.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "reports/users-websites?pageSize=1000", null).StatusCode);
            var site = Get("reports/users-websites?pageSize=1000")["Items"].Single(w => (int)w["WebsiteId"] == id);
            Assert.Equal((name, "admin"), ((string)site["WebsiteName"], (string)site["UserName"]));
            var customer = BillingTests.User(_api, 4, null, "webcustomer");
            // A customer with role 4 does not see the admin's website.
            Assert.DoesNotContain(id, Get(_api, "reports/users-websites?pageSize=1000", customer.Token)["Items"].Select(w => (int)w["WebsiteId"]));
        }
    }
}
