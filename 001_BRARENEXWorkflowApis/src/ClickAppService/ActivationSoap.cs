namespace BRARENEX.Workflow.Apis.ClickAppService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ClickAppService.ActivationSoap")]
    public interface ActivationSoap
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ActivateSerial", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse ActivateSerial(string SerialKey, string SystemHash, string SystemName, string RandomNumber, string BuildReleaseDate, string ContactName, string ContactCompany, string ContactEmail, string ContactPhone, string ContactCountry);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ActivateSerial", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> ActivateSerialAsync(string SerialKey, string SystemHash, string SystemName, string RandomNumber, string BuildReleaseDate, string ContactName, string ContactCompany, string ContactEmail, string ContactPhone, string ContactCountry);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ActivateSerialKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse ActivateSerialKey(string SerialKey, string SystemHash, string SystemName, string RandomNumber, string BuildReleaseDate, string ContactName, string ContactCompany, string ContactEmail, string ContactPhone, string ContactCountry, System.Xml.XmlNode OptionalParam);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ActivateSerialKey", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> ActivateSerialKeyAsync(string SerialKey, string SystemHash, string SystemName, string RandomNumber, string BuildReleaseDate, string ContactName, string ContactCompany, string ContactEmail, string ContactPhone, string ContactCountry, System.Xml.XmlNode OptionalParam);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Deactivate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse Deactivate(string SerialKey, string SystemHash, string RandomNumber);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Deactivate", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> DeactivateAsync(string SerialKey, string SystemHash, string RandomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSerialKeyInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse GetSerialKeyInfo(string SerialKey, string SystemHash, string RandomNumber);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetSerialKeyInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> GetSerialKeyInfoAsync(string SerialKey, string SystemHash, string RandomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateSSUP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse ValidateSSUP(string SerialKey, string SystemHash, string BuildReleaseDate, string RandomNumber);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ValidateSSUP", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> ValidateSSUPAsync(string SerialKey, string SystemHash, string BuildReleaseDate, string RandomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetHostMessages", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse GetHostMessages(string SerialKey, string SystemName, string SystemHash, string Email, string RandomNumber);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetHostMessages", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> GetHostMessagesAsync(string SerialKey, string SystemName, string SystemHash, string Email, string RandomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetHostMessagesEx", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse GetHostMessagesEx(string RandomNumber);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetHostMessagesEx", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> GetHostMessagesExAsync(string RandomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SubmitSPLAReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse SubmitSPLAReport(string SerialKey, string SystemHash, string SystemName, string RandomNumber, string ServiceType, System.Xml.XmlNode ReportParam);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SubmitSPLAReport", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> SubmitSPLAReportAsync(string SerialKey, string SystemHash, string SystemName, string RandomNumber, string ServiceType, System.Xml.XmlNode ReportParam);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetClickApps", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse GetClickApps(string RandomNumber);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetClickApps", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> GetClickAppsAsync(string RandomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetUtility", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse GetUtility(string RandomNumber, string UtilityName);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetUtility", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> GetUtilityAsync(string RandomNumber, string UtilityName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetProducts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HCResponse GetProducts(string RandomNumber, int ProductType);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetProducts", ReplyAction="*")]
        System.Threading.Tasks.Task<HCResponse> GetProductsAsync(string RandomNumber, int ProductType);
    }
}
