/*
 * Builds the OWIN pipeline for the Web API host. Configuration creates an HttpConfiguration and
 * has Initialize fill it and build the Unity container, then registers the authentication
 * middleware, the OAuth token server, bearer-token authentication and finally Web API itself.
 * Initialize maps attribute routes plus a root redirect to the Swagger UI, registers
 * business-logic interfaces with Unity, and sets up the dependency resolver, global handlers and
 * filters, JSON settings and optional Swagger. The container kept in the field is shared by both
 * methods, so Initialize must run before Configuration resolves token and authentication services
 * from it.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using IXVEVO.Selbelia.Web.Authentication;
using Microsoft.Owin;
using Microsoft.Owin.Security.OAuth;
using Owin;
using IXVEVO.Selbelia.Web;
using IXVEVO.Selbelia.Web.Common;
using LocksmithBusinessLogic.CertificateMgmt;
using LocksmithBusinessLogic.CredentialMgmt;
using LocksmithBusinessLogic.DeviceMgmt;
using LocksmithBusinessLogic.GroupMgmt;
using LocksmithBusinessLogic.PolicyMgmt;
using LocksmithBusinessLogic.TaskMgmt;
using Microsoft.Practices.Unity;
using Swashbuckle.Application;
using LocksmithBusinessLogic.Authentication;
using LocksmithBusinessLogic.DiscoveryMgmt;
using LocksmithBusinessLogic.ReportMgmt;
using LocksmithBusinessLogic.SystemMgmt;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using LocksmithBusinessLogic.UserMgmt;

namespace IXVEVO.Selbelia.HeadlessApp
{
    public class WebApiConfig
    {
        /// <summary>
        /// The unity container
        /// </summary>
        private IUnityContainer _unityContainer;
        /// <summary>
        /// OWIN startup entry point; middleware runs in the order it is registered, so the
        /// authentication steps come before Web API handles a request.
        /// </summary>
        public void Configuration(IAppBuilder app)
        {
            HttpConfiguration config = new HttpConfiguration();

            // Must come first: it creates _unityContainer, which the OAuth options below resolve
            // services from, and resolving from a null container would fail.
            Initialize(config);

            // Added ahead of the OAuth server, so this middleware sees requests, token requests
            // included, before it does.
            app.Use<AuthenticationMessageHandlingMiddleware>();
            
            // Setup the authorization server
            app.UseOAuthAuthorizationServer(new OAuthAuthorizationServerOptions
            {
                TokenEndpointPath = new PathString(DataConstants.TokenUrl),
                AccessTokenExpireTimeSpan = TimeSpan.FromMinutes(DataConstants.AccessTokenExpiryTimeInMins),
                Provider = new SimpleAuthorizationServerProvider(_unityContainer.Resolve<IAuthentication>()),
                RefreshTokenProvider = new RefreshAuthenticationTokenProvider(_unityContainer.Resolve<ITokenManager>()),
                AccessTokenProvider = new AccessAuthenticationTokenProvider(_unityContainer.Resolve<ITokenManager>())
            });

            // Bearer token authentication
            app.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions
            {
                Provider = new SimpleBearerAuthenticationProvider()
            });

            // Registered last, so Web API receives requests after the OAuth middleware has handled
            // token requests and bearer tokens.
            app.UseWebApi(config);
        }

        /// <param name="config">HttpConfiguration</param>
        public void Initialize(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
            config.Routes.MapHttpRoute(
                "Swagger UI",
                "",
                null,
                null,
                new RedirectHandler(message => message.RequestUri.ToString().TrimEnd('/')
                                                               , "swagger/ui/index")
                );
            // The container is created here and kept in the field for Configuration; calling
            // Initialize again replaces it with a new, empty one.
            _unityContainer = new UnityContainer();
            // Each manager gets a hierarchical lifetime, so Unity keeps one instance per container
            // or child container rather than a new one per resolve.
            _unityContainer.RegisterType<IGroupManager, GroupManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<ITaskManager, TaskManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IDeviceManager, DeviceManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IPolicyManager, PolicyManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<ITemplateManager, TemplateManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<ITokenManager, TokenManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IAuthentication, DefaultAuthentication>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IUserMgmt, WindowsUserMgmt>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IDiscoveryManager, DiscoveryManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IAuthenticationSettings, AuthenticationSettings>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<ISmtpSettingsManager, SmtpSettingsManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IAppSettingsManager, AppSettingsManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IUserRoleManager, UserRoleManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IResolveAddress, LocksmithBusinessLogic.DeviceMgmt.ResolveAddressManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<ICredentialManager, CredentialManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IInstantOnSettings, InstantOnSettingsManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<ICertificateManager, CertificateManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IDeviceReportManager, DeviceReportManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IProductInfo, ProductInfoManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IRecommendationsScore, RecommendationsScoreManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IScheduledReportsManager, ScheduledReportsManager>(new HierarchicalLifetimeManager());
            _unityContainer.RegisterType<IUser, User>(new HierarchicalLifetimeManager());

            // From here on controllers are built through Unity and receive the managers registered
            // above.
            config.DependencyResolver = new UnityResolver(_unityContainer);
            ConfigureFilters(config, _unityContainer);

            // JSON properties are written in camelCase, and enums are written as their names
            // rather than as numbers.
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            config.Formatters.JsonFormatter.SerializerSettings.Converters.Add(new StringEnumConverter());
            // Replaces the default API explorer, which Swashbuckle uses to find the actions it
            // documents.
            config.Services.Replace(typeof(System.Web.Http.Description.IApiExplorer), new OptInApiExplorer(config));

            EnableSwagger(config);

            BussinessLogicInstanceCreator.CreateSingletonInstance();
        }

        /// <summary>
        /// The status-code handler and the first three filters are resolved from the container so
        /// Unity can supply their constructor dependencies, and the bearer filter receives the
        /// registered ITokenManager.
        /// </summary>
        private static void ConfigureFilters(HttpConfiguration config, IUnityContainer container)
        {
            config.MessageHandlers.Add(container.Resolve<StatusCodeHandler>());
            config.Filters.Add(container.Resolve<StatusCodeExceptionFilter>());
            config.Filters.Add(container.Resolve<ValidateModelAttribute>());
            config.Filters.Add(container.Resolve<TracingFilter>());
            config.Filters.Add(new RequireHttpsAttribute());
            config.Filters.Add(new BearerAuthenticationFilter(container.Resolve<ITokenManager>()));
            config.Filters.Add(new RequirePermissionAttribute());
        }

        private static void EnableSwagger(HttpConfiguration config)
        {
            // Swagger and its UI are set up only when the configured documentation flag is on.
            if (DataConstants.EnableApiDocumentation)
            {
                config.EnableSwagger(c =>
                {
                    c.SingleApiVersion("v1", "IXVEVO JetAdvantage Security Manager API");
                    c.IncludeXmlComments(GetXmlCommentsPath());


                    // Uses namespace-qualified type names as schema ids, so types that share a
                    // short name in different namespaces do not collide.
                    c.UseFullTypeNameInSchemaIds();

                }).EnableSwaggerUi();
            }

        }

        /// <summary>
        /// Builds the path of the XML documentation file under the application's base directory,
        /// which Swagger reads for descriptions.
        /// </summary>
        private static string GetXmlCommentsPath()
        {
            var appDomainBase = AppDomain.CurrentDomain.BaseDirectory;
            return appDomainBase + "\\APIDocs\\LocksmithWebDoc.XML";
        }
    }
}
