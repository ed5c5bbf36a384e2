namespace BRARENEX.Workflow.Apis.Models.Token
{
    using System;

    /// <summary>
    /// A token as the token routes return it: sign-in result and token details.
    /// </summary>
    public class TokenDto
    {
        public string Token { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public DateTime? CreatedDate { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public bool IsRevoked { get; set; }

        public bool IsOtpRequired { get; set; }

        public string Message { get; set; }
    }
}
