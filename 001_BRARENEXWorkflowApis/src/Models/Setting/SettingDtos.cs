namespace BRARENEX.Workflow.Apis.Models.Setting
{
    /// <summary>
    /// The filter of the country list.
    /// </summary>
    public class CountrySearchDto
    {
    }

    /// <summary>
    /// The filter of the progress list.
    /// </summary>
    public class ProgressBarSearchDto
    {
    }
}
