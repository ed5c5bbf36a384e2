namespace BRARENEX.Provisioning.Endpoints
{
    using BRARENEX.Common.Config;
    using BRARENEX.Provisioning.ActionsCommon;

    /// <summary>
    /// What a web server answers to a push (start, stop, package).
    /// </summary>
    public class ServerResult
    {
        public ServerCRUDResult Status { get; set; }

        public ResultType ResultTypeMessage { get; set; }

        public string ResultMessage { get; set; }
    }
}
