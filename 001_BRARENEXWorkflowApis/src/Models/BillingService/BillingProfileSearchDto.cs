namespace BRARENEX.Workflow.Apis.Models.BillingService
{
    /// <summary>
    /// The filter of the billing-profile list: one user's profiles, or all that the caller may see.
    /// </summary>
    public class BillingProfileSearchDto
    {
        public int? UserId { get; set; }
    }
}
