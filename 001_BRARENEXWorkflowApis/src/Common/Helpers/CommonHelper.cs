namespace BRARENEX.Common.Helpers
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Formatting shared by the actions.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// A stored (UTC) date as ISO 8601 text in a time zone given as a UTC offset such as "+05:30"; UTC when none.
        /// </summary>
        public static string GetServerShareableDateFormat(DateTime date, string timeZoneValue)
        {
            var offset = string.IsNullOrEmpty(timeZoneValue) ? TimeSpan.Zero : TimeSpan.Parse(timeZoneValue.TrimStart('+'), CultureInfo.InvariantCulture);
            return new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Utc)).ToOffset(offset).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
        }
    }
}
