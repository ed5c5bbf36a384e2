using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Models.Trigges
{

    /// <summary>
    /// Represents trigger tags search DTO.
    /// </summary>
    public class TriggerTagsSearchDto : PaginationDto
    {

        /// <summary>
        /// Gets or sets the trigger entity identifier.
        /// </summary>
        /// <value>
        /// The trigger entity identifier.
        /// </value>
        public int TriggerEntityId { get; set; }

    } // end class

} // end namespace
