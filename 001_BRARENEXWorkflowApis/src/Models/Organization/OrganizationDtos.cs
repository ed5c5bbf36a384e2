namespace BRARENEX.Workflow.Apis.Models.Organization
{
    using System.Collections.Generic;

    /// <summary>
    /// An organisation.
    /// </summary>
    public class OrganizationDto
    {
        public int Id { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>
        /// The state (Enums.OrganizationStates).
        /// </summary>
        public int StateId { get; set; }

        /// <summary>
        /// The users of the organisation, the first one first.
        /// </summary>
        public List<AppApiUserDto> AppApiUserId { get; set; } = new List<AppApiUserDto>();
    }

    /// <summary>
    /// A user of an organisation.
    /// </summary>
    public class AppApiUserDto
    {
        public int ApiUserId { get; set; }
    }

    /// <summary>
    /// The filter and page of an organisation list.
    /// </summary>
    public class OrganizationSearchDto
    {
    }

    /// <summary>
    /// Organisations to import.
    /// </summary>
    public class ImportOrganizationDto
    {
    }

    /// <summary>
    /// The Skype for Business service of an organisation.
    /// </summary>
    public class SkypeOrganizationDto
    {
    }

    /// <summary>
    /// Skype for Business organisations to import.
    /// </summary>
    public class ImportSkypeOrganizationDto
    {
    }

    /// <summary>
    /// The filter of the directory users of an organisation.
    /// </summary>
    public class OrganizationAdUsersSearchDto
    {
    }

    /// <summary>
    /// Existing recipients to bring into an organisation.
    /// </summary>
    public class OrganizationExistingRecipientsDto
    {
    }

    /// <summary>
    /// The directory of an organisation.
    /// </summary>
    public class ActiveDirectoryOrganizationDto
    {
    }

    /// <summary>
    /// A sub-organisation in the directory of an organisation.
    /// </summary>
    public class ActiveDirectorySubOrganizationDto
    {
    }
}
