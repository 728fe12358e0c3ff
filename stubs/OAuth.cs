// Stand-in for Katana's OAuth (Microsoft.Owin.Security.OAuth): takes the options, adds no middleware.
using System;
using Microsoft.Owin.Security.Infrastructure;
using Owin;

namespace Microsoft.Owin.Security.Infrastructure
{
    /// <summary>
    /// Declares no members, unlike Katana's interface, which requires Create, CreateAsync, Receive
    /// and ReceiveAsync.
    /// </summary>
    public interface IAuthenticationTokenProvider { }
}

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerProvider { }

    public class OAuthBearerAuthenticationProvider { }

    public class OAuthAuthorizationServerOptions
    {
        public PathString TokenEndpointPath { get; set; }
        public TimeSpan AccessTokenExpireTimeSpan { get; set; }
        public OAuthAuthorizationServerProvider Provider { get; set; }
        public IAuthenticationTokenProvider RefreshTokenProvider { get; set; }
        public IAuthenticationTokenProvider AccessTokenProvider { get; set; }
    }

    public class OAuthBearerAuthenticationOptions
    {
        public OAuthBearerAuthenticationProvider Provider { get; set; }
    }

    public static class OAuthAppBuilderExtensions
    {
        public static IAppBuilder UseOAuthAuthorizationServer(this IAppBuilder app, OAuthAuthorizationServerOptions options) => app;

        public static IAppBuilder UseOAuthBearerAuthentication(this IAppBuilder app, OAuthBearerAuthenticationOptions options) => app;
    }
}
