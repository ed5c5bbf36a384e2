using BRARENEX.Workflow.Apis.Models.AutoSignup;
using BRARENEX.Workflow.Apis.Models.Shared;
using BRARENEX.Workflow.Apis.Models.Report;
using BRARENEX.DAL;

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
    

        #region Marketplace

        /// <summary>
        /// The jobs that match the filter.
        /// </summary>
        PagedResultDto<AutoInstallJob> ListAutomationJobLogs(AutoInstallJob.Filters filter);

        /// <summary>
        /// Whether another sign-up (not deleted) on the server holds the domain for the account.
        /// </summary>
        TransactionResult<bool> CheckSignupExistenceByFilter(AutoSignupSearchDto filter);

        /// <summary>
        /// The number of the customer's Node.js applications.
        /// </summary>
        TransactionResult<int> SubdomainExistCount(string customerDomain);

        /// <summary>
        /// Records the caller's sign-up (anew, or again for AutoSignupId) with a pending job for the agent; its id.
        /// </summary>
        TransactionResult<int> InstallMarketplace(InstallSignupDto input);

        /// <summary>
        /// The caller's sign-ups (of all the users it manages) that match the filter, one page.
        /// </summary>
        PagedResultDto<AutoSignupListDto> ListAutoSignUps(AutoSignupSearchDto filter);

        /// <summary>
        /// The sign-up, if the caller may manage its owner; else null.
        /// </summary>
        AutoSignupListDto GetAutoSignUpById(int autoSignupId);

        /// <summary>
        /// What an uninstall needs of the sign-up; null data when there is no such sign-up.
        /// </summary>
        TransactionResult<SignupDetailsDto> GetEditSignupDetails(int autoSignupId);

        /// <summary>
        /// The scripts installed with the sign-up (comma-separated).
        /// </summary>
        TransactionResult<string> ListScriptsByAutoSignupId(int autoSignupId);

        #endregion
    }
}
