namespace BRARENEX.Workflow.Apis.Models.ServerInfo
{
    /// <summary>
    /// The system information of a server.
    /// </summary>
    public class ServerInfoDto
    {
    }

    /// <summary>
    /// A system service of a server to act on.
    /// </summary>
    public class UpdateSystemServiceDto
    {
    }
}
