namespace BRARENEX.Workflow.Apis.Models.Shared
{
    /// <summary>
    /// An amount in a currency, with its display text.
    /// </summary>
    public class MoneyDto
    {
        public decimal Amount { get; set; }

        public string CurrencyCode { get; set; }

        public string DisplayDescription { get; set; }
    }

    /// <summary>
    /// The body of the Office 365 and Azure answers: the message, the count of all records, the data and its metadata.
    /// </summary>
    public class ApiResponseDto
    {
        public string Message { get; set; }

        public long TotalRecords { get; set; }

        public object Data { get; set; }

        public object MetaData { get; set; }
    }

    /// <summary>
    /// A queued provisioning job: what a worker of the kind runs, with its payload (JSON).
    /// </summary>
    public class BackgroundJobDto
    {
        public int JobId { get; set; }

        public string JobType { get; set; }

        public int ProvisioningServer { get; set; }

        public int ProvisioningServerType { get; set; }

        public int ExecutionOrder { get; set; }

        public int CustomerDetailId { get; set; }

        public int ComponentId { get; set; }

        public string Description { get; set; }

        public string Config { get; set; }

        public string Status { get; set; }

        public System.DateTime CreatedDate { get; set; }
    }
}
