namespace BRARENEX.Provisioning.ActionsCommon
{
    /// <summary>
    /// The outcome of a provisioning action.
    /// </summary>
    public enum ServerCRUDResult
    {
        Ok,
        Exists,
        NotFound,
        ExecFailed,
        UnableToConnect,
        NoServerAvailable,
        InsufficientQuota,
        AllocationServerRoleNotFound,
        SysUserNotValited
    }

    /// <summary>
    /// The status a server answers.
    /// </summary>
    public enum ServerStatus
    {
        Ok = 0,
        Failed = 1
    }

    /// <summary>
    /// The outcome of a provisioning action, as the transactions answer it.
    /// </summary>
    public class CrudResult
    {
        public ServerCRUDResult CRUDResult { get; set; }
    }
}
