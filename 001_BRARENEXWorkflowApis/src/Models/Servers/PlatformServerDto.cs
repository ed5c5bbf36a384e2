namespace BRARENEX.Workflow.Apis.Models.Servers
{
    /// <summary>
    /// A server of a hosting platform, and the user it is given to (null while unassigned).
    /// </summary>
    public class PlatformServerDto
    {
        public int ServerId { get; set; }

        public string ServerName { get; set; }

        public int PlatformId { get; set; }

        public int? UserId { get; set; }
    }
}
