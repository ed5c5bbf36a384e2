namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// A user's Skype organisation and how to reach its server: the role, address and credential.
    /// </summary>
    public class UserOrganizationServerRolesDto
    {
        public int SkypeServerOrganisationId { get; set; }

        public int LyncUserRoleId { get; set; }

        public string IPAddress { get; set; }

        public string Credential { get; set; }
    }
}
