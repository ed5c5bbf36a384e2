namespace BRARENEX.Workflow.Apis.Models.DomainRegistrants
{
    /// <summary>
    /// A registrant (contact) at a registrar.
    /// </summary>
    public class DomainRegistrantDto
    {
    }
}
