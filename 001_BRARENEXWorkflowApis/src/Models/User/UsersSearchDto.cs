namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Collections.Generic;

    /// <summary>
    /// The filter of the user list: the user ids to list, or none for all that the caller may see.
    /// </summary>
    public class UsersSearchDto
    {
        public List<int> UserIds { get; set; }
    }
}
