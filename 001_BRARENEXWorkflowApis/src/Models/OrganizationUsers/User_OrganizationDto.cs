namespace BRARENEX.Workflow.Apis.Models.OrganizationUsers
{
    /// <summary>
    /// The organisation a new user joins; none for an organisation of its own.
    /// </summary>
    public class User_OrganizationDto
    {
        public int? OrganizationId { get; set; }
    }
}
