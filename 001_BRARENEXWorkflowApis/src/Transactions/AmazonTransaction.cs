namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using BRARENEX.Workflow.Apis.Models.Amazon;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Amazon transaction over the panel database. No line calls the members that
    /// the interface declares yet, so each refuses with NotImplementedException.
    /// </summary>
    public class AmazonTransaction : ServicesBaseTransaction, IAmazonTransaction
    {
        AmazonDetailsDto IAmazonTransaction.GetAmazonSettings(AmazonDto input) => throw new NotImplementedException();
    }
}
