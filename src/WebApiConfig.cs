using System.Web.Http;

namespace VehicleService
{
	public static class WebApiConfig
	{
		/// <summary>
		/// EnableCors must run here for the EnableCors attribute on the controller to take effect;
		/// without it the attribute is ignored.
		/// </summary>
		public static void Register(HttpConfiguration config)
		{
			// Enable CORS (cross-origin resource sharing) for making requests from the web client
			config.EnableCors();

			// Web API configuration and services
			config.MapHttpAttributeRoutes();
		}
	}
}
