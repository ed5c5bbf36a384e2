namespace BRARENEX.Provisioning.Endpoints.Interfaces
{
    /// <summary>
    /// The endpoint that reaches one virtualization server.
    /// </summary>
    public interface IVirtualizationEndpoint
    {
    }
}
