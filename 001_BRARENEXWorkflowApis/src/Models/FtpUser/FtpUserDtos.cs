namespace BRARENEX.Workflow.Apis.Models.FtpUser
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// A new FTP user of a website (an empty root directory is the site's folder).
    /// </summary>
    public class FtpUserDto : UpdateFtpUserPermissionDto
    {
        [Required]
        public string FtpUserName { get; set; }

        [Required]
        public string Password { get; set; }

        public string RootDirectory { get; set; }

        public bool IsFtpUserActive { get; set; } = true;
    }

    /// <summary>
    /// The filter, order and page of the FTP user list.
    /// </summary>
    public class FtpUserSearchDto
    {
        /// <summary>
        /// The permission the list is read with (a DalConstants.PermissionSettingId name).
        /// </summary>
        public string PermissionType { get; set; } = "View";

        public string FilterValue { get; set; }

        /// <summary>
        /// The member the filter reads (UserName, RootDirectory), and how: contains, eq or startswith.
        /// </summary>
        public string filtersource { get; set; } = "UserName";

        public string filteroperator { get; set; } = "contains";

        public string OrderBy { get; set; } = "UserName";

        public bool Descending { get; set; }

        public bool GetAll { get; set; }

        public int PageNumber { get; set; } = 1;

        public int PageSize { get; set; } = 10;
    }

    public class UpdateFtpUserStatusDto
    {
        public bool IsFtpUserActive { get; set; }
    }

    public class UpdateFtpUserPasswordDto
    {
        [Required]
        public string Password { get; set; }
    }

    /// <summary>
    /// What an FTP user may do (by default read and list).
    /// </summary>
    public class UpdateFtpUserPermissionDto
    {
        public bool CanAdd { get; set; }

        public bool CanDelete { get; set; }

        public bool CanWrite { get; set; }

        public bool CanRead { get; set; } = true;

        public bool CanList { get; set; } = true;
    }
}
