namespace BRARENEX.Workflow.Apis.Models.Applications
{
    /// <summary>
    /// The Sitepro settings of a user.
    /// </summary>
    public class SiteproDto
    {
    }

    /// <summary>
    /// The SpamExperts settings of a user.
    /// </summary>
    public class SpamExpertsConfigDto
    {
    }

    /// <summary>
    /// A mail domain filtered by SpamExperts.
    /// </summary>
    public class SpamExpertsDomainDto
    {
    }

    /// <summary>
    /// A page of mail domains filtered by SpamExperts.
    /// </summary>
    public class SpamExpertsDomainsDto
    {
    }

    /// <summary>
    /// The filter and page of a SpamExperts domain list.
    /// </summary>
    public class SpamExpertsDomainsSearchDto
    {
    }

    /// <summary>
    /// A mail domain to put under SpamExperts filtering.
    /// </summary>
    public class EnableSpamExpertsDomainDto
    {
    }

    /// <summary>
    /// The SpamExperts web access of a domain.
    /// </summary>
    public class SpamExpertsWebAccessDto
    {
    }
}
