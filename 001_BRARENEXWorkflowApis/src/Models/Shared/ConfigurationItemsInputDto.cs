namespace BRARENEX.Workflow.Apis.Models.Shared
{
    using System.Collections.Generic;

    /// <summary>
    /// Configuration items to save.
    /// </summary>
    public class ConfigurationItemsInputDto
    {
        public IEnumerable<ConfigurationItemInputDto> ConfigurationItems { get; set; }
    }

    /// <summary>
    /// A configuration item's value and flags.
    /// </summary>
    public class ConfigurationItemInputDto
    {
        public int ConfigurationItemId { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsRequired { get; set; }

        public int DisplayOrder { get; set; }

        public string ItemValue { get; set; }
    }

    /// <summary>
    /// A configuration item of a section as an owner has it, with its name and description when asked for.
    /// </summary>
    public class ConfigurationItemDto : ConfigurationItemInputDto
    {
        public int GroupId { get; set; }

        public string ItemName { get; set; }

        public string Description { get; set; }
    }
}
