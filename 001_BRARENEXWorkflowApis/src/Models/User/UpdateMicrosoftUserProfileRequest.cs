namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// The Microsoft profile as the user transaction writes it: the profile, the user and who changes it.
    /// </summary>
    public class UpdateMicrosoftUserProfileRequest : UserMicrosoftProfileDto
    {
        public int UserId { get; set; }

        public bool IsTestAccount { get; set; }

        public bool IsDemo { get; set; }

        public int ModifiedBy { get; set; }

        public int ConditionalApiUserId { get; set; }
    }
}
