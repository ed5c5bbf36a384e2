namespace BRARENEX.Workflow.Apis.Helpers
{
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Checks of input values.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// True for a fully qualified file name (a drive or share, folders, a file with its extension) whose
        /// folder and file names are PascalCase (each starts with a capital letter).
        /// </summary>
        public static bool ValidatePascalCaseFullyQualifiedFileName(string fileName)
        {
            return fileName != null
                && Regex.IsMatch(fileName, @"^([A-Za-z]:|\\\\[A-Za-z0-9.-]+)(\\[A-Z][A-Za-z0-9_.-]*)+\.[A-Za-z0-9]+$");
        }
    }

    /// <summary>
    /// String formatting.
    /// </summary>
    public static class StringHelpers
    {
        /// <summary>
        /// string.Format with the invariant culture.
        /// </summary>
        public static string Format(string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
