/*
 * Holds the names of the two role families, Windows and Linux, which the static constructor sets
 * once.
 */
namespace BRARENEX.Workflow.Apis.Helper.Enums
{
    public class RolesEnum
    {
        public static string WindowsRoles;
        public static string LinuxRoles;

        static RolesEnum()
        {
            WindowsRoles = "Windows";
            LinuxRoles = "Linux";
        }
    }
}
