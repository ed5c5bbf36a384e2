/*
 * Manages login tokens under auth-tokens: POST issues a token from a user name and password, GET
 * looks one up, DELETE revokes one, and two PUT actions check or resend a one-time password tied
 * to an auth token. Every action forwards to the token transaction, and GenerateToken and
 * ResendOTP also pass the controller itself into it. GenerateToken and both OTP actions allow
 * anonymous callers; the other actions rely on the class-level ValidateRights filter.
 */
namespace BRARENEX.Workflow.Apis.Controllers
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;

    using Common.Helpers;

    using BRARENEX.Workflow.Apis.Attributes.Filters;

    using BRARENEX.Workflow.Apis.Models.Authentication;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// Token Controller
    /// </summary>
    [RoutePrefix("auth-tokens")]
    [ValidateRights]
    public class TokenController : BaseController
    {
        private readonly ITokenTransaction tokenTransaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenController" /> class.
        /// </summary>
        /// <param name="tokenTransaction">
        /// The token transaction.
        /// </param>
        public TokenController(ITokenTransaction tokenTransaction)
        {
            this.tokenTransaction = tokenTransaction;
        }

        /// <summary>
        /// Generates the token.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>
        /// Http Response Object
        /// </returns>
        [Route("")]
        [HttpPost]
        [AllowAnonymous]
        [ValidateModel]
        public HttpResponseMessage GenerateToken(AuthenticationDto input)
        {
            // When a user is already resolved for this request and debug mode is off, the existing
            // UserDetail is returned instead of issuing a new token. With debug on, a token is
            // always generated from the input.
            if ((this.UserDetail != null) && !ProcessConstants.IS_DEBUG_ON)
            {
                return this.HandleResposne(HttpStatusCode.OK, this.UserDetail);
            }

            // A user name containing '@' is treated as an email address. The transaction first
            // counts matching emails, and ChangeUserName then receives that count with the name
            // before the token call.
            if (input.UserName.Contains("@"))
            {
                var emailCount = this.tokenTransaction.EmailCount(input.UserName);

                this.tokenTransaction.ChangeUserName(emailCount, input.UserName);
            }
            // These are fixed arguments for the token call: OTP flow on, setting level 2 and otp
            // email 1. The fourth argument passed is always false.
            var isValidOtpFlow = true;
            var settinglevel = 2;
            var otpemail = 1;
            // This is true only for a non-empty Type other than "undefined" and "byuser.". For
            // example, Type = "abc" gives true, while null or "undefined" gives false.
            var isStockimage = !string.IsNullOrEmpty(input.Type) && input.Type != "undefined" && input.Type != "byuser.";
            var result = this.tokenTransaction.GenerateToken(
                input.UserName,
                input.Password,
                input.ExpiryTimeInHours,
                false,
                isValidOtpFlow,
                settinglevel,
                otpemail,
                this,
                isStockimage);
            return this.HandleResposne(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Revokes the token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// Http Response Object
        /// </returns>
        [Route("")]
        [HttpDelete]
        public HttpResponseMessage RevokeToken([FromUri] string token)
        {
            // The response is always 200 after RevokeToken returns. No result is inspected here.
            this.tokenTransaction.RevokeToken(token);
            return this.HandleResposne(HttpStatusCode.OK);
        }

        /// <summary>
        /// Gets the token details.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// Http Response Object
        /// </returns>
        [Route("")]
        [HttpGet]
        [ValidateModel]
        public HttpResponseMessage GetTokenDetails([FromUri] string token)
        {
            var result = this.tokenTransaction.GetToken(token);
            // A null lookup gives a 404 with no message, unlike the other controllers, which
            // append an id.
            if (result == null)
            {
                return this.HandleNotFoundResponse();
            }

            return this.HandleResposne(HttpStatusCode.OK, result);
        }

        /// <summary>
        /// Checks the OTP.
        /// </summary>
        /// <param name="authToken"></param>
        /// <param name="otp">On of time token.</param>
        /// <returns>Returns Generate Token.</returns>
        [ValidateModel]
        [HttpPut]
        [AllowAnonymous]
        [Route("")]
        public HttpResponseMessage ValidateOTP(string authToken, string otp)
        {
            var tempAppUserID = 0;
            bool isOTPExpired;
            // CheckIsOTP fills both out values, but only isOTPExpired is sent back as the response
            // body. tempAppUserID stays local to this method.
            this.tokenTransaction.CheckIsOTP(authToken, out tempAppUserID, false, otp, out isOTPExpired);

            return this.HandleResposne(HttpStatusCode.OK, isOTPExpired);
        }

        /// <summary>
        /// Resend OTP.
        /// </summary>
        /// <param name="authToken"></param>
        /// <returns>Returns result.</returns>
        [ValidateModel]
        [AllowAnonymous]
        [HttpPut]
        [Route("resend-otp")]
        public HttpResponseMessage ResendOTP(string authToken)
        {
            // The constant 1 and the controller itself are passed to ResendOTP. Whatever it
            // returns is sent back with 200.
            var result = this.tokenTransaction.ResendOTP(authToken, 1, this);
            return this.HandleResposne(HttpStatusCode.OK, result);
        }
    }
}
