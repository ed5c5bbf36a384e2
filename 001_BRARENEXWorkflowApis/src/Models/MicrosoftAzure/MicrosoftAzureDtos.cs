namespace BRARENEX.Workflow.Apis.Models.MicrosoftAzure
{
    /// <summary>
    /// A read of the Azure account of a server role: Action names what is read (a detail of the account).
    /// </summary>
    public class MicrosoftAzureDto
    {
        public int ServerRoleId { get; set; }

        public string Action { get; set; }
    }

    /// <summary>
    /// A read of the OS templates of a server role's Azure account, of a region when given.
    /// </summary>
    public class AzureOsTemplateDto
    {
        public string Action { get; set; }

        public string Region { get; set; }
    }

    /// <summary>
    /// What Azure answered: its status (200 when done), message and data.
    /// </summary>
    public class MicrosoftAzureResultDto
    {
        public int Status { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }
    }
}
