namespace BRARENEX.Workflow.Apis.Models.User
{
    using System;

    /// <summary>
    /// A user's stored details, with its registration date and its time zone's value.
    /// </summary>
    public class UserSubscriberDetailDto : UserDetailsBaseDto
    {
        public DateTime RegistrationDate { get; set; }

        public string TimeZoneValue { get; set; }
    }
}
