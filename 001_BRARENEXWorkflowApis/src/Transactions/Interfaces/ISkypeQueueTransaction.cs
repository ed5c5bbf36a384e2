namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Skype;

    /// <summary>
    /// The response-group queues, on the Skype server of their owner and in the database.
    /// </summary>
    public interface ISkypeQueueTransaction
    {
        /// <summary>
        /// True when no queue has the name.
        /// </summary>
        bool CheckUniqueResponseQueueName(string responseQueueName);

        /// <summary>
        /// Adds the queue on the caller's Skype server, then stores it as the caller's; its id.
        /// </summary>
        int AddQueueToServer(SkypeQueueDto input, int organizationId);

        /// <summary>
        /// The queues, of one owner when the search names it.
        /// </summary>
        IList<SkypeQueueDto> ListSkypeQueues(SkypeQueueSearchDto search);

        /// <summary>
        /// The queue's owner (0 when the queue is unknown).
        /// </summary>
        int GetOwner(int skypeQueueId);

        SkypeQueueDto GetSkypeQueueDetails(int skypeQueueId);

        bool IsSkypeResponsebelongsToUser(int skypeQueueId, int userId);

        /// <summary>
        /// Removes the queue from the server and the database.
        /// </summary>
        void DeleteSkypeQueue(int skypeQueueId);

        /// <summary>
        /// Writes the queue's properties (description and parts) on the server and in the database.
        /// </summary>
        void UpdateNoneStatusSkypeConfiguration(SkypeQueueDto skypeQueue);

        SkypeQueueDto GetSkypeQueueProperties(int skypeQueueId);
    }
}
