namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// How a user is disabled: the notes and the plan price level it keeps.
    /// </summary>
    public class UserDisableOptionDto
    {
        public string Notes { get; set; }

        public int PlanPriceLevelNo { get; set; }
    }
}
