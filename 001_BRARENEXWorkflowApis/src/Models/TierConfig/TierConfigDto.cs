namespace BRARENEX.Workflow.Apis.Models.TierConfig
{
    /// <summary>
    /// The tier a new user starts on, and its subscriber-per setting.
    /// </summary>
    public class TierConfigDto
    {
        public int? SubscriberPerId { get; set; }

        public int TierId { get; set; }
    }
}
