using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Models.Trigges
{
    /// <summary>
    /// Represents trigger action data transfer object.
    /// </summary>
    public class TriggerActionDto : StatusDto
    {

        /// <summary>
        /// Gets or sets the trigger entity identifier.
        /// </summary>
        /// <value>
        /// The trigger entity identifier.
        /// </value>
        public int TriggerEntityId { get; set; }


        /// <summary>
        /// Gets or sets the action identifier.
        /// </summary>
        /// <value>
        /// The action identifier.
        /// </value>
        public int ActionId { get; set; }


        /// <summary>
        /// Gets or sets the action method.
        /// </summary>
        /// <value>
        /// The action method.
        /// </value>
        public string ActionMethod { get; set; }


        /// <summary>
        /// Gets or sets the name of the action.
        /// </summary>
        /// <value>
        /// The name of the action.
        /// </value>
        public string ActionName { get; set; }


        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; set; }

    } // end class

} // end namespace
