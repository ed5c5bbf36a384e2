namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Controllers;
    using BRARENEX.Workflow.Apis.Models.Token;
    using BRARENEX.Workflow.Apis.Models.User;

    /// <summary>
    /// Issues, reads and revokes API tokens and their one-time passwords.
    /// </summary>
    public interface ITokenTransaction
    {
        /// <summary>
        /// How many users have this e-mail address.
        /// </summary>
        int EmailCount(string email);

        /// <summary>
        /// When exactly one user has this e-mail address, makes it that user's login name.
        /// </summary>
        void ChangeUserName(int emailCount, string email);

        /// <summary>
        /// Checks the credentials and issues a token; a refusal comes back as a result without a token.
        /// </summary>
        TokenDto GenerateToken(string userName, string password, int expiryTimeInHours, bool isImpersonation, bool isValidOtpFlow, int settingLevel, int otpEmail, BaseController controller, bool isStockImage);

        /// <summary>
        /// The token's details, or null when it is unknown.
        /// </summary>
        TokenDto GetToken(string token);

        /// <summary>
        /// Revokes the token.
        /// </summary>
        void RevokeToken(string token);

        /// <summary>
        /// Checks the token's one-time password; true when it matches and has not expired.
        /// </summary>
        bool CheckIsOTP(string authToken, out int appUserId, bool isResend, string otp, out bool isOTPExpired);

        /// <summary>
        /// Sends the token's user a new one-time password.
        /// </summary>
        TokenDto ResendOTP(string authToken, int otpEmail, BaseController controller);

        /// <summary>
        /// The user that a valid (known, unrevoked, unexpired) token belongs to, or null.
        /// </summary>
        UserDetailDto GetUserByToken(string token);
    }
}
