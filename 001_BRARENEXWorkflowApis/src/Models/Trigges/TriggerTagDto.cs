using BRARENEX.Workflow.Apis.Models.Shared;
using System.Runtime.Serialization;

namespace BRARENEX.Workflow.Apis.Models.Trigges
{

    /// <summary>
    /// Represents a trigger tag DTO.
    /// </summary>
    public class TriggerTagDto : StatusDto
    {

        /// <summary>
        /// Gets or sets the trigger entity identifier.
        /// </summary>
        /// <value>
        /// The trigger entity identifier.
        /// </value>
        public int TriggerEntityId { get; set; }


        /// <summary>
        /// Gets or sets the trigger tag identifier.
        /// </summary>
        /// <value>
        /// The trigger tag identifier.
        /// </value>
        public int TriggerTagId { get; set; }


        /// <summary>
        /// Gets or sets the trigger identifier.
        /// </summary>
        /// <value>
        /// The trigger identifier.
        /// </value>
        public int TriggerId { get; set; }


        /// <summary>
        /// Gets or sets the trigger tag.
        /// </summary>
        /// <value>
        /// The trigger tag.
        /// </value>
        public string TriggerTag { get; set; }


        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>
        /// The name of the system.
        /// </value>
        public string SystemName { get; set; }


        /// <summary>
        /// Gets or sets the trigger tag source.
        /// </summary>
        /// <value>
        /// The trigger tag source.
        /// </value>
        [IgnoreDataMember]
        public string TriggerTagSource { get; set; }

    } // end class

} // end namespace
