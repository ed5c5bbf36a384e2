using BRARENEX.Workflow.Apis.Models.Amazon;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Reads the Amazon account settings that the VM calls below need.
    /// </summary>
    public interface IAmazonTransaction
    {
        /// <summary>
        /// Get Amazon Settings
        /// </summary>
        /// <param name="input">Amazon Dto</param>
        /// <returns></returns>
        AmazonDetailsDto GetAmazonSettings(AmazonDto input);
    }
}
