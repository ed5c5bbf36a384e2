using BRARENEX.Workflow.Apis.Models.Shared;
using System.Collections.Generic;

namespace BRARENEX.Workflow.Apis.Models.Trigges
{

    /// <summary>
    /// Represents a trigger tags data transfer object.
    /// </summary>
    public class TriggerTagsDto : StatusDto
    {

        /// <summary>
        /// Gets or sets the triggers tags.
        /// </summary>
        /// <value>
        /// The triggers tags.
        /// </value>
        public IList<TriggerTagDto> TriggersTags { get; set; }


        /// <summary>
        /// Gets or sets the total records.
        /// </summary>
        /// <value>
        /// The total records.
        /// </value>
        public int TotalRecords { get; set; }

    } // end class

} // end namespace
