/*
 * Issues and checks API tokens. GenerateToken checks the password hash and active status, then
 * stores a random token with an expiry. For two-factor users in an OTP flow it also stores a
 * six-digit code, which may be mailed. A token works through GetUserByToken only while it is
 * unrevoked and unexpired and either has no code or has its code verified by CheckIsOTP. ResendOTP
 * replaces the code and clears the verification.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using BRARENEX.Workflow.Apis.Controllers;
    using BRARENEX.Workflow.Apis.Models.Token;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// API tokens over the tokens table; one-time passwords go out by mail.
    /// </summary>
    public class TokenTransaction : ServicesBaseTransaction, ITokenTransaction
    {
        private const int ActiveStatusId = 1;
        private const int OtpByEmail = 1;
        private const int OtpLifeMinutes = 10;

        /// <summary>
        /// is_otp_required stays true from issue until CheckIsOTP marks the code verified.
        /// </summary>
        private const string TokenColumns = "t.token, t.user_id, u.user_name, t.created_date, t.expiry_date, t.is_revoked, (t.otp is not null and not t.otp_verified) as is_otp_required";

        private class UserLogin : UserDetailDto
        {
            public string PasswordHash { get; set; }

            public bool TwoFactorEnabled { get; set; }
        }

        /// <inheritdoc />
        public int EmailCount(string email)
        {
            return Db.ExecuteScalar<int>("select count(*) from users where lower(email) = lower(@email)", new { email });
        }

        /// <inheritdoc />
        public void ChangeUserName(int emailCount, string email)
        {
            // The user name changes only when exactly one user has this email.
            if (emailCount != 1)
            {
                return;
            }

            // Skipped when any user already has the email as user name, ignoring case, so user
            // names stay distinct.
            Db.Execute(
                "update users set user_name = @email where lower(email) = lower(@email) and not exists (select 1 from users o where lower(o.user_name) = lower(@email))",
                new { email });
        }

        /// <inheritdoc />
        public TokenDto GenerateToken(string userName, string password, int expiryTimeInHours, bool isImpersonation, bool isValidOtpFlow, int settingLevel, int otpEmail, BaseController controller, bool isStockImage)
        {
            var user = Db.QueryFirstOrDefault<UserLogin>(
                "select user_id, user_name, email, role_id, org_id, status_id, password_hash, two_factor_enabled from users where lower(user_name) = lower(@userName)",
                new { userName });
            // An unknown user and a wrong password get the same message.
            if (user == null || user.PasswordHash != HashPassword(password))
            {
                return new TokenDto { UserName = userName, Message = "Invalid user name or password." };
            }

            if (user.StatusId != ActiveStatusId)
            {
                return new TokenDto { UserName = userName, Message = "The user is not active." };
            }

            // A non-positive request falls back to the TokenExpiryHours setting, or 24 when it is
            // absent; a non-numeric setting makes int.Parse throw.
            var hours = expiryTimeInHours > 0 ? expiryTimeInHours : int.Parse(ConfigurationManager.AppSettings["TokenExpiryHours"] ?? "24");
            // A code is made only when the flow asks for one and the user has two-factor enabled.
            // Otherwise otp stays null and the token needs no verification.
            var otp = isValidOtpFlow && user.TwoFactorEnabled ? NewOtp() : null;
            var token = Guid.NewGuid().ToString("N");
            Db.Execute(
                "insert into tokens (token, user_id, created_date, expiry_date, otp, otp_expiry_date) values (@token, @UserId, now(), now() + make_interval(hours => @hours), @otp, now() + make_interval(mins => @mins))",
                new { token, user.UserId, hours, otp, mins = OtpLifeMinutes });
            if (otp != null && otpEmail == OtpByEmail)
            {
                SendOtp(user.Email, otp);
            }

            return GetToken(token);
        }

        /// <inheritdoc />
        public TokenDto GetToken(string token)
        {
            // Unlike GetUserByToken, this does not filter out revoked, expired or unverified
            // tokens.
            return Db.QueryFirstOrDefault<TokenDto>(
                "select " + TokenColumns + " from tokens t join users u on u.user_id = t.user_id where t.token = @token",
                new { token });
        }

        /// <inheritdoc />
        public void RevokeToken(string token)
        {
            Db.Execute("update tokens set is_revoked = true where token = @token", new { token });
        }

        /// <inheritdoc />
        public bool CheckIsOTP(string authToken, out int appUserId, bool isResend, string otp, out bool isOTPExpired)
        {
            // A missing or revoked token gives the default tuple: user id 0 and a null code.
            var row = Db.QueryFirstOrDefault<(int UserId, string Otp, bool Expired)>(
                "select user_id, otp, otp_expiry_date < now() from tokens where token = @authToken and not is_revoked",
                new { authToken });
            appUserId = row.UserId;
            // A null code counts as expired, so tokens issued without a code never pass this
            // check. Both out values are set before any return.
            isOTPExpired = row.Otp == null || row.Expired;
            // Codes compare as exact strings, so "012345" must be sent with its leading zero.
            if (isOTPExpired || row.Otp != otp)
            {
                return false;
            }

            Db.Execute("update tokens set otp_verified = true where token = @authToken", new { authToken });
            return true;
        }

        /// <inheritdoc />
        public TokenDto ResendOTP(string authToken, int otpEmail, BaseController controller)
        {
            var otp = NewOtp();
            // One statement replaces the code, restarts its lifetime and clears otp_verified, so
            // even a token that was already verified needs the new code. It returns the user's
            // email, or null when the token is missing or revoked.
            var email = Db.QueryFirstOrDefault<string>(
                "update tokens t set otp = @otp, otp_expiry_date = now() + make_interval(mins => @mins), otp_verified = false from users u " +
                "where u.user_id = t.user_id and t.token = @authToken and not t.is_revoked returning u.email",
                new { otp, mins = OtpLifeMinutes, authToken });
            if (email == null)
            {
                return null;
            }

            if (otpEmail == OtpByEmail)
            {
                SendOtp(email, otp);
            }

            return GetToken(authToken);
        }

        /// <inheritdoc />
        public UserDetailDto GetUserByToken(string token)
        {
            // owner_id falls back to the user's own id. trim removes the space that concat leaves
            // when a name part is empty.
            return Db.QueryFirstOrDefault<UserDetailDto>(
                "select u.user_id, u.user_name, u.email, u.role_id, u.org_id, u.status_id, u.is_defaulter, coalesce(u.owner_id, u.user_id) as owner_id, " +
                "u.media_in_group, u.domain_name, u.preferred_language as preffered_language, " +
                "trim(concat(u.first_name, ' ', u.last_name)) as display_name from tokens t join users u on u.user_id = t.user_id " +
                "where t.token = @token and not t.is_revoked and t.expiry_date > now() and (t.otp is null or t.otp_verified)",
                new { token });
        }

        /// <summary>
        /// The stored form of a password: its SHA-256 in lower-case hex.
        /// </summary>
        public static string HashPassword(string password)
        {
            using (var sha = SHA256.Create())
            {
                // A null password hashes like the empty string. "x2" gives two lower-case hex
                // digits per byte, 64 characters in all.
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)).Select(b => b.ToString("x2")));
            }
        }

        private static string NewOtp()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                // Four random bytes, read as an unsigned int, are taken mod 1,000,000 and
                // zero-padded, so 42 becomes "000042".
                return (BitConverter.ToUInt32(bytes, 0) % 1000000).ToString("D6");
            }
        }

        private void SendOtp(string email, string otp)
        {
            SendMail(email, "Your one-time password", "Your one-time password is " + otp + ". It is valid for " + OtpLifeMinutes + " minutes.");
        }
    }
}
