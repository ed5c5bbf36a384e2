namespace BRARENEX.Common.Helpers
{
    using BRARENEX.Common.Constants;

    /// <summary>
    /// Which kind of client a role makes a user.
    /// </summary>
    public static class UserHelper
    {
        /// <summary>
        /// True for the features-management (M/N) client role.
        /// </summary>
        public static bool IsClientFeaturesMangApp(int roleId)
        {
            return roleId == (int)HCCommonConstants.Roles.ClientFeaturesManagement;
        }

        /// <summary>
        /// True for the finance client role.
        /// </summary>
        public static bool IsClientFinanceApp(int roleId)
        {
            return roleId == (int)HCCommonConstants.Roles.ClientFinance;
        }

        /// <summary>
        /// True for the collaborator role.
        /// </summary>
        public static bool IsCollaboratorApp(int roleId)
        {
            return roleId == (int)HCCommonConstants.Roles.Collaborator;
        }
    }
}
