namespace BRARENEX.Workflow.Apis.Models.BillingConfig
{
    /// <summary>
    /// The body of the user-billing-config update, which the action does not read.
    /// </summary>
    public class UserBillingCreditDto
    {
    }
}
