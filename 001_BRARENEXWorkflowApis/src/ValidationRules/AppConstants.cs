namespace BRARENEX.Workflow.Apis.ValidationRules
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;

    /// <summary>
    /// The rules of access to the Exchange hybrid functions.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// The role of a user who manages the Exchange hybrid of its own (on-premises) organisation.
        /// </summary>
        public const int EXCH_HYB_MANAGED_ROLEID = 90;

        /// <summary>
        /// The organisations whose hybrid functions any caller may use: appSettings "ExchHybOnlyFunctionsIds" (comma-separated).
        /// </summary>
        public static List<int> ExchHybOnlyFunctionsIds => (ConfigurationManager.AppSettings["ExchHybOnlyFunctionsIds"] ?? string.Empty)
            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
    }
}
