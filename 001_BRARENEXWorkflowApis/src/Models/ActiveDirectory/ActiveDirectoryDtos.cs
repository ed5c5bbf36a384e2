namespace BRARENEX.Workflow.Apis.Models.ActiveDirectory
{
    /// <summary>
    /// A directory object: a user, a contact or a group.
    /// </summary>
    public class ActiveDirectoryObjectDto
    {
    }

    /// <summary>
    /// A page of directory objects.
    /// </summary>
    public class ActiveDirectoryObjectListDto
    {
    }

    /// <summary>
    /// The filter and page of a directory object list.
    /// </summary>
    public class ActiveDirectoryObjectSearchDto
    {
    }

    /// <summary>
    /// The enabled state to set on a directory object.
    /// </summary>
    public class ActiveDirectoryObjectStatusDto
    {
    }

    /// <summary>
    /// The general profile of a directory user.
    /// </summary>
    public class ActiveDirectoryGeneralProfileDto
    {
    }

    /// <summary>
    /// A new password for a directory user.
    /// </summary>
    public class ActiveDirectoryChangePasswordDto
    {
    }

    /// <summary>
    /// The account settings of a directory user.
    /// </summary>
    public class ADUserAccountSettingDto
    {
    }

    /// <summary>
    /// The members to set on a directory group.
    /// </summary>
    public class GroupMembersDto
    {
    }

    /// <summary>
    /// The administrators to set on a directory group.
    /// </summary>
    public class GroupAdminDto
    {
    }

    /// <summary>
    /// A trusted directory.
    /// </summary>
    public class ActiveDirectoryDto
    {
    }

    /// <summary>
    /// A page of trusted directories.
    /// </summary>
    public class ActiveDirectoryListDto
    {
    }

    /// <summary>
    /// The filter and page of a trusted directory list.
    /// </summary>
    public class ActiveDirectorySearchDto
    {
    }

    /// <summary>
    /// The settings that reach a directory.
    /// </summary>
    public class ActiveDirectorySettingsDto
    {
    }

    /// <summary>
    /// The organisations that a trusted directory serves.
    /// </summary>
    public class ActiveDirectoryTrustOrganizationListDto
    {
    }

    /// <summary>
    /// The domain controllers of a directory.
    /// </summary>
    public class DomainControllerListDto
    {
    }

    /// <summary>
    /// An organisational unit.
    /// </summary>
    public class OrganizationalUnitDto
    {
    }

    /// <summary>
    /// A list of organisational units.
    /// </summary>
    public class OrganizationalUnitListDto
    {
    }
}
