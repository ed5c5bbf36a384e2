namespace BRARENEX.Workflow.Apis.ClickAppService
{
    /// <summary>
    /// The licence service's answer to every ActivationSoap call.
    /// </summary>
    public class HCResponse
    {
    }
}
