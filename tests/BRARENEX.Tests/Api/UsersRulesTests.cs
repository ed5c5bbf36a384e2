/*
 * Drives the panel-users endpoints through the shared ApiFixture to pin the refusals those jobs
 * rely on. It checks each answer's status, error code or message header and, where a refusal must
 * not write, the database afterwards. Each test creates its own users through
 * UsersTests.CreateClient and signs in either as the seeded admin or as one of those users. The
 * fixture and its database are shared by every class in the "api" collection, so names are
 * distinct and the assertions look only at rows the test made itself.
 */
namespace BRARENEX.Tests.Api
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Common.Constants;
    using Xunit;

    /// <summary>
    /// The rules the panel-users jobs rest on: ownership, the password-reset hash, the login-name check, the creation refusals.
    /// </summary>
    [Collection("api")]
    public class UsersRulesTests
    {
        /// <summary>
        /// One fixture instance, built once for the whole "api" collection and handed to this
        /// constructor by xUnit for every test.
        /// </summary>
        private readonly ApiFixture _api;

        public UsersRulesTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void ACallerManagesOnlyItselfAndTheUsersItOwns()
        {
            var admin = _api.SignIn();
            // Both clients are created by the admin, so neither owns the other; owner-a then signs
            // in and is the caller checked against owner-b's data.
            var ownId = UsersTests.CreateClient(_api, admin, "owner-a");
            var otherId = UsersTests.CreateClient(_api, admin, "owner-b");
            // owner-b's billing profile id is read straight from the database, because the refused
            // calls below need a real profile that belongs to someone else.
            var otherProfile = _api.Db.ExecuteScalar<int>("select billing_profile_id from billing_profiles where user_id = @otherId", new { otherId });
            var caller = _api.SignIn("owner-a", UsersTests.Password);

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "panel-users/" + ownId + "/general-profile", caller).StatusCode);
            // The list answered to owner-a holds exactly its own id, even though the shared
            // database holds many other users.
            Assert.Equal(new[] { ownId }, ApiFixture.Json(_api.Send(HttpMethod.Get, "panel-users", caller)).Select(u => (int)u["UserId"]));
            // An id with no user answers 404, while an existing user the caller does not own
            // answers 401 below, so the two cases stay apart.
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, "panel-users/999999/general-profile", caller).StatusCode);
            // Every read and write on owner-b's user record and billing profile is sent, and each
            // one must be refused with 401.
            foreach (var refused in new[]
            {
                _api.Send(HttpMethod.Get, "panel-users/" + otherId + "/general-profile", caller),
                _api.Send(HttpMethod.Put, "panel-users/" + otherId + "/general-profile", caller, new { FirstName = "Mine" }),
                _api.Send(HttpMethod.Put, "panel-users/" + otherId + "/change-password", caller, new { NewPassword = "Taken#1" }),
                _api.Send(HttpMethod.Put, "panel-users/" + otherId + "/disable", caller, new { Notes = "x" }),
                _api.Send(HttpMethod.Delete, "panel-users/" + otherId, caller),
                _api.Send(HttpMethod.Get, "panel-users/" + otherId + "/billing-detail", caller),
                _api.Send(HttpMethod.Get, "panel-users/billing-profiles/" + otherProfile, caller),
                _api.Send(HttpMethod.Delete, "panel-users/billing-profiles/" + otherProfile, caller),
            })
            {
                Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            }

            // Activating someone else's profile is refused in a different form: status 400, with
            // error code 401 inside the JSON body.
            var activate = _api.Send(HttpMethod.Put, "panel-users/billing-profiles/" + otherProfile + "/activate", caller);
            Assert.Equal((HttpStatusCode.BadRequest, 401), (activate.StatusCode, (int)ApiFixture.Json(activate)["ErrorCode"]));
            // owner-b's status_id is still 1, so the refused disable above changed nothing.
            Assert.Equal(1, _api.Db.ExecuteScalar<int>("select status_id from users where user_id = @otherId", new { otherId }));
        }

        [Fact]
        public void APasswordResetHashExpiresAndRepeatedRequestsAreRefused()
        {
            UsersTests.CreateClient(_api, _api.SignIn(), "hashme");
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "panel-users/passwords/hashme@example.test/request").StatusCode);
            // A second request for the same user, by user name while the first hash is still live,
            // is refused with 400 and SpamProcessDetected in the request-message header.
            var spam = _api.Send(HttpMethod.Get, "panel-users/passwords/hashme/request");
            Assert.Equal((HttpStatusCode.BadRequest, ErrorMessages.SpamProcessDetected), (spam.StatusCode, spam.Headers.GetValues(CommonConstants.RequestMessage).Single()));

            // Moves the hash's created_date back 31 minutes, one past the 30-minute ActiveDuration
            // asserted in ResetsAPasswordByMail, and returns its uuid for the confirm calls.
            var uuid = _api.Db.ExecuteScalar<string>(
                "update confirmation_hashes set created_date = now() - interval '31 minutes' where user_id = (select user_id from users where user_name = 'hashme') returning uuid");
            var expired = _api.Send(HttpMethod.Get, "panel-users/passwords/" + uuid + "/confirm");
            Assert.Equal((HttpStatusCode.NotFound, ErrorMessages.PasswordExpiry), (expired.StatusCode, expired.Headers.GetValues(CommonConstants.ReasonPhrase).Single()));
            // The first confirm of the expired hash answered PasswordExpiry; this second one
            // answers UuidNotExist, so the expired hash was removed.
            var gone = _api.Send(HttpMethod.Get, "panel-users/passwords/" + uuid + "/confirm");
            Assert.Equal((HttpStatusCode.NotFound, ErrorMessages.UuidNotExist), (gone.StatusCode, gone.Headers.GetValues(CommonConstants.ReasonPhrase).Single()));
            // With the hash gone, a fresh request is no longer treated as spam.
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Get, "panel-users/passwords/hashme/request").StatusCode);
        }

        [Fact]
        public void APasswordResetIsRefusedForUnknownAndDisabledUsers()
        {
            var admin = _api.SignIn();
            var userId = UsersTests.CreateClient(_api, admin, "disabledme");
            // The disable answer is not checked here, but the disabled-user refusal below depends
            // on it.
            _api.Send(HttpMethod.Put, "panel-users/" + userId + "/disable", admin, new { Notes = "x" });

            var unknown = _api.Send(HttpMethod.Get, "panel-users/passwords/nobody-at-all/request");
            Assert.Equal((HttpStatusCode.NotFound, ErrorMessages.UserNameOrEmailNotFound), (unknown.StatusCode, unknown.Headers.GetValues(CommonConstants.ReasonPhrase).Single()));
            var disabled = _api.Send(HttpMethod.Get, "panel-users/passwords/disabledme/request");
            // A disabled user gets 400 with error code 3276 in the body, unlike the 404 for an
            // unknown name.
            Assert.Equal((HttpStatusCode.BadRequest, 3276), (disabled.StatusCode, (int)ApiFixture.Json(disabled)["ErrorCode"]));
        }

        [Fact]
        public void ALoginNameInUseAnswers409WhateverItsCaseAndTrailingSpaces()
        {
            var admin = _api.SignIn();
            // "%20%20" adds two trailing spaces to the upper-case name, so the check must ignore
            // both case and trailing spaces to find the seeded admin.
            foreach (var name in new[] { "admin", "ADMIN%20%20" })
            {
                var response = _api.Send(HttpMethod.Get, "panel-users/user-names/" + name, admin);
                // A taken name answers 409 with the body text false; a free name answers true, as
                // UsersTests shows.
                Assert.Equal((HttpStatusCode.Conflict, "false"), (response.StatusCode, response.Content.ReadAsStringAsync().Result));
            }
        }

        [Fact]
        public void UserCreationIsRefusedWithoutWhatTheRoleTierAndCallerNeed()
        {
            var admin = _api.SignIn();
            // The reseller is created with role 3 and signs in with the shared test password; it
            // is the caller of the last refusal.
            UsersTests.CreateClient(_api, admin, "reseller", 3);
            var reseller = _api.SignIn("reseller", UsersTests.Password);
            // Each row pairs a caller, a body that lacks something its role, tier or caller needs,
            // and the exact Message text, which is compared character for character.
            var refusals = new[]
            {
                (admin, (object)new { UserName = "mn1", RoleId = 7, Config = new { TierId = 1, SubscriberPerId = 1 } }, "Parnter required to create M/N user"),
                (admin, new { UserName = "mn2", RoleId = 7, PartnerId = 5 }, "Subscriber Per is Required to create M/N User"),
                (admin, new { UserName = "fin", RoleId = 8, Config = new { TierId = 1 } }, "Billing config required to create a client of type finance"),
                (admin, new { UserName = "tier0", RoleId = 4, Config = new { TierId = 0 } }, AccountProvisioningConstants.RequiredTierID),
                (reseller, new { UserName = "noorg", RoleId = 4, Config = new { TierId = 1 } }, "Organization is Required to Create a Client"),
            };
            foreach (var (token, body, message) in refusals)
            {
                var response = _api.Send(HttpMethod.Post, "panel-users", token, body);
                // These refusals come back as 500, with the reason in the Message field of the
                // JSON body.
                Assert.Equal((HttpStatusCode.InternalServerError, message), (response.StatusCode, (string)ApiFixture.Json(response)["Message"]));
            }

            // "Reseller" differs from the existing "reseller" only in case, yet it still answers
            // 409 with ConflictErrorMessage.
            var taken = _api.Send(HttpMethod.Post, "panel-users", admin, new { UserName = "Reseller", Password = "x", RoleId = 4, Config = new { TierId = 1 } });
            Assert.Equal((HttpStatusCode.Conflict, Constants.ConflictErrorMessage), (taken.StatusCode, (string)ApiFixture.Json(taken)["Message"]));
            // None of the refused names reached the users table.
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from users where user_name in ('mn1', 'mn2', 'fin', 'tier0', 'noorg')"));
        }
    }
}
