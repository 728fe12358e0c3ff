/*
 * Adapts a Unity container to Web API's IDependencyResolver and declares an API explorer, a
 * message handler and filter attributes that add nothing to their base classes. BeginScope wraps a
 * child container for each scope, and Dispose disposes whichever container that resolver wraps.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Dependencies;
using System.Web.Http.Description;
using System.Web.Http.Filters;

namespace IXVEVO.Selbelia.Web
{
    public class UnityResolver : IDependencyResolver
    {
        private readonly IUnityContainer _container;

        public UnityResolver(IUnityContainer container) => _container = container;

        // Null for a type that the container cannot build, so that Web API keeps its own.
        public object GetService(Type serviceType)
        {
            try
            {
                return _container.Resolve(serviceType);
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike GetService, this method catches no failure here, so a resolution error reaches
        /// Web API.
        /// </summary>
        public IEnumerable<object> GetServices(Type serviceType) => _container.ResolveAll(serviceType);

        /// <summary>
        /// The child container sees the parent's registrations, and disposing the scope disposes
        /// only the child.
        /// </summary>
        public IDependencyScope BeginScope() => new UnityResolver(_container.CreateChildContainer());

        public void Dispose() => _container.Dispose();
    }

    public class OptInApiExplorer : ApiExplorer
    {
        public OptInApiExplorer(HttpConfiguration configuration) : base(configuration) { }
    }

    public class StatusCodeHandler : DelegatingHandler { }

    public class StatusCodeExceptionFilter : ExceptionFilterAttribute { }

    public class ValidateModelAttribute : ActionFilterAttribute { }

    public class TracingFilter : ActionFilterAttribute { }

    public class RequireHttpsAttribute : AuthorizationFilterAttribute { }

    public class RequirePermissionAttribute : AuthorizeAttribute { }
}
