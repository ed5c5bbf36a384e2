namespace BRARENEX.Workflow.Apis.Models.ExchangeServer
{
    /// <summary>
    /// The settings that reach an Exchange server and its directory.
    /// </summary>
    public class ExchangeSettingsDto
    {
    }
}
