/*
 * Takes one Office 365 user through its life via the HTTP API: add, search, details, licence
 * assignment and removal, password change and delete. Each write is checked through the payload of
 * the latest background job of the matching type, read with O365.LastJob, not only through the
 * answer. The user id comes from the add answer's ObjectId, and every later route is built from
 * it.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class Office365UsersTests
    {
        private readonly ApiFixture _api;

        public Office365UsersTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void UserIsAddedListedLicensedGivenAPasswordAndDeletedThroughProvisioningJobs()
        {
            var token = _api.SignIn();
            var organizationId = O365.AddOrganization(_api, token, "usersorg");
            var added = _api.Send(HttpMethod.Post, "office365/" + organizationId + "/users", token, new
            {
                CustomerDetailId = organizationId, DisplayName = "Kim Ray", FirstName = "Kim", PrimaryEmailAddress = "kim@usersorg.onmicrosoft.com", Password = "Start@123",
                AssignedLicense = new[] { "O365_BUSINESS_PREMIUM" }, LicensingPlans = new[] { "EXCHANGE_S_STANDARD" }
            });
            // The add job lists users by id as strings, passes the mailbox plan and puts the
            // primary address in AdditionalInfo. It takes the organisation's default domain as
            // DefaultDomainName.
            var userId = (int)O365.Data(added)["ObjectId"];
            var job = O365.LastJob(_api, "AddUserOffice365", organizationId);
            Assert.Equal(new[] { userId.ToString() }, job["AddUser"]["Users"].Select(u => (string)u));
            Assert.Equal("EXCHANGE_S_STANDARD", (string)job["AddUser"]["LicenseMailboxPlans"].Single());
            Assert.Equal("kim@usersorg.onmicrosoft.com", (string)job["AddUser"]["AdditionalInfo"]);
            Assert.Equal("usersorg.onmicrosoft.com", (string)job["DefaultDomainName"]);

            var users = O365.Data(_api.Send(HttpMethod.Get, "office365/" + organizationId + "/users?DisplayName=kim&StartNumber=0", token))[0]["UsersList"];
            Assert.Equal(userId, (int)users.Single()["UserId"]);
            var details = O365.Data(_api.Send(HttpMethod.Get, "office365/users/" + userId, token))[0];
            // The new user reads as Pending, and its Password comes back null even though one was
            // given at add.
            Assert.Equal("Pending", (string)details["Status"]);
            Assert.Null((string)details["Password"]);

            var licenses = "office365/" + organizationId + "/users/" + userId + "/licenses";
            // Each licence change queues an O365UserLicenseEdit job. The removal job's Config
            // holds the removed licence under DeativatedLicense, with the organisation admin's
            // address as AdditionalInfo and the provisioning server's FQDN.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, licenses, token, new { AssignedLicense = new[] { "ENTERPRISEPACK" } }).StatusCode);
            Assert.Equal("ENTERPRISEPACK", (string)O365.LastJob(_api, "O365UserLicenseEdit", organizationId)["Config"]["AssignedLicense"][0]);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, licenses, token, new { DeActivatedLicense = new[] { "O365_BUSINESS_PREMIUM" } }).StatusCode);
            var removal = O365.LastJob(_api, "O365UserLicenseEdit", organizationId);
            Assert.Equal("O365_BUSINESS_PREMIUM", (string)removal["Config"]["DeativatedLicense"][0]);
            Assert.Equal("admin@usersorg.onmicrosoft.com", (string)removal["AdditionalInfo"]);
            Assert.Equal("o365-exchange-01.localhost", (string)removal["ProvisioningServerFqdn"]);

            // ForceChange in the request arrives as ForceChangePasswordOnNextLogon in the
            // ChangePassword job, which is addressed by the user's primary email address.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "office365/" + organizationId + "/users/" + userId + "/password", token,
                new { Password = "Next@123", ForceChange = true }).StatusCode);
            var password = O365.LastJob(_api, "ChangePassword", organizationId)["Config"];
            Assert.Equal("kim@usersorg.onmicrosoft.com", (string)password["PrimaryEmailAddress"]);
            Assert.True((bool)password["ForceChangePasswordOnNextLogon"]);

            // Delete answers with a message and queues RemoveUserOffice365 for the id, after which
            // the details route answers NotFound.
            var deleted = _api.Send(HttpMethod.Delete, "office365/" + organizationId + "/users/" + userId, token);
            Assert.Equal("User deleted successfully.", (string)ApiFixture.Json(deleted)["Message"]);
            Assert.Equal(userId.ToString(), (string)O365.LastJob(_api, "RemoveUserOffice365", organizationId)["Config"]["Users"][0]);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "office365/users/" + userId, token).StatusCode);
        }
    }
}
