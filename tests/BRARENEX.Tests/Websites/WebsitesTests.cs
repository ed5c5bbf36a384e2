namespace BRARENEX.Tests.Websites
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// One test per website job, through the pipeline, the database and the web-server stand-in.
    /// </summary>
    [Collection("api")]
    public class WebsitesTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public WebsitesTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
        }

        /// <summary>
        /// Creates a website named after the prefix (unique per call) as the administrator; its id and name.
        /// </summary>
        internal static (int Id, string Name) Create(ApiFixture api, string token, string prefix, object extra = null)
        {
            var name = prefix + Guid.NewGuid().ToString("N").Substring(0, 6) + ".example";
            var body = JObject.FromObject(new { WebsiteName = name, Username = "u" + name.Substring(0, 10).Replace(".", string.Empty), Password = "Site@Pass1", ConfirmPassword = "Site@Pass1", ServerName = "web-01", ProvisioningPlatformTypeId = 1, ServiceId = 1 });
            if (extra != null)
            {
                body.Merge(JObject.FromObject(extra));
            }

            var created = api.Send(HttpMethod.Post, "websites", token, body);
            Assert.Equal(HttpStatusCode.OK, created.StatusCode);
            return ((int)ApiFixture.Json(created)["Result"]["Website"]["WebsiteId"], name);
        }

        private HttpResponseMessage Send(HttpMethod method, string url, object body = null)
        {
            return _api.Send(method, url, _token, body);
        }

        [Fact]
        public void WebsiteIsCreatedListedAndLookedUp()
        {
            var (id, name) = Create(_api, _token, "list");
            var list = ApiFixture.Json(Send(HttpMethod.Get, "websites?WebsiteName=" + name));
            Assert.Equal(id, (int)list.Single()["WebsiteId"]);
            var details = ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id));
            Assert.Equal(name, (string)details["Website"]["PrimaryUrl"]);
            Assert.Equal("web-01", (string)details["Server"]["ServerName"]);
            Assert.True((bool)details["Status"]["IsDone"]);
            Assert.Equal(name, (string)ApiFixture.Json(Send(HttpMethod.Get, "websites/" + id + "/basic-details"))["Website"]["WebsiteName"]);
        }
    }
}
