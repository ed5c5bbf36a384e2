namespace BRARENEX.Workflow.Apis.Models.ServerRoles
{
    /// <summary>
    /// A role that a server plays.
    /// </summary>
    public class ServerRoleDto
    {
    }

    /// <summary>
    /// The settings of a virtualization server role.
    /// </summary>
    public class VirtualizationServerRole
    {
    }
}
