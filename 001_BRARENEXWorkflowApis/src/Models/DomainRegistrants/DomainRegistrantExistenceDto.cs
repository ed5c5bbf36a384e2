namespace BRARENEX.Workflow.Apis.Models.DomainRegistrants
{
    /// <summary>
    /// A registrant to look for at a registrar.
    /// </summary>
    public class DomainRegistrantExistenceDto
    {
    }
}
