/*
 * Provides the fixed English texts of the website answers as static properties. Each property
 * returns the same string literal on every read, so nothing is built or translated at run time.
 */
namespace BRARENEX.Workflow.Apis.Resources
{
    /// <summary>
    /// The texts of the website answers.
    /// </summary>
    public static class Resources_V1
    {
        public static string ApplicationPoolError_Recycling_Error => "An error occurred while recycling the application pool.";
        public static string ApplicationPool_Creation_Error => "An error occurred while saving the application pool.";
        /// <summary>
        /// The text starts with a space, and that space stays in any message built from it.
        /// </summary>
        public static string Error => " An error occurred.";
        public static string FtpUser_Error_Deleting => "An error occurred while deleting the FTP user.";
        public static string FtpUser_Password_Updation_Error => "An error occurred while updating the FTP user's password.";
        public static string FtpUser_Permissions_Update_Error => "An error occurred while updating the FTP user's permissions.";
        public static string FtpUser_Status_Error => "An error occurred while updating the FTP user's status.";
        public static string No_Match_Error => "No matching platform was found.";
        public static string ParkedDomain_BindingDeletion_Error => "An error occurred while removing the parked domain's binding.";
        public static string Restore_Default_InsufficentQuota_Error => "The website's quota is insufficient to restore its defaults.";
        public static string StatisticsNotSelected_Error => "The statistics could not be changed.";
        public static string UnableToConnect => "Unable to connect to the server.";
        public static string Website_Error_UpdatingWebsiteTransaction => "An error occurred while updating the website transaction.";
        public static string Website_Name_Is_Already_Registered => "The website name is already registered.";
        public static string Website_No_Server_Available_Error => "No server is available for the website.";
        /// <summary>
        /// Holds a {0} placeholder, so it must go through string.Format before use; formatting it
        /// with "mail" gives "No mail server is available for the website.", and used as is it
        /// shows the literal {0}.
        /// </summary>
        public static string Website_No_Server_Available_Error1 => "No {0} server is available for the website.";
        /// <summary>
        /// A short label without a full stop, unlike the sentence forms around it.
        /// </summary>
        public static string Website_No_Server_Available_text => "No server available";
        public static string Website_ParkedDomain_Creation_Binding_Error => "An error occurred while binding the parked domain.";
        public static string Website_Site_Creation_Error => "The website was not created on the server.";
        /// <summary>
        /// Only states the rule; no check of the user name is made here.
        /// </summary>
        public static string Website_SysUserName_DoesntSatisfyTheRegulation => "The system user name may only contain letters and digits.";
    }
}
