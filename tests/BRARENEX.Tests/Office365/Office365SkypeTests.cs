/*
 * Drives the Skype settings routes of an organisation and of one of its users through the HTTP
 * API, reading each value back. Each test makes its own organisation with O365.AddOrganization
 * under a name of its own, and unwraps each answer's Data with O365.Data. The organisation test
 * writes privacy, meeting, push notification and federation settings. It then runs the allowed and
 * blocked federated domain lists through add, duplicate add, list, remove and second remove. The
 * user test sets the audio/video status and eight named policies, then checks them in the combined
 * skype details.
 */
namespace BRARENEX.Tests.Office365
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using Xunit;

    [Collection("api")]
    public class Office365SkypeTests
    {
        private readonly ApiFixture _api;

        public Office365SkypeTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void OrganisationSettingsAndFederatedDomainsAreKeptBySkypeOnline()
        {
            var token = _api.SignIn();
            var url = "office365/organizations/" + O365.AddOrganization(_api, token, "skypeorg") + "/";
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "skype-privacy", token, new { EnablePrivacyMode = true }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "skype-meeting", token, new { DesignateAsPresenter = "Company" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "skype-push-notification-config", token, new { EnableApplePushNotificationService = true }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "skype-federation", token, new { AllowFederatedUsers = true }).StatusCode);
            // Each value is read back through its own single-setting route, except federation,
            // which is checked under Federation in the combined skype details.
            Assert.True((bool)O365.Data(_api.Send(HttpMethod.Get, url + "skype-privacy", token))[0]["EnablePrivacyMode"]);
            Assert.Equal("Company", (string)O365.Data(_api.Send(HttpMethod.Get, url + "skype-meeting", token))[0]["DesignateAsPresenter"]);
            Assert.True((bool)O365.Data(_api.Send(HttpMethod.Get, url + "skype-push-notification-config", token))[0]["EnableApplePushNotificationService"]);
            var details = O365.Data(_api.Send(HttpMethod.Get, url + "skype", token))[0];
            Assert.True((bool)details["Federation"]["AllowFederatedUsers"]);
            // The user-policies list of the organisation offers VoiceStandard among its voice
            // policies; this test only reads it.
            Assert.Contains("VoiceStandard", O365.Data(_api.Send(HttpMethod.Get, url + "user-policies", token))[0]["Policies"]["voice"].Select(p => (string)p));

            // Both lists follow the same rules: adding a domain already listed gives BadRequest,
            // the list then holds exactly one entry, and deleting a domain no longer listed gives
            // NotFound.
            foreach (var list in new[] { "allowed-domains", "blocked-domains" })
            {
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "skype-federation/" + list, token, new { Domain = "partner.example" }).StatusCode);
                Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, url + "skype-federation/" + list, token, new { Domain = "partner.example" }).StatusCode);
                Assert.Equal("partner.example", (string)O365.Data(_api.Send(HttpMethod.Get, url + "skype-federation/" + list, token)).Single()["Domain"]);
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, url + "skype-federation/" + list, token, new { Domain = "partner.example" }).StatusCode);
                Assert.Empty(O365.Data(_api.Send(HttpMethod.Get, url + "skype-federation/" + list, token)));
                Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Delete, url + "skype-federation/" + list, token, new { Domain = "partner.example" }).StatusCode);
            }
        }

        [Fact]
        public void UserAudioVideoAndPoliciesAreKeptBySkypeOnline()
        {
            var token = _api.SignIn();
            var organizationId = O365.AddOrganization(_api, token, "skypeusers");
            // The user row goes straight into o365_users rather than through the users route; the
            // returning clause hands back its id for the route below.
            var userId = _api.Db.ExecuteScalar<int>("insert into o365_users (organization_id, display_name, primary_email_address) values (@organizationId, 'Jo', " +
                "'jo@skypeusers.onmicrosoft.com') returning o365_user_id", new { organizationId });
            var url = "office365/" + organizationId + "/users/" + userId + "/";
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + "audio-video-status", token, new { AudioVideoDisabled = true }).StatusCode);
            // The auth type comes back as given in the query string, 2 here, next to the stored
            // AudioVideoDisabled flag.
            var audioVideo = O365.Data(_api.Send(HttpMethod.Get, url + "audio-video-status?SkypeOnlineUserAuthType=2", token))[0];
            Assert.True((bool)audioVideo["AudioVideoDisabled"]);
            Assert.Equal(2, (int)audioVideo["SkypeOnlineUserAuthType"]);

            // Each name maps to a route named name + "-policy"; all eight are set to Global, which
            // the count of 8 at the end relies on.
            var policies = new[] { "voice", "dialplan", "conferencing", "external-access", "archiving", "location", "client", "mobility" };
            foreach (var policy in policies)
            {
                Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, url + policy + "-policy", token, new { PolicyName = "Global" }).StatusCode);
            }

            // An unknown policy name is refused, and the voice policy stays Global, so the final
            // count is still 8.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Send(HttpMethod.Put, url + "voice-policy", token, new { PolicyName = "NoSuchPolicy" }).StatusCode);
            var details = O365.Data(_api.Send(HttpMethod.Get, url + "skype", token))[0];
            // The SIP address is "sip:" followed by the user's primary email address.
            Assert.Equal("sip:jo@skypeusers.onmicrosoft.com", (string)details["SipAddress"]);
            // Policies is a JSON object, so each child is a JProperty whose Value is the policy
            // name; all eight must read Global.
            Assert.Equal(8, details["Policies"].Count(p => (string)((Newtonsoft.Json.Linq.JProperty)p).Value == "Global"));
        }
    }
}
