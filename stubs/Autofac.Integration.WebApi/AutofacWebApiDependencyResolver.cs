// Stand-in for Autofac's Web API integration (Autofac.WebApi2), which no registry here serves:
// a dependency resolver over an Autofac container with one lifetime scope per request, and the
// registration of a project's Web API controllers.
namespace Autofac.Integration.WebApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Web.Http.Controllers;
    using System.Web.Http.Dependencies;

    /// <summary>
    /// Resolves Web API services and controllers from an Autofac container.
    /// </summary>
    public class AutofacWebApiDependencyResolver : IDependencyResolver
    {
        private readonly ILifetimeScope _scope;
        private readonly bool _owned;

        /// <summary>
        /// Resolves from the given container; each request gets a scope of its own.
        /// </summary>
        public AutofacWebApiDependencyResolver(ILifetimeScope container) : this(container, false)
        {
        }

        private AutofacWebApiDependencyResolver(ILifetimeScope scope, bool owned)
        {
            _scope = scope;
            _owned = owned;
        }

        /// <summary>
        /// The registered service, or null when the container has none (Web API then uses its default).
        /// </summary>
        public object GetService(Type serviceType)
        {
            return _scope.ResolveOptional(serviceType);
        }

        /// <summary>
        /// Every registered implementation of the service.
        /// </summary>
        public IEnumerable<object> GetServices(Type serviceType)
        {
            if (!_scope.IsRegistered(serviceType))
            {
                return Enumerable.Empty<object>();
            }

            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            return (IEnumerable<object>)_scope.Resolve(enumerableType);
        }

        /// <summary>
        /// A new lifetime scope for one request, ended with the request.
        /// </summary>
        public IDependencyScope BeginScope()
        {
            return new AutofacWebApiDependencyResolver(_scope.BeginLifetimeScope(), true);
        }

        /// <summary>
        /// Ends the request's scope; the root container stays.
        /// </summary>
        public void Dispose()
        {
            if (_owned)
            {
                _scope.Dispose();
            }
        }
    }

    /// <summary>
    /// Registration helpers for Web API controllers.
    /// </summary>
    public static class RegistrationExtensions
    {
        /// <summary>
        /// Registers every concrete IHttpController of the given assemblies, a new instance per request.
        /// </summary>
        public static void RegisterApiControllers(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            builder.RegisterAssemblyTypes(assemblies)
                .Where(t => typeof(IHttpController).IsAssignableFrom(t) && !t.IsAbstract)
                .AsSelf()
                .InstancePerDependency();
        }
    }
}
