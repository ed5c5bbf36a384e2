namespace BRARENEX.Workflow.Apis.Models.CloudVirtualization
{
    /// <summary>
    /// A cloud virtual machine.
    /// </summary>
    public class CloudVirtualMachineDto
    {
    }

    /// <summary>
    /// A page of cloud virtual machines.
    /// </summary>
    public class CloudVirtualMachinesDto
    {
    }

    /// <summary>
    /// The filter and page of a cloud virtual machine list.
    /// </summary>
    public class CloudVirtualMachineSearchDto
    {
    }

    /// <summary>
    /// The state to set on a cloud virtual machine.
    /// </summary>
    public class CloudVirtualMachineStatusDto
    {
    }

    /// <summary>
    /// A cloud virtual machine to create.
    /// </summary>
    public class CloudAddVmDto
    {
    }

    /// <summary>
    /// The result of creating or changing a cloud virtual machine.
    /// </summary>
    public class CloudVmAddUpdateResultDto
    {
    }

    /// <summary>
    /// A cloud virtual machine to move to another owner.
    /// </summary>
    public class TransferCloudVmDto
    {
    }

    /// <summary>
    /// The password of a cloud virtual machine.
    /// </summary>
    public class FetchCloudMachinePasswordDto
    {
    }

    /// <summary>
    /// The Azure account settings.
    /// </summary>
    public class AzureConfigurationDto
    {
    }
}
