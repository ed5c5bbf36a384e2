namespace BRARENEX.Web.Models.CustomerSettings
{
    /// <summary>
    /// A customer's load-balancer setting.
    /// </summary>
    public class LoadBalancerSettingDto
    {
        public int UserId { get; set; }
    }
}
