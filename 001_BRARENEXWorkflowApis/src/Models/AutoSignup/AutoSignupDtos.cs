namespace BRARENEX.Workflow.Apis.Models.AutoSignup
{
    /// <summary>
    /// An automatic sign-up.
    /// </summary>
    public class AutoSignupDto
    {
    }

    /// <summary>
    /// A page of automatic sign-ups.
    /// </summary>
    public class AutoSignupInstallationsDto
    {
    }

    /// <summary>
    /// The filter and page of an automatic sign-up list.
    /// </summary>
    public class AutoSignupSearchDto
    {
    }
}
