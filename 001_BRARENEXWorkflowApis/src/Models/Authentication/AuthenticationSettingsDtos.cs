namespace BRARENEX.Workflow.Apis.Models.Authentication
{
    /// <summary>
    /// The host panel access setting.
    /// </summary>
    public class HostPanelAccessConfDto
    {
    }

    /// <summary>
    /// Websites to permit host panel access to.
    /// </summary>
    public class HostPanelAccessListDto
    {
    }

    /// <summary>
    /// Host panel accesses to remove.
    /// </summary>
    public class HostPanelAccessDeleteDto
    {
    }

    /// <summary>
    /// Authentication settings to verify.
    /// </summary>
    public class VerifyAuthSettingsDto
    {
    }

    /// <summary>
    /// The panel's two-factor authentication settings.
    /// </summary>
    public class TwoFactorAuthConfigurationDto
    {
    }

    /// <summary>
    /// A user's two-factor authentication setting or one-time password.
    /// </summary>
    public class TwoFASettingDto
    {
    }
}
