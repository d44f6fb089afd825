// Stand-in for Microsoft.AspNet.WebApi.Cors, not served here: EnableCors() adds a handler that
// answers CORS requests as the routed controller's EnableCors attribute says.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Cors;

namespace System.Web.Http.Cors
{
	public class EnableCorsAttribute : Attribute
	{
		internal readonly string Origins, Headers, Methods;

		public EnableCorsAttribute(string origins, string headers, string methods)
		{
			Origins = origins;
			Headers = headers;
			Methods = methods;
		}
	}
}

namespace System.Web.Http
{
	public static class CorsHttpConfigurationExtensions
	{
		public static void EnableCors(this HttpConfiguration config)
		{
			config.MessageHandlers.Add(new CorsMessageHandler());
		}
	}

	class CorsMessageHandler : DelegatingHandler
	{
		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var origin = Header(request, "Origin");
			var method = Header(request, "Access-Control-Request-Method");
			var headers = Header(request, "Access-Control-Request-Headers");
			var cors = origin == null ? null : FindAttribute(request);
			var allowed = cors != null && Allows(cors.Origins, origin);
			var preflight = origin != null && method != null && request.Method == HttpMethod.Options;
			// A preflight is answered here, since no action takes OPTIONS
			allowed = allowed && (!preflight || Allows(cors.Methods, method) && (headers == null || Allows(cors.Headers, headers)));
			var response = preflight ? request.CreateResponse(allowed ? HttpStatusCode.OK : HttpStatusCode.BadRequest) : await base.SendAsync(request, cancellationToken);
			if (allowed)
			{
				response.Headers.Add("Access-Control-Allow-Origin", origin);
			}
			if (allowed && preflight)
			{
				response.Headers.Add("Access-Control-Allow-Methods", method);
				// Adds nothing when no headers were asked
				response.Headers.TryAddWithoutValidation("Access-Control-Allow-Headers", headers);
			}
			return response;
		}

		static string Header(HttpRequestMessage request, string name)
		{
			return request.Headers.TryGetValues(name, out var values) ? string.Join(",", values) : null;
		}

		// A list is "*" or comma-separated; it allows the values when it names every one
		static bool Allows(string list, string values)
		{
			return list == "*" || values.Split(',').All(v => list.Split(',').Any(n => string.Equals(n.Trim(), v.Trim(), StringComparison.OrdinalIgnoreCase)));
		}

		// The attribute of the controller that the request routes to
		static EnableCorsAttribute FindAttribute(HttpRequestMessage request)
		{
			var config = request.GetConfiguration();
			var routeData = config.Routes.GetRouteData(request);
			if (routeData == null)
			{
				return null;
			}
			request.SetRouteData(routeData);
			var controller = config.Services.GetHttpControllerSelector().SelectController(request);
			return controller.GetCustomAttributes<EnableCorsAttribute>().FirstOrDefault();
		}
	}
}
