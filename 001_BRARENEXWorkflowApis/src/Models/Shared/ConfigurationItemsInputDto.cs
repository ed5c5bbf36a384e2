namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// Configuration items to save.
    /// </summary>
    public class ConfigurationItemsInputDto
    {
    }
}
