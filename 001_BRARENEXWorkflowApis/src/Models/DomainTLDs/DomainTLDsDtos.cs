namespace BRARENEX.Workflow.Apis.Models.DomainTLDs
{
    /// <summary>
    /// A top-level domain that is sold.
    /// </summary>
    public class DomainTLDDto
    {
    }

    /// <summary>
    /// The filter and page of a TLD list.
    /// </summary>
    public class DomainTLDSearchDto
    {
    }

    /// <summary>
    /// Domain resources to move to another account.
    /// </summary>
    public class MigrateDomainRegistrationResourcesDto
    {
    }
}
