namespace BRARENEX.Workflow.Apis
{
    using System.Reflection;
    using System.Web.Http;
    using AutoMapper;
    using Autofac;
    using Autofac.Integration.WebApi;
    using Dapper;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// Web API configuration: attribute routes, the Autofac container and the dependency resolver.
    /// </summary>
    public static class WebApiConfig
    {
        /// <summary>
        /// Maps the attribute routes and resolves controllers and transactions from the container.
        /// </summary>
        /// <param name="config">The configuration to fill.</param>
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();

            // Answers are written by their properties, [Serializable] ones too (FluentValidation's ValidationFailure).
            ((DefaultContractResolver)config.Formatters.JsonFormatter.SerializerSettings.ContractResolver).IgnoreSerializableAttribute = true;

            DefaultTypeMap.MatchNamesWithUnderscores = true;

            // The static Mapper that the controllers call: every AutoMapper Profile of this assembly (src/Mappings).
            var assembly = Assembly.GetExecutingAssembly();
            Mapper.Reset();
            Mapper.Initialize(cfg => cfg.AddProfiles(assembly));

            var builder = new ContainerBuilder();
            builder.RegisterApiControllers(assembly);
            builder.RegisterAssemblyTypes(assembly)
                .Where(t => t.Namespace == "BRARENEX.Workflow.Apis.Transactions" && t.Name.EndsWith("Transaction") && !t.IsAbstract)
                .AsImplementedInterfaces()
                .InstancePerLifetimeScope();
            config.DependencyResolver = new AutofacWebApiDependencyResolver(builder.Build());
        }
    }
}
