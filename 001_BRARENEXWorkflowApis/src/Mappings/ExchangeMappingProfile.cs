/*
 * Registers AutoMapper maps between the Exchange and Office 365 request models, the provisioning
 * DTOs and the repository entities. Every map except one relies on AutoMapper's convention of
 * copying members whose names match. Renaming a property on either side therefore leaves the
 * target member at its default without any error. The maps take effect only once this profile is
 * added to a mapper configuration.
 */
namespace BRARENEX.Workflow.Apis.Mappings
{
    using AutoMapper;
    using BRARENEX.Common.Provisioning.Dtos.User;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Models.Office365;
    using BRARENEX.Workflow.Apis.Models.Servers;
    using BRARENEX.Workflow.Apis.Repositories.Interfaces;
    using Stubs.Exchange;
    using Provisioning = BRARENEX.Common.Provisioning.Dtos.Exchange;

    /// <summary>
    /// The maps of the Exchange actions.
    /// </summary>
    public class ExchangeMappingProfile : Profile
    {
        /// <summary>
        /// The maps.
        /// </summary>
        public ExchangeMappingProfile()
        {
            // One source type feeds three different targets, and each target gets only the members
            // whose names it shares with ExchangeResourceMailboxDto.
            CreateMap<ExchangeResourceMailboxDto, GetExchangeServerInputDto>();
            CreateMap<ExchangeResourceMailboxDto, UserExchangeServerDto>();
            CreateMap<ExchangeResourceMailboxDto, ExchangeResourceMailboxResponseDto>();
            CreateMap<CreateArchiveMailboxDto, Provisioning.MailboxArchiveDto>();
            CreateMap<UpdateArchiveMailboxDto, Provisioning.MailboxArchiveDto>();
            CreateMap<ExchangeRecipientListDto, Provisioning.ExchangeRecipientListDto>();
            // The same recipient list fills two provisioning types, each taking only the members
            // it has by name.
            CreateMap<ExchangeRecipientListDto, Provisioning.ExchangeResourceDelegatesDto>();
            CreateMap<ExchangeMailboxForwardingDto, Provisioning.ExchangeMailboxForwardingDto>();
            CreateMap<ServerDto, ServerDto>();
            // This is the only map with explicit members. Name and UserName both take Alias, and
            // EmailAddress takes PrimarySmtpAddress. FirstName and LastName are read from
            // Properties only when the key exists and are null otherwise, so a missing key never
            // throws. IsMailboxEnabled is true only when IsMailbox and Enabled are both true. For
            // Alias "jdoe" with no "LastName" key, Name and UserName are "jdoe" and LastName is
            // null.
            CreateMap<ExchangeRecipient, ExchangeRecipientDto>()
                .ForMember(d => d.EmailAddress, o => o.MapFrom(s => s.PrimarySmtpAddress))
                .ForMember(d => d.Name, o => o.MapFrom(s => s.Alias))
                .ForMember(d => d.UserName, o => o.MapFrom(s => s.Alias))
                .ForMember(d => d.FirstName, o => o.MapFrom(s => s.Properties.ContainsKey("FirstName") ? s.Properties["FirstName"] : null))
                .ForMember(d => d.LastName, o => o.MapFrom(s => s.Properties.ContainsKey("LastName") ? s.Properties["LastName"] : null))
                .ForMember(d => d.IsMailboxEnabled, o => o.MapFrom(s => s.IsMailbox && s.Enabled));

            // Office 365 resource mailboxes (a type mapped to itself or to a base type needs no map).
            CreateMap<O365ResourceMailboxSearchDto, O365ResourceMailboxSearchEntity>();
            // Two different sources, this one and ExchangeMailboxForwardingDto below, both fill
            // ExchangeUserEntity, each with only its own matching members.
            CreateMap<UpdateUserGeneralPropertiesDto, ExchangeUserEntity>();
            CreateMap<UpdateUserGeneralPropertiesDto, MailboxDto>();
            CreateMap<UserMailboxAdvancedPropertiesDto, ExchangeUserMailboxAdvancedPropertiesDto>();
            CreateMap<ExchangeRecipientDto, ExchangeRecipientEntity>();
            CreateMap<ExchangeMailboxForwardingDto, ExchangeUserEntity>();
            CreateMap<ResourceMailboxPropertiesDto, ResourceMailboxGlobalPolicySettingsEntity>();
        }
    }
}
