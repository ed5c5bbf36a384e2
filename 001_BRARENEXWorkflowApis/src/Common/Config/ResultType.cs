namespace BRARENEX.Common.Config
{
    /// <summary>
    /// The outcome of a server push.
    /// </summary>
    public enum ResultType
    {
        Success,
        Warning,
        Error
    }
}
