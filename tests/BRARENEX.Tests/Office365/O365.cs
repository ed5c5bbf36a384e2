/*
 * Helpers shared by the Office 365 tests. `AddOrganization` posts a new organisation for the
 * signed-in administrator and returns its number. `Data` unwraps an answer's "Data" envelope.
 * `LastJob` reads back the config of the newest background job the API queued.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Net;
    using System.Net.Http;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// What the Office 365 tests share: a new organisation of the administrator, the data of an answer, the last queued job.
    /// </summary>
    internal static class O365
    {
        public static int AddOrganization(ApiFixture api, string token, string systemName)
        {
            var added = api.Send(HttpMethod.Post, "office365/organizations", token,
                new { SystemName = systemName, CompanyName = systemName + " Ltd", AdminUsername = "admin", AdminPassword = "Secret@1", DefaultTargetAddress = "info" });
            Assert.Equal(HttpStatusCode.OK, added.StatusCode);
            // The `OrgNumber` returned here serves as the organisation id in later routes and as
            // its `CustomerDetailId`.
            return (int)Data(added)["OrgNumber"];
        }

        public static JToken Data(HttpResponseMessage response)
        {
            return ApiFixture.Json(response)["Data"];
        }

        public static JObject LastJob(ApiFixture api, string jobType, int customerDetailId)
        {
            // Sorting by `job_id` descending with limit 1 picks the newest job of that type for
            // the customer. With no such job the scalar is null, and `JObject.Parse` throws.
            return JObject.Parse(api.Db.ExecuteScalar<string>("select config from background_jobs where job_type = @jobType and customer_detail_id = @customerDetailId " +
                "order by job_id desc limit 1", new { jobType, customerDetailId }));
        }
    }
}
