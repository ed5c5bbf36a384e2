/*
 * Reads the StringValueAttribute text from a permission enum member through reflection, and
 * returns an empty string when the member has none.
 */
using System;
using System.Reflection;

namespace BRARENEX.Workflow.Apis.Helper.Enums
{
    public static class RolePermissionsEnumExtensions
    {
        public static string ToFriendlyString(this UsersPermissions value)
        {
            // This needs a named member: for a value with no matching field, GetField returns
            // null.
            var fi = value.GetType().GetField(value.ToString());
            var attributes =
                (StringValueAttribute[])fi.GetCustomAttributes(
                typeof(StringValueAttribute), false);

            return attributes.Length > 0 ?
                attributes[0].Value :
                string.Empty;
        } 
    }

    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value) { Value = value; }

        public string Value { get; }
    }
}
