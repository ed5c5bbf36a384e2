namespace BRARENEX.Workflow.Apis.Models.Gateway
{
    /// <summary>
    /// A payment gateway.
    /// </summary>
    public class GatewayDto
    {
    }

    /// <summary>
    /// The filter and page of a gateway list.
    /// </summary>
    public class GatewaySearchDto
    {
    }

    /// <summary>
    /// The filter of the gateways of a user.
    /// </summary>
    public class UserGatewaySearchDto
    {
    }

    /// <summary>
    /// The settings of a payment gateway.
    /// </summary>
    public class GatewayConfigVariablesDto
    {
    }

    /// <summary>
    /// The currencies of a payment gateway.
    /// </summary>
    public class GatewayCurrencySettingDto
    {
    }
}
