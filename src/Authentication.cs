/*
 * Holds the authentication types that are wired into OWIN and Web API. There is a middleware that
 * passes each request straight on to the next one, and OAuth server and bearer providers that keep
 * their base behaviour. There are also token providers and a filter whose constructors take an
 * ITokenManager or IAuthentication without storing it.
 */
using System.Threading.Tasks;
using System.Web.Http.Filters;
using LocksmithBusinessLogic.Authentication;
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.OAuth;

namespace IXVEVO.Selbelia.Web.Authentication
{
    public class AuthenticationMessageHandlingMiddleware : OwinMiddleware
    {
        public AuthenticationMessageHandlingMiddleware(OwinMiddleware next) : base(next) { }

        /// <summary>
        /// Returns the next middleware's task, so this step ends when the rest of the chain does.
        /// </summary>
        public override Task Invoke(IOwinContext context) => Next.Invoke(context);
    }

    public class SimpleAuthorizationServerProvider : OAuthAuthorizationServerProvider
    {
        public SimpleAuthorizationServerProvider(IAuthentication authentication) { }
    }

    public class RefreshAuthenticationTokenProvider : IAuthenticationTokenProvider
    {
        public RefreshAuthenticationTokenProvider(ITokenManager tokenManager) { }
    }

    public class AccessAuthenticationTokenProvider : IAuthenticationTokenProvider
    {
        public AccessAuthenticationTokenProvider(ITokenManager tokenManager) { }
    }

    public class SimpleBearerAuthenticationProvider : OAuthBearerAuthenticationProvider { }

    public class BearerAuthenticationFilter : AuthorizationFilterAttribute
    {
        public BearerAuthenticationFilter(ITokenManager tokenManager) { }
    }
}
