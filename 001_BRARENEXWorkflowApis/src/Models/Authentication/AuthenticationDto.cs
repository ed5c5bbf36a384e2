namespace BRARENEX.Workflow.Apis.Models.Authentication
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Sign-in request: the credentials and the life of the token asked for.
    /// </summary>
    public class AuthenticationDto
    {
        [Required]
        public string UserName { get; set; }

        [Required]
        public string Password { get; set; }

        public int ExpiryTimeInHours { get; set; }

        public string Type { get; set; }
    }
}
