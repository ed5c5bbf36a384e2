namespace BRARENEX.Workflow.Apis.Models.ResourcesReport
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.ServerResourcesReport;

    /// <summary>
    /// Servers grouped by the product they serve.
    /// </summary>
    public class RolesProductWiseReportDto
    {
        public List<ProductRolesDto> Products { get; set; } = new List<ProductRolesDto>();
    }

    /// <summary>
    /// The servers of one product.
    /// </summary>
    public class ProductRolesDto
    {
        public ProductTypeEnum Role { get; set; }

        public List<ServerSqlToGetMaxSpaceUsedDtoFromDbOut> Servers { get; set; }
    }

    /// <summary>
    /// Reads the product-wise report.
    /// </summary>
    public static class RolesProductWiseReportExtensions
    {
        /// <summary>
        /// The report's entries of the product.
        /// </summary>
        public static IEnumerable<ProductRolesDto> ExtractRolesList(this RolesProductWiseReportDto report, ProductTypeEnum role)
        {
            return report.Products.Where(product => product.Role == role);
        }
    }
}
