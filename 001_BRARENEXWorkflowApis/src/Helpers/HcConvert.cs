namespace BRARENEX.Workflow.Apis.Helpers
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Lenient conversions.
    /// </summary>
    public static class HcConvert
    {
        /// <summary>
        /// The number the text holds (spaces ignored), or 0.
        /// </summary>
        public static int ToInt(string value)
        {
            return int.TryParse(value?.Trim(), out var result) ? result : 0;
        }

        /// <summary>
        /// The enumeration value's Description attribute, or its name.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field != null && Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute description ? description.Description : value.ToString();
        }
    }
}
