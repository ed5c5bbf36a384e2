namespace BRARENEX.Workflow.Apis.Models.Common
{
    using BRARENEX.Provisioning.ActionsCommon;

    /// <summary>
    /// An answer: its result, status and message.
    /// </summary>
    public class ResponsePacket<T>
    {
        public T Result { get; set; }

        public ServerCRUDResult Status { get; set; }

        public string ResponseMessage { get; set; }
    }

    /// <summary>
    /// The answer of an IP change.
    /// </summary>
    public class ResultantStatus
    {
        public ServerCRUDResult CRUDResult { get; set; }

        public int StartingOffset { get; set; }

        public int EndingOffset { get; set; }

        public long CurrentIPAsInt { get; set; }

        public string CurrentIPAsIPMask { get; set; }

        public long NewIPAsInt { get; set; }

        public string NewIPAsIPMask { get; set; }
    }
}
