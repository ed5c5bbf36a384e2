namespace BRARENEX.Workflow.Apis.Models.ServerResourcesReport
{
    using System.Collections.Generic;

    /// <summary>
    /// A server resource of an organisation (a pool, by its FQDN) and the servers that serve it.
    /// </summary>
    public class ServerResourceDto
    {
        public int ServerResourceId { get; set; }

        public string PrimaryFQDN { get; set; }

        public IEnumerable<ResourceServerDto> ServersList { get; set; }
    }

    /// <summary>
    /// A server of a resource with its roles.
    /// </summary>
    public class ResourceServerDto
    {
        public int ServerId { get; set; }

        public string ServerName { get; set; }

        public IEnumerable<RolesListDto> RoleList { get; set; }
    }

    public class RolesListDto
    {
        public string RoleName { get; set; }
    }

    /// <summary>
    /// The roles a server plays for a resource.
    /// </summary>
    public enum ServerRoleTypes
    {
        FRONTEND,
        VMS
    }
}
