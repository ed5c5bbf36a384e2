using BRARENEX.Workflow.Apis.Models.Shared;
using System.Collections.Generic;

namespace BRARENEX.Workflow.Apis.Models.Trigges
{

    /// <summary>
    /// Represents the Trigger actions DTO.
    /// </summary>
    public class TriggerActionsDto : StatusDto
    {

        /// <summary>
        /// Gets or sets the trigger actions.
        /// </summary>
        /// <value>
        /// The trigger actions.
        /// </value>
        public IList<TriggerActionDto> TriggerActions { get; set; }


        /// <summary>
        /// Gets or sets the total records.
        /// </summary>
        /// <value>
        /// The total records.
        /// </value>
        public int TotalRecords { get; set; }

    } // end class

} // end namespace
