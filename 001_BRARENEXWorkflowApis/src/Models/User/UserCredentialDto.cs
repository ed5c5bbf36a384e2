namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A user's second-factor credential.
    /// </summary>
    public class UserCredentialDto
    {
        public string AuthyId { get; set; }
    }
}
