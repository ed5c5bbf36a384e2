namespace BRARENEX.Workflow.Apis.Models.User
{
    using System;

    /// <summary>
    /// A device a user signed in on, and whether two-factor sign-in is on for it.
    /// </summary>
    public class UserDeviceDto
    {
        public int Id { get; set; }

        public string DeviceId { get; set; }

        public bool Is2FAOn { get; set; }

        public DateTime CreatedDate { get; set; }

        public string TimeZoneValue { get; set; }
    }
}
