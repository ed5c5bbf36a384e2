/*
 * Reads and saves per-owner notification settings. Each configuration_items row holds a default,
 * and a configuration_item_values row for an owner overrides it. Reads merge the two layers column
 * by column, and writes upsert the owner's layer one item at a time.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// The owners' notification settings over configuration_items and configuration_item_values.
    /// </summary>
    public partial class UserTransaction
    {
        /// <inheritdoc />
        public IEnumerable<ConfigurationItemDto> GetAllNotificationSettings(int owner, int apiUserId, int sectionId, int[] groupIds, bool metadata)
        {
            // Each coalesce falls back to the default per column, so an override holding only
            // item_value still shows the default is_enabled. "order by 6" sorts on display_order,
            // the sixth selected column. Names and descriptions come back null unless metadata is
            // true, and an empty groupIds array matches no rows.
            return Db.Query<ConfigurationItemDto>(
                "select i.configuration_item_id, i.group_id, coalesce(v.item_value, i.item_value) as item_value, coalesce(v.is_enabled, i.is_enabled) as is_enabled, " +
                "coalesce(v.is_required, i.is_required) as is_required, coalesce(v.display_order, i.display_order) as display_order, " +
                "case when @metadata then i.item_name end as item_name, case when @metadata then i.description end as description from configuration_items i " +
                "left join configuration_item_values v on v.configuration_item_id = i.configuration_item_id and v.owner_id = @owner " +
                "where i.section_id = @sectionId and i.group_id = any(@groupIds) order by 6, i.configuration_item_id",
                new { owner, sectionId, groupIds, metadata });
        }

        /// <inheritdoc />
        public void UpdateNotificationSettings(int owner, int apiUserId, ConfigurationItemsInputDto settings)
        {
            // A null ConfigurationItems list saves nothing.
            foreach (var item in settings.ConfigurationItems ?? Enumerable.Empty<ConfigurationItemInputDto>())
            {
                // Because the insert selects from configuration_items, an unknown
                // ConfigurationItemId inserts nothing. A repeated owner and item pair overwrites
                // all four stored fields with the new values.
                Db.Execute(
                    "insert into configuration_item_values (owner_id, configuration_item_id, item_value, is_enabled, is_required, display_order) " +
                    "select @owner, configuration_item_id, @ItemValue, @IsEnabled, @IsRequired, @DisplayOrder from configuration_items where configuration_item_id = @ConfigurationItemId " +
                    "on conflict (owner_id, configuration_item_id) do update set item_value = excluded.item_value, is_enabled = excluded.is_enabled, " +
                    "is_required = excluded.is_required, display_order = excluded.display_order",
                    new { owner, item.ConfigurationItemId, item.ItemValue, item.IsEnabled, item.IsRequired, item.DisplayOrder });
            }
        }
    }
}
