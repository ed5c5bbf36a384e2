namespace BRARENEX.Workflow.Apis.Models.Iaas
{
    /// <summary>
    /// The meta data of an IaaS provider.
    /// </summary>
    public class IaasConfigsDto
    {
    }

    /// <summary>
    /// The OS template meta data of an IaaS provider.
    /// </summary>
    public class IaasOSTempConfigsDto
    {
    }

    /// <summary>
    /// The settings of a storage bucket.
    /// </summary>
    public class IaasBucketConfigDto
    {
    }

    /// <summary>
    /// The filter and page of a storage bucket list.
    /// </summary>
    public class IaasBucketConfigSearchDto
    {
    }

    /// <summary>
    /// The filter and page of storage bucket billing.
    /// </summary>
    public class IaasBucketBillingSearchDto
    {
    }
}
