/*
 * A plain data holder for a platform's id, its name and whether it is active.
 */
namespace BRARENEX.Workflow.Apis.Models.Platform
{
    /// <summary>
    /// A hosting platform.
    /// </summary>
    public class PlatformDto
    {
        public int PlatformId { get; set; }

        public string PlatformName { get; set; }

        public bool IsActive { get; set; }
    }
}
