/*
 * Checks the API's filter pipeline: token validation, anonymous actions, model validation,
 * auditing and the defaulter check. PipelineTestsController is declared here and answers under
 * pipeline-tests, so Audit and AllowDefaulter can be tried on actions made for these tests.
 * ValidateRights on the class puts every action behind a token. The tests read the effects back
 * from the tokens, users and audit_logs tables.
 */
namespace BRARENEX.Tests.Api
{
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Workflow.Apis.Attributes.Filters;
    using BRARENEX.Workflow.Apis.Controllers;
    using Xunit;

    /// <summary>
    /// A controller of the tests' own, to put the filters on actions that no joined controller has yet.
    /// </summary>
    [RoutePrefix("pipeline-tests")]
    [ValidateRights]
    public class PipelineTestsController : BaseController
    {
        /// <summary>
        /// The request body bound by both POST actions; the audit paths below point into it.
        /// </summary>
        public class Input
        {
            public int Id { get; set; }

            public string Name { get; set; }
        }

        /// <summary>
        /// The record-id path is written in upper case yet resolves to Id 42, so path lookup
        /// ignores case. The name list ends with a property Input does not have, and record_name is
        /// still "web01".
        /// </summary>
        [Route(""), HttpPost, Audit("Tests", "Save", "INPUT.id", new object[] { "input.name", "input.Missing" })]
        public HttpResponseMessage Save(Input input) => Request.CreateResponse(HttpStatusCode.OK, UserDetail.UserId);

        /// <summary>
        /// "recordId" matches no argument and no names are given; the audit row then gets empty
        /// strings.
        /// </summary>
        [Route("unresolved"), HttpPost, Audit("Tests", "Unresolved", "recordId", null)]
        public HttpResponseMessage Unresolved(Input input) => Request.CreateResponse(HttpStatusCode.OK);

        /// <summary>
        /// No AllowDefaulter here, so a defaulter is refused with 403.
        /// </summary>
        [Route("paid"), HttpGet]
        public HttpResponseMessage Paid() => Request.CreateResponse(HttpStatusCode.OK);

        [Route("dues"), HttpGet, AllowDefaulter]
        public HttpResponseMessage Dues() => Request.CreateResponse(HttpStatusCode.OK);
    }

    [Collection("api")]
    public class PipelineTests
    {
        private readonly ApiFixture _api;

        public PipelineTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void ValidateRightsRefusesMissingUnknownAndRevokedTokens()
        {
            // Three refusals: no token, an unknown token, and a token revoked directly in the
            // database.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "platforms").StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "platforms", "not-a-token").StatusCode);
            var token = _api.SignIn();
            _api.Db.Execute("update tokens set is_revoked = true where token = @token", new { token });
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "platforms", token).StatusCode);
        }

        [Fact]
        public void AllowAnonymousActionGetsTheCallerWhenATokenComes()
        {
            var token = _api.SignIn();
            // auth-tokens accepts calls without a token, but when one comes the caller is
            // resolved: UserId is 1 and no new Token is issued.
            var again = _api.Send(HttpMethod.Post, "auth-tokens", token, new { UserName = "admin", Password = ApiFixture.AdminPassword });
            Assert.Equal(HttpStatusCode.OK, again.StatusCode);
            Assert.Equal(1, (int)ApiFixture.Json(again)["UserId"]);
            Assert.Null(ApiFixture.Json(again)["Token"]);
        }

        [Fact]
        public void ValidateModelRefusesAnInvalidOrMissingBody()
        {
            // A body missing Password is refused with 400, and so is no body at all.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Post, "auth-tokens", body: new { UserName = "admin" }).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Post, "auth-tokens").StatusCode);
        }

        [Fact]
        public void AuditWritesTheResolvedIdAndNameAndLogsUnresolvedPathsAsEmpty()
        {
            var token = _api.SignIn();
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "pipeline-tests", token, new { Id = 42, Name = "web01" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Post, "pipeline-tests/unresolved", token, new { Id = 7 }).StatusCode);

            // The tuple is filled by column order.
            var saved = _api.Db.QueryFirstOrDefault<(string, string, int)>("select record_id, record_name, api_user_id from audit_logs where action = 'Save'");
            Assert.Equal(("42", "web01", 1), saved);
            var unresolved = _api.Db.QueryFirstOrDefault<(string, string, int)>("select record_id, record_name, status_code from audit_logs where action = 'Unresolved'");
            // The row is written with status 200 even though neither path resolved.
            Assert.Equal(("", "", 200), unresolved);
        }

        [Fact]
        public void DefaulterIsRefusedUnlessTheActionAllowsDefaulters()
        {
            var token = _api.SignIn();
            // Makes the admin (user 1) a defaulter; the finally block clears the flag again so
            // other tests in the shared database are not refused.
            _api.Db.Execute("update users set is_defaulter = true where user_id = 1");
            try
            {
                Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Get, "pipeline-tests/paid", token).StatusCode);
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "pipeline-tests/dues", token).StatusCode);
            }
            finally
            {
                _api.Db.Execute("update users set is_defaulter = false where user_id = 1");
            }
        }
    }
}
