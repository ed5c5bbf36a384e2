namespace BRARENEX.Workflow.Apis.Models.Features
{
    /// <summary>
    /// Whether a user's feature is on.
    /// </summary>
    public class User_FeatureDto
    {
        public bool FeatureIsActive { get; set; }
    }
}
