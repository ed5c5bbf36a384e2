/*
 * Tests the MAC address pool routes: add, read, search, delete and refusal of bad input. For each
 * refused add, the body of the 400 response must equal the message MacAddressValidator itself
 * gives for the same DTO, so the route and the validator cannot drift apart. The database is
 * checked to confirm that refused addresses were never stored.
 */
namespace BRARENEX.Tests.Api
{
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Workflow.Apis.DtoValidators;
    using BRARENEX.Workflow.Apis.Models.Virtualization;
    using Xunit;

    [Collection("api")]
    public class MacAddressTests
    {
        /// <summary>
        /// Base route for every request in this class.
        /// </summary>
        private const string Pool = "virtualization/mac-addresses";

        private readonly ApiFixture _api;

        public MacAddressTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void MacAddressIsAddedReadListedAndDeleted()
        {
            var token = _api.SignIn();
            var added = _api.Send(HttpMethod.Post, Pool, token, new { MacAddress = "00:15:5d:0a:0b:0c" });
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            var id = (int)ApiFixture.Json(added)["MacAddressId"];
            // The address is stored in one form: colons become dashes and hex digits upper case,
            // so "00:15:5d:0a:0b:0c" reads back as "00-15-5D-0A-0B-0C".
            Assert.Equal("00-15-5D-0A-0B-0C", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, Pool + "/" + id, token))["MacAddress"]);
            // The colon fragment "5d:0a" still matches the stored "5D-0A", so the search filter is
            // compared in the same form.
            var found = ApiFixture.Json(_api.Send(HttpMethod.Get, Pool + "?MacAddress=5d:0a&CurrentPage=1&PageSize=10", token));
            Assert.Equal(1, (int)found["TotalRecords"]);
            // The same address without separators counts as a duplicate and is refused with 409.
            Assert.Equal(HttpStatusCode.Conflict, _api.Send(HttpMethod.Post, Pool, token, new { MacAddress = "00155D0A0B0C" }).StatusCode);

            Assert.Equal(HttpStatusCode.NoContent, _api.Send(HttpMethod.Delete, Pool + "/" + id, token).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, Pool + "/" + id, token).StatusCode);
            // A second delete of the same id answers 404.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Delete, Pool + "/" + id, token).StatusCode);
        }

        [Fact]
        public void MacAddressValidatorRefusesBadInput()
        {
            var token = _api.SignIn();
            // Three inputs that the validator refuses: an empty string, mixed separators, and an
            // address that is well formed.
            foreach (var bad in new[] { "", "00-15:5D-0A-0B-0C", "01-00-5E-00-00-01" })
            {
                var refused = _api.Send(HttpMethod.Post, Pool, token, new { MacAddress = bad });
                Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
                // The refusal body is a JSON string, so it is cast to string before comparing.
                Assert.Equal(MacAddressValidator.AddValidation(new MacAddressDto { MacAddress = bad }), (string)ApiFixture.Json(refused));
            }

            // CurrentPage 0 is refused, as is a filter with non-hex characters.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Get, Pool + "?CurrentPage=0&PageSize=10", token).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Get, Pool + "?MacAddress=zz&CurrentPage=1", token).StatusCode);
            // Confirms that the refused address never reached the table.
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from mac_addresses where mac_address like '01-00-5E%'"));

            // Ids below 1 never pass the routes' constraint; the validator refuses them itself.
            Assert.NotEqual("", MacAddressValidator.DeleteValidation(0));
            Assert.NotEqual("", MacAddressValidator.GetMacAddressDetailValidation(-1));
        }
    }
}
