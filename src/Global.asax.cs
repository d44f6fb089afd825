/*
 * At application start, passes the global Web API configuration to WebApiConfig.Register, which
 * enables CORS and attribute routing.
 */
using System;
using System.Web;
using System.Web.Http;

namespace VehicleService
{
	public class WebApiApplication : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			GlobalConfiguration.Configure(WebApiConfig.Register);
		}
	}
}
