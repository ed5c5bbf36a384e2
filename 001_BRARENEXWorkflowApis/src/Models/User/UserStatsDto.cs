namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A count of users by status.
    /// </summary>
    public class UserStatsDto
    {
        public string StatsType { get; set; }

        public int Total { get; set; }

        public int Active { get; set; }

        public int Disabled { get; set; }
    }
}
