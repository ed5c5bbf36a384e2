namespace BRARENEX.Workflow.Apis.Models.OrganizationUsers
{
    /// <summary>
    /// A user's membership of an organisation.
    /// </summary>
    public class OrganizationUserDto
    {
        public int UserId { get; set; }

        public int? OrganizationId { get; set; }

        public string Comment { get; set; }
    }
}
