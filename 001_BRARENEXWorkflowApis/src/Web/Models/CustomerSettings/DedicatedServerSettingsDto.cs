namespace BRARENEX.Web.Models.CustomerSettings
{
    /// <summary>
    /// A customer's dedicated-server setting: the server (Reference) given to the user.
    /// </summary>
    public class DedicatedServerSettingsDto
    {
        public int UserId { get; set; }

        public int Reference { get; set; }

        public int ServerId { get; set; }
    }
}
