/*
 * Keeps response-group queues in two places: each change goes first to a user's Skype server
 * through OnServer, and the skype_queues row is inserted, updated or deleted only when that call
 * succeeds. If the server refuses, the table is left as it was. The server receives only the
 * parts' application paths, while the table stores the whole parts list as JSON and QueueRow reads
 * it back. The owner_id column decides whose server later updates and deletions are sent to.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Helpers.Extensions;
    using BRARENEX.Workflow.Apis.Models.Skype;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Newtonsoft.Json;

    /// <summary>
    /// The response-group queues over the skype_queues table and the Skype server of their owner
    /// (user_organization_server_roles); a refusal of the server is raised as an exception.
    /// </summary>
    public class SkypeQueueTransaction : ServicesBaseTransaction, ISkypeQueueTransaction
    {
        /// <summary>
        /// Shared select list that QueueRow reads; callers append their own where clause, which is
        /// why the trailing space is needed.
        /// </summary>
        private const string QueueColumns = "select skype_queue_id, response_queue_name, description, parts from skype_queues ";

        /// <inheritdoc />
        public bool CheckUniqueResponseQueueName(string responseQueueName)
        {
            // Names are compared ignoring case, so "Sales" and "sales" clash; the method returns
            // true only when no stored queue uses the name.
            return !Db.ExecuteScalar<bool>("select exists (select 1 from skype_queues where lower(response_queue_name) = lower(@responseQueueName))", new { responseQueueName });
        }

        /// <inheritdoc />
        public int AddQueueToServer(SkypeQueueDto input, int organizationId)
        {
            // The trimmed name is sent to the server and stored in the table, so stored names
            // never carry outer spaces.
            var name = input.ResponseQueueName.Trim();
            // Runs before the insert, so a refusal throws and no row is written. The queue is
            // created on the caller's server, and the caller is recorded as owner.
            OnServer(CallerId, server => server.SetQueue(name, Parts(input), false));
            // A null parts list is stored as "[]", which reads back as an empty list.
            return Db.ExecuteScalar<int>(
                "insert into skype_queues (organization_id, owner_id, response_queue_name, description, parts) values (@organizationId, @CallerId, @name, @Description, @parts) " +
                "returning skype_queue_id", new { organizationId, CallerId, name, input.Description, parts = JsonConvert.SerializeObject(input.SkypeQueueParts ?? new SkypeQueuePartDto[0]) });
        }

        /// <inheritdoc />
        public IList<SkypeQueueDto> ListSkypeQueues(SkypeQueueSearchDto search)
        {
            // With no search, or an owner id of 0, the "@ownerId = 0" branch matches every row, so
            // all queues are listed.
            var ownerId = search?.UserId.ToUserId() ?? 0;
            return Db.Query<QueueRow>(QueueColumns + "where @ownerId = 0 or owner_id = @ownerId order by skype_queue_id", new { ownerId }).Select(r => r.ToDto()).ToList();
        }

        /// <inheritdoc />
        public int GetOwner(int skypeQueueId)
        {
            // coalesce turns a missing queue into owner 0 instead of null.
            return Db.ExecuteScalar<int>("select coalesce((select owner_id from skype_queues where skype_queue_id = @skypeQueueId), 0)", new { skypeQueueId });
        }

        /// <inheritdoc />
        public SkypeQueueDto GetSkypeQueueDetails(int skypeQueueId)
        {
            return Db.QueryFirstOrDefault<QueueRow>(QueueColumns + "where skype_queue_id = @skypeQueueId", new { skypeQueueId })?.ToDto();
        }

        /// <inheritdoc />
        public bool IsSkypeResponsebelongsToUser(int skypeQueueId, int userId)
        {
            // A missing queue gives owner 0, so for a missing queue this holds only when userId is
            // 0.
            return GetOwner(skypeQueueId) == userId;
        }

        /// <inheritdoc />
        public void DeleteSkypeQueue(int skypeQueueId)
        {
            var queue = GetSkypeQueueDetails(skypeQueueId);
            // The call goes to the owner's server rather than the caller's and passes null parts.
            // The row is deleted only after the server accepts.
            OnServer(GetOwner(skypeQueueId), server => server.SetQueue(queue.ResponseQueueName, null, false));
            Db.Execute("delete from skype_queues where skype_queue_id = @skypeQueueId", new { skypeQueueId });
        }

        /// <inheritdoc />
        public void UpdateNoneStatusSkypeConfiguration(SkypeQueueDto skypeQueue)
        {
            // The stored name is sent because the update below changes only the description and
            // parts, never the name.
            var stored = GetSkypeQueueDetails(skypeQueue.SkypeQueueId);
            OnServer(GetOwner(skypeQueue.SkypeQueueId), server => server.SetQueue(stored.ResponseQueueName, Parts(skypeQueue), true));
            Db.Execute("update skype_queues set description = @Description, parts = @parts where skype_queue_id = @SkypeQueueId",
                new { skypeQueue.SkypeQueueId, skypeQueue.Description, parts = JsonConvert.SerializeObject(skypeQueue.SkypeQueueParts ?? new SkypeQueuePartDto[0]) });
        }

        /// <inheritdoc />
        public SkypeQueueDto GetSkypeQueueProperties(int skypeQueueId)
        {
            return GetSkypeQueueDetails(skypeQueueId);
        }

        private static string[] Parts(SkypeQueueDto queue)
        {
            return (queue.SkypeQueueParts ?? new SkypeQueuePartDto[0]).Select(p => p.ApplicationPath).ToArray();
        }

        /// <summary>
        /// Takes the user's first server role, ordered by skype_server_organisation_id, and runs
        /// the command there. Any result other than LyncServer.Success is thrown as an
        /// InvalidOperationException whose message is that result.
        /// </summary>
        private void OnServer(int userId, Func<Lync.LyncServer, string> command)
        {
            var role = Db.QueryFirstOrDefault<(string IpAddress, string Credential)>(
                "select ip_address, credential from user_organization_server_roles where user_id = @userId order by skype_server_organisation_id limit 1", new { userId });
            var result = LyncServiceProxy.Run(role.IpAddress, role.Credential, command);
            if (result != Lync.LyncServer.Success)
            {
                throw new InvalidOperationException(result);
            }
        }

        private class QueueRow
        {
            public int SkypeQueueId { get; set; }

            public string ResponseQueueName { get; set; }

            public string Description { get; set; }

            public string Parts { get; set; }

            public SkypeQueueDto ToDto()
            {
                return new SkypeQueueDto
                {
                    SkypeQueueId = SkypeQueueId,
                    ResponseQueueName = ResponseQueueName,
                    Description = Description,
                    SkypeQueueParts = JsonConvert.DeserializeObject<List<SkypeQueuePartDto>>(Parts)
                };
            }
        }
    }
}
