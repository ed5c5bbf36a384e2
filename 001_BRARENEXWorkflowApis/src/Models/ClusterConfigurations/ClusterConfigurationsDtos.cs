namespace BRARENEX.Workflow.Apis.Models.ClusterConfigurations
{
    /// <summary>
    /// The cluster settings of Windows DNS servers.
    /// </summary>
    public class WinClusterDns
    {
    }

    /// <summary>
    /// The cluster settings of Windows web servers.
    /// </summary>
    public class WinClusterWeb
    {
    }

    /// <summary>
    /// The cluster settings of Windows mail servers.
    /// </summary>
    public class WinClusterMail
    {
    }

    /// <summary>
    /// The cluster settings of Windows database servers.
    /// </summary>
    public class WinClusterDatabase
    {
    }

    /// <summary>
    /// The cluster settings of Windows virtualization servers.
    /// </summary>
    public class WinClusterVirtualization
    {
    }

    /// <summary>
    /// The cluster settings of SharePoint servers.
    /// </summary>
    public class ClusterSharePoint
    {
    }

    /// <summary>
    /// The cluster settings of Linux DNS servers.
    /// </summary>
    public class LinClusterDns
    {
    }

    /// <summary>
    /// The cluster settings of Linux web servers.
    /// </summary>
    public class LinClusterWeb
    {
    }

    /// <summary>
    /// The cluster settings of Linux mail servers.
    /// </summary>
    public class LinClusterMail
    {
    }

    /// <summary>
    /// The cluster settings of Linux database servers.
    /// </summary>
    public class LinClusterDatabase
    {
    }

    /// <summary>
    /// The cluster settings of Linux virtualization servers.
    /// </summary>
    public class LinClusterVirtualization
    {
    }

    /// <summary>
    /// The cluster settings of remote virtualization servers.
    /// </summary>
    public class RemoteClusterVirtualization
    {
    }

    /// <summary>
    /// The cluster settings of cloud virtualization.
    /// </summary>
    public class CloudClusterVirtualization
    {
    }

    /// <summary>
    /// The cluster settings of Exchange servers.
    /// </summary>
    public class ClusterExchange
    {
    }

    /// <summary>
    /// The cluster settings of Skype for Business servers.
    /// </summary>
    public class ClusterSkype
    {
    }

    /// <summary>
    /// The cluster settings of directory servers.
    /// </summary>
    public class ClusterActiveDirectory
    {
    }

    /// <summary>
    /// The cluster settings of Amazon.
    /// </summary>
    public class ClusterAmazon
    {
    }

    /// <summary>
    /// The cluster settings of Microsoft Online.
    /// </summary>
    public class ClusterMsOnline
    {
    }

    /// <summary>
    /// The filter of the cluster settings list.
    /// </summary>
    public class ClusterConfigurationSearchDto
    {
    }
}
