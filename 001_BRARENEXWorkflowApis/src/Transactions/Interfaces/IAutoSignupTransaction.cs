using BRARENEX.Workflow.Apis.Models.AutoSignup;
using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Installs marketplace signup products for an owner. With isUpdate true an existing
    /// installation is changed in place; the default is a new install.
    /// </summary>
    public interface IAutoSignupTransaction
    {
        /// <summary>
        /// Install Auto Signup Product
        /// </summary>
        /// <param name="input"></param>
        /// <param name="ownerId"></param>
        /// <param name="trustee"></param>
        /// <param name="scriptsToRun"></param>
        /// <param name="isUpdate"></param>
        /// <returns></returns>
        StatusDto InstallAutoSignup(AutoSignupDto input, int ownerId,string trustee, string scriptsToRun="",bool isUpdate=false);

        /// <summary>
        /// Uninstall Auto Signup Product
        /// </summary>
        /// <param name="autoSignupId"></param>
        /// <param name="deletedBy"></param>
        /// <returns></returns>
        StatusDto UnInstallAutoSignup(int autoSignupId,int deletedBy);

        /// <summary>
        /// Get Auto Signup Installation Details
        /// </summary>
        /// <param name="autoSignupId"></param>
        /// <returns></returns>
        AutoSignupDto GetAutoSignupInstallationDetail(int autoSignupId);

        /// <summary>
        /// Get List of Auto Signup Installations
        /// </summary>
        /// <param name="input"></param>
        /// <param name="ownerId"></param>
        /// <returns></returns>
        AutoSignupInstallationsDto ListAutoSignupInstallations(AutoSignupSearchDto input,int ownerId);

        /// <summary>
        /// Update Marketplace API Configuration
        /// </summary>
        /// <param name="input"></param>
        /// <param name="settingData"></param>
        /// <returns></returns>
        StatusDto UpdateMarketplaceConfig(AutoSignupDto input, string settingData);
    }
}
