namespace BRARENEX.Workflow.Apis.Mappings
{
    using AutoMapper;
    using BRARENEX.Workflow.Apis.Models.Website;

    /// <summary>
    /// The website maps: the list filters to the transactions' filter, and a parked-domain binding to the page's answer.
    /// </summary>
    public class WebsitesMappingProfile : Profile
    {
        /// <summary>
        /// The maps.
        /// </summary>
        public WebsitesMappingProfile()
        {
            CreateMap<WebsiteSearchDto, WebsitesSearch>();
            CreateMap<ImportWebsiteSearchDto, WebsitesSearch>();
            CreateMap<ParkedDomain, ParkedDomainDto>();
        }
    }
}
