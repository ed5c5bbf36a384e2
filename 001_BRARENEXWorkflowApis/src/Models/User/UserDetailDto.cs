namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A panel user as the caller context and the user transactions carry it.
    /// </summary>
    public class UserDetailDto
    {
        public int UserId { get; set; }

        /// <summary>
        /// The user id, as the caller context names it.
        /// </summary>
        public int ApiUserId => UserId;

        public string UserName { get; set; }

        public string Email { get; set; }

        public int RoleId { get; set; }

        public int OrgId { get; set; }

        public int StatusId { get; set; }

        public bool IsDefaulter { get; set; }

        public bool IsMicrosoftUser { get; set; }

        /// <summary>
        /// The user that owns this one (its reseller or administrator); a user that no one owns owns itself.
        /// </summary>
        public int OwnerId { get; set; }

        /// <summary>
        /// First and last name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The media group the user's website changes go through (null: none, the panel makes them itself).
        /// </summary>
        public int? MediaInGroup { get; set; }

        /// <summary>
        /// The user's organisation (OrgId), as the area controllers name it.
        /// </summary>
        public int OrganizationId => OrgId;

        /// <summary>
        /// The e-mail address (Email), as the area controllers name it.
        /// </summary>
        public string EmailAddress => Email;

        /// <summary>
        /// The signed-in user's id (UserId), as the area controllers name it.
        /// </summary>
        public int LoginUserId => UserId;
    

        /// <summary>
        /// The user's domain: its customer name and the folder of its sites.
        /// </summary>
        public string DomainName { get; set; }

        /// <summary>
        /// The user's organisation (OrgId), as the marketplace names it.
        /// </summary>
        public int CompanyId => OrgId;

        /// <summary>
        /// The user id (UserId), as the marketplace names it.
        /// </summary>
        public int Id => UserId;

        /// <summary>
        /// The language the user reads the panel in.
        /// </summary>
        public string PrefferedLanguage { get; set; }
    }
}
