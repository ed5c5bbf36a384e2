/*
 * Covers the token lifecycle over auth-tokens: sign-in, reading and revoking a token, and the
 * one-time password step for users with two-factor sign-in enabled. The OTP test seeds its own
 * user with a hash from TokenTransaction.HashPassword, reads the code from the last mail the
 * fixture captured, and moves the expiry into the past in the database.
 */
namespace BRARENEX.Tests.Api
{
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using BRARENEX.Workflow.Apis.Transactions;
    using Xunit;

    [Collection("api")]
    public class TokenTests
    {
        private readonly ApiFixture _api;

        public TokenTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void SignInReadAndRevokeToken()
        {
            var token = _api.SignIn();
            Assert.False(string.IsNullOrEmpty(token));
            // A wrong password makes SignIn return null instead of a token.
            Assert.Null(_api.SignIn(password: "wrong"));

            var details = _api.Send(HttpMethod.Get, "auth-tokens?token=" + token, token);
            Assert.Equal(HttpStatusCode.OK, details.StatusCode);
            Assert.Equal("admin", (string)ApiFixture.Json(details)["UserName"]);
            // An unknown token answers 404, even when the caller's own token is valid.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "auth-tokens?token=unknown", token).StatusCode);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, "auth-tokens?token=" + token, token).StatusCode);
            // Once revoked by the DELETE, the token is refused everywhere.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "platforms", token).StatusCode);
        }

        [Fact]
        public void OneTimePasswordGatesTheTokenUntilChecked()
        {
            // A user with two_factor_enabled set, so a token issued to this user needs the OTP
            // step.
            _api.Db.Execute(
                "insert into users (user_name, email, password_hash, role_id, two_factor_enabled) values ('otpuser', 'otp@example.test', @hash, 4, true)",
                new { hash = TokenTransaction.HashPassword("Secret#1") });
            var token = _api.SignIn("otpuser", "Secret#1");
            // The token is issued but refused until the OTP is checked.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "platforms", token).StatusCode);

            var wrong = _api.Send(HttpMethod.Put, "auth-tokens?authToken=" + token + "&otp=wrong");
            Assert.Equal("false", wrong.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Get, "platforms", token).StatusCode);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, "auth-tokens/resend-otp?authToken=" + token).StatusCode);
            // The six-digit code is taken from the text of the mail sent by resend-otp.
            var otp = Regex.Match(_api.LastMailTo("otp@example.test"), @"password is (\d{6})").Groups[1].Value;
            Assert.Equal("false", _api.Send(HttpMethod.Put, "auth-tokens?authToken=" + token + "&otp=" + otp).Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "platforms", token).StatusCode);

            // Moves the OTP expiry one minute into the past; the same code then gets the body
            // "true".
            _api.Db.Execute("update tokens set otp_expiry_date = now() - interval '1 minute' where token = @token", new { token });
            Assert.Equal("true", _api.Send(HttpMethod.Put, "auth-tokens?authToken=" + token + "&otp=" + otp).Content.ReadAsStringAsync().Result);
        }
    }
}
