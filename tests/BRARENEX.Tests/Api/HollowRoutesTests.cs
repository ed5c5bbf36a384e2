/*
 * Checks that routes whose actions do no work still run the whole pipeline: 401 without a token,
 * 404 for id 0, and 400 for a PUT without a body.
 */
namespace BRARENEX.Tests.Api
{
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class HollowRoutesTests
    {
        private readonly ApiFixture _api;

        public HollowRoutesTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void HollowRouteRunsThePipeline()
        {
            var token = _api.SignIn();
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "websites/1/sitepro").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "websites/0/sitepro", token).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, "server-info/system-services/start", token).StatusCode);
        }
    }
}
