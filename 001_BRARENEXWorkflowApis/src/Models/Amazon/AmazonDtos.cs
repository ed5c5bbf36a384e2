namespace BRARENEX.Workflow.Apis.Models.Amazon
{
    /// <summary>
    /// The Amazon account whose settings are asked for.
    /// </summary>
    public class AmazonDto
    {
    }

    /// <summary>
    /// The settings of an Amazon account.
    /// </summary>
    public class AmazonDetailsDto
    {
    }
}
