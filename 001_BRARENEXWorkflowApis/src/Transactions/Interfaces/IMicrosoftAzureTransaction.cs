namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.MicrosoftAzure;

    /// <summary>
    /// Azure, reached with the credentials that a server role's settings hold (ClientId, ClientSecret, SubscriptionId).
    /// A result's Status is 200 with its Data, or the error's status with its Message.
    /// </summary>
    public interface IMicrosoftAzureTransaction
    {
        /// <summary>
        /// The detail of the role's account that the Action names.
        /// </summary>
        MicrosoftAzureResultDto GetMicrosoftAzureSettings(MicrosoftAzureDto input);

        /// <summary>
        /// The OS templates of the role's account, of the region when given.
        /// </summary>
        MicrosoftAzureResultDto GetAzureOsTemplateSettings(int serverRoleId, AzureOsTemplateDto input);

        /// <summary>
        /// The regions.
        /// </summary>
        MicrosoftAzureResultDto GetAzureRegions();

        /// <summary>
        /// The spendings of the role's account by month.
        /// </summary>
        MicrosoftAzureResultDto GetAzureSpendings(int serverRoleId);
    }
}
