namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The owner's notification settings.
    /// </summary>
    public partial interface IUserTransaction
    {
        /// <summary>
        /// The configuration items of the section's groups as the owner has them, with names and descriptions when metadata is asked for.
        /// </summary>
        IEnumerable<ConfigurationItemDto> GetAllNotificationSettings(int owner, int apiUserId, int sectionId, int[] groupIds, bool metadata);

        /// <summary>
        /// Saves the owner's values of the configuration items.
        /// </summary>
        void UpdateNotificationSettings(int owner, int apiUserId, ConfigurationItemsInputDto settings);
    }
}
