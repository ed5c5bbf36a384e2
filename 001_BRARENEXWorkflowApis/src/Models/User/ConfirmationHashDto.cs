namespace BRARENEX.Workflow.Apis.Models.User
{
    using System;

    /// <summary>
    /// A password-reset hash sent to a user: when it was made and how many requests it answered.
    /// </summary>
    public class ConfirmationHashDto
    {
        public string UUID { get; set; }

        public int UserId { get; set; }

        public DateTime CreatedDate { get; set; }

        public int AttemptsCount { get; set; }
    }
}
