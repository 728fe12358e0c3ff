// Stand-in for Katana's OWIN (Owin, Microsoft.Owin) and its ASP.NET host (Microsoft.Owin.Host.SystemWeb).
using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.WebHost;
using System.Web.Routing;
using Owin;

namespace Owin
{
    /// <summary>
    /// Use&lt;T&gt; and UseWebApi are interface members in this stub, whereas Katana and Web API's
    /// OWIN package declare them as extension methods.
    /// </summary>
    public interface IAppBuilder
    {
        IAppBuilder Use(object middleware, params object[] args);
        IAppBuilder Use<T>(params object[] args);
        IAppBuilder UseWebApi(HttpConfiguration config);
    }
}

namespace Microsoft.Owin
{
    public struct PathString
    {
        /// <summary>
        /// The value is dropped, unlike Katana, whose PathString keeps it in Value and rejects a
        /// non-empty value that does not start with a slash.
        /// </summary>
        public PathString(string value) { }
    }

    public interface IOwinContext
    {
        /// <summary>
        /// Katana's context exposes Request, Response and Environment rather than an HttpContext.
        /// </summary>
        HttpContext HttpContext { get; }
    }

    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next) => Next = next;
        protected OwinMiddleware Next { get; }
        public abstract Task Invoke(IOwinContext context);
    }
}

namespace Microsoft.Owin.Host.SystemWeb
{
    // Runs the owin:appStartup class on the first request, then each request through its middleware.
    public class OwinHttpHandler : HttpTaskAsyncHandler
    {
        private static readonly Lazy<OwinMiddleware> _chain = new(() =>
        {
            var startupType = Type.GetType(ConfigurationManager.AppSettings["owin:appStartup"], true);
            var builder = new AppBuilder();
            startupType.GetMethod("Configuration").Invoke(Activator.CreateInstance(startupType), new object[] { builder });
            return builder.Chain(null);
        });

        public override Task ProcessRequestAsync(HttpContext context) => _chain.Value.Invoke(new OwinContext { HttpContext = context });
    }

    internal class OwinContext : IOwinContext
    {
        public HttpContext HttpContext { get; set; }
    }

    internal class AppBuilder : IAppBuilder
    {
        public Func<OwinMiddleware, OwinMiddleware> Chain { get; private set; } = last => last;

        public IAppBuilder Use(object middleware, params object[] args)
        {
            var chain = Chain;
            // Only a middleware Type is accepted, unlike Katana, which also takes delegates and
            // middleware instances.
            Chain = next => chain((OwinMiddleware)Activator.CreateInstance((Type)middleware, args.Prepend(next).ToArray()));
            return this;
        }

        public IAppBuilder Use<T>(params object[] args) => Use(typeof(T), args);

        public IAppBuilder UseWebApi(HttpConfiguration config) => Use(typeof(WebApiMiddleware), config);
    }

    // Ends the chain in Web API, less the ASP.NET route data, which matches none of Web API's routes.
    internal class WebApiMiddleware : OwinMiddleware
    {
        private readonly HttpControllerHandler _handler;

        public WebApiMiddleware(OwinMiddleware next, HttpConfiguration config) : base(next)
            => _handler = new HttpControllerHandler(new RouteData(), new RouteDataRemover { InnerHandler = new HttpServer(config) });

        public override Task Invoke(IOwinContext context) => _handler.ProcessRequestAsync(context.HttpContext);

        private class RouteDataRemover : DelegatingHandler
        {
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.GetRequestContext().RouteData = null;
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
