namespace BRARENEX.Workflow.Apis.Core
{
    using System.ComponentModel;
    using System.Reflection;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Constants;
    using BRARENEX.Workflow.Apis.Models.User;
    using BRARENEX.Workflow.Apis.Models.Website;
    using BRARENEX.Workflow.Apis.Transactions;

    /// <summary>
    /// The user whose rights limit what the caller sees of a resource: the caller (the transactions let an administrator see all).
    /// </summary>
    public static class UserPermissionHelper
    {
        /// <summary>
        /// The caller's user id.
        /// </summary>
        public static int GetConditionalApiUserId(UserDetailDto apiUser, int permissionLevel, DalConstants.Resources resource, DalConstants.PermissionSettingId permission)
        {
            return apiUser.UserId;
        }

        /// <summary>
        /// The caller's user id.
        /// </summary>
        public static int? GetConditionalApiUserId(int resourceId, int permissionSettingId, UserDetailDto apiUser)
        {
            return apiUser.UserId;
        }
    }

    /// <summary>
    /// The caller's name and what a user may manage.
    /// </summary>
    public class VarGeneral
    {
        private readonly DataContext _db = new DataContext();

        /// <summary>
        /// The caller's details.
        /// </summary>
        public VarGeneral(UserDetailDto caller)
        {
            CallerUserName = caller?.UserName;
        }

        /// <summary>
        /// The caller's login name.
        /// </summary>
        public string CallerUserName { get; }

        /// <summary>
        /// Whether the user is the root provider (an administrator).
        /// </summary>
        public bool IsProviderRoot(int? userId)
        {
            return IsServerManagement(userId);
        }

        /// <summary>
        /// Whether the user manages the servers (an administrator).
        /// </summary>
        public bool IsServerManagement(int? userId)
        {
            return _db.ExecuteScalar<bool>(
                "select exists (select 1 from users u join roles r on r.role_id = u.role_id where u.user_id = @userId and r.flag = 'admin')", new { userId });
        }
    }

    /// <summary>
    /// The SMTP account a mail is sent through.
    /// </summary>
    public class WorkflowSMTPEmailHandler
    {
        /// <summary>
        /// The handler of the sender's account.
        /// </summary>
        public WorkflowSMTPEmailHandler(Email email)
        {
            Email = email;
        }

        /// <summary>
        /// The sender and its SMTP account.
        /// </summary>
        public Email Email { get; }
    }

    /// <summary>
    /// The mails of EmailHelperTransaction, sent through a given SMTP account.
    /// </summary>
    public class EmailHelperTransacton : EmailHelperTransaction
    {
        /// <summary>
        /// Sends through the handler's account.
        /// </summary>
        public EmailHelperTransacton(WorkflowSMTPEmailHandler smtpHandler)
            : base(smtpHandler)
        {
        }
    }

    /// <summary>
    /// The description of a platform.
    /// </summary>
    public static class ProvisioningPlatformTypeExtensions
    {
        extension(DalConstants.ProvisioningPlatformType platformType)
        {
            /// <summary>
            /// The platform's description (its name when it has none).
            /// </summary>
            public string DESCRIPTION => typeof(DalConstants.ProvisioningPlatformType).GetField(platformType.ToString())?
                .GetCustomAttribute<DescriptionAttribute>()?.Description ?? platformType.ToString();
        }
    }
}
