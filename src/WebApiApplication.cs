/*
 * Loads the shared data constants from the web application's configuration when the ASP.NET
 * application starts.
 */
using System.Web;
using System.Web.Http;
using System.Web.Routing;
using IXVEVO.Selbelia.Web.Common;

namespace IXVEVO.Selbelia.HeadlessApp
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            DataConstants.InitializeFromWebAppConfig();
        }
    }
}
