namespace BRARENEX.Workflow.Apis.Models.CustomField
{
    /// <summary>
    /// A custom field.
    /// </summary>
    public class CustomFieldDto
    {
    }

    /// <summary>
    /// The filter and page of a custom field list.
    /// </summary>
    public class CustomFieldSearchDto
    {
    }
}
