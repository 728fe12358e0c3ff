// Stand-in for Swashbuckle.Core: the Swagger 2.0 document, a plain UI page and the redirect handler.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        /// <summary>
        /// Returns the docs config itself, whereas Swashbuckle returns a separate object that
        /// carries EnableSwaggerUi and also lets configure be null.
        /// </summary>
        public static SwaggerDocsConfig EnableSwagger(this HttpConfiguration config, Action<SwaggerDocsConfig> configure)
        {
            var docsConfig = new SwaggerDocsConfig(config);
            configure(docsConfig);
            config.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new AnswerHandler(docsConfig.GetDocument));
            return docsConfig;
        }
    }

    public class SwaggerDocsConfig
    {
        private readonly HttpConfiguration _config;
        private string _version;
        private string _title;
        private string _xmlCommentsPath;

        internal SwaggerDocsConfig(HttpConfiguration config) => _config = config;

        public void SingleApiVersion(string version, string title) => (_version, _title) = (version, title);

        /// <summary>
        /// A later call replaces the path, unlike Swashbuckle, which adds every XML file it is
        /// given.
        /// </summary>
        public void IncludeXmlComments(string xmlCommentsPath) => _xmlCommentsPath = xmlCommentsPath;

        // No schemas are written, so there are no schema ids to name.
        public void UseFullTypeNameInSchemaIds() { }

        public void EnableSwaggerUi()
        {
            var page = $"<a href=\"../docs/{_version}\">{_title}</a>";
            _config.Routes.MapHttpRoute("swagger_ui", "swagger/ui/index", null, null, new AnswerHandler(request => AnswerHandler.Text(page, "text/html")));
        }

        /// <summary>
        /// Each operation gets only a summary, while Swashbuckle also writes parameters, responses
        /// and schema definitions.
        /// </summary>
        internal HttpResponseMessage GetDocument(HttpRequestMessage request)
        {
            var members = XDocument.Load(_xmlCommentsPath).Descendants("member");
            var paths = new JObject();
            foreach (var api in _config.Services.GetApiExplorer().ApiDescriptions)
            {
                var method = ((ReflectedHttpActionDescriptor)api.ActionDescriptor).MethodInfo;
                var name = $"M:{method.DeclaringType.FullName}.{method.Name}";
                var summary = members.FirstOrDefault(m => m.Attribute("name").Value.Split('(')[0] == name)?.Element("summary");
                var operations = paths["/" + api.RelativePath.Split('?')[0]] ??= new JObject();
                operations[api.HttpMethod.Method.ToLowerInvariant()] = new JObject { ["summary"] = summary?.Value.Trim() };
            }
            var info = new JObject { ["version"] = _version, ["title"] = _title };
            return AnswerHandler.Text(new JObject { ["swagger"] = "2.0", ["info"] = info, ["paths"] = paths }.ToString(), "application/json");
        }
    }

    public class RedirectHandler : AnswerHandler
    {
        public RedirectHandler(Func<HttpRequestMessage, string> rootUrl, string path) : base(request =>
            new HttpResponseMessage(HttpStatusCode.MovedPermanently) { Headers = { Location = new Uri(rootUrl(request) + "/" + path) } })
        {
        }
    }

    public class AnswerHandler : HttpMessageHandler
    {
        private readonly Func<HttpRequestMessage, HttpResponseMessage> _answer;

        internal AnswerHandler(Func<HttpRequestMessage, HttpResponseMessage> answer) => _answer = answer;

        internal static HttpResponseMessage Text(string content, string mediaType)
            => new HttpResponseMessage { Content = new StringContent(content, Encoding.UTF8, mediaType) };

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            => Task.FromResult(_answer(request));
    }
}
