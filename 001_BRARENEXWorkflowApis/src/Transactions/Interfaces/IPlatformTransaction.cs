namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Platform;

    /// <summary>
    /// Reads the hosting platforms.
    /// </summary>
    public interface IPlatformTransaction
    {
        /// <summary>
        /// All platforms.
        /// </summary>
        List<PlatformDto> GetAllPlatform();
    }
}
