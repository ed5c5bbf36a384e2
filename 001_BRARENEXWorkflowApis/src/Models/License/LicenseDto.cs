namespace BRARENEX.Workflow.Apis.Models.License
{
    /// <summary>
    /// A licence key of the panel.
    /// </summary>
    public class LicenseDto
    {
    }
}
