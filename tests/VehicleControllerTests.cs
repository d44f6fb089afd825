/*
 * Exercises the vehicle API end to end through an in-memory HttpServer configured by
 * WebApiConfig.Register, with no network. Send builds and sends each request, List turns the
 * returned vehicle array into a short string, and Cors collects the Access-Control headers. The
 * constructor resets the controller's static state before every test.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using VehicleService;
using VehicleService.Controllers;
using VehicleService.Models;
using Xunit;

public class VehicleControllerTests
{
	const string Client = "http://localhost:9810";

	// Each test starts from the seed vehicles, as a newly started service does
	public VehicleControllerTests()
	{
		// Re-running the static initializer reassigns the controller's static fields, so changes
		// made by one test don't leak into the next.
		typeof(VehicleController).TypeInitializer.Invoke(null, null);
	}

	// The real pipeline in memory, configured as Application_Start does; headers go name, value
	static HttpResponseMessage Send(string method, string path, params string[] headers)
	{
		var config = new HttpConfiguration();
		WebApiConfig.Register(config);
		var request = new HttpRequestMessage(new HttpMethod(method), "http://localhost/api/Vehicle" + path);
		if (method == "POST" || method == "PUT")
		{
			// Every POST and PUT sends the same Kia body, which is why the expected lists contain
			// "4Kia" or "2Kia".
			request.Content = new ObjectContent<Vehicle>(new Vehicle { Make = "Kia" }, config.Formatters.JsonFormatter);
		}
		for (var i = 0; i < headers.Length; i += 2)
		{
			request.Headers.Add(headers[i], headers[i + 1]);
		}
		// The call blocks on Result, so each test runs fully synchronously.
		return new HttpClient(new HttpServer(config)).SendAsync(request).Result;
	}

	// The vehicles that a request gives, as "1Ford,2Honda"
	static string List(string method, string path)
	{
		return string.Join(",", Send(method, path).Content.ReadAsAsync<Vehicle[]>().Result.Select(v => v.Id + v.Make));
	}

	[Fact]
	public void ListGivesTheSeedVehicles()
	{
		Assert.Equal("1Ford,2Honda,3Tesla", List("GET", ""));
	}

	[Fact]
	public void GetByIdGivesTheVehicleOrNotFound()
	{
		Assert.Equal("Civic EX", Send("GET", "/2").Content.ReadAsAsync<Vehicle>().Result.Model);
		Assert.Equal(HttpStatusCode.NotFound, Send("GET", "/9").StatusCode);
	}

	[Fact]
	public void FindByMakeIsCaseSensitiveAndTakesIdsBelowOne()
	{
		Assert.Equal("1Ford", List("GET", "/Ford"));
		Assert.Equal("", List("GET", "/ford"));
		Assert.Equal("", List("GET", "/0"));
	}

	[Fact]
	public void AddGivesTheNewVehicleTheNextId()
	{
		Assert.Equal("1Ford,2Honda,3Tesla,4Kia", List("POST", ""));
		List("DELETE", "/1");
		// Id 1 has been deleted, yet the new vehicle gets 5 rather than 4, so ids are not derived
		// from the count.
		Assert.Equal("2Honda,3Tesla,4Kia,5Kia", List("POST", ""));
	}

	[Fact]
	public void UpdateChangesOnlyAKnownVehicle()
	{
		Assert.Equal("1Ford,2Kia,3Tesla", List("PUT", "/2"));
		Assert.Equal("1Ford,2Kia,3Tesla", List("PUT", "/9"));
	}

	[Fact]
	public void DeleteRemovesOnlyAKnownVehicle()
	{
		Assert.Equal("2Honda,3Tesla", List("DELETE", "/1"));
		Assert.Equal("2Honda,3Tesla", List("DELETE", "/9"));
	}

	[Fact]
	public void CorsAllowsOnlyTheWebClient()
	{
		Assert.Equal(Client, Cors(Send("GET", "", "Origin", Client)));
		Assert.Equal("", Cors(Send("GET", "", "Origin", "http://other.test")));
		// A preflight answer carries the origin, the method and the headers, in that order.
		Assert.Equal(Client + " PUT content-type", Cors(Send("OPTIONS", "/2", "Origin", Client, "Access-Control-Request-Method", "PUT", "Access-Control-Request-Headers", "content-type")));
		var refused = Send("OPTIONS", "/2", "Origin", "http://other.test", "Access-Control-Request-Method", "PUT");
		Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
		Assert.Equal("", Cors(refused));
	}

	// The values of a response's CORS headers
	static string Cors(HttpResponseMessage response)
	{
		// Single() expects each CORS header to carry exactly one value.
		return string.Join(" ", response.Headers.Where(h => h.Key.StartsWith("Access-Control")).Select(h => h.Value.Single()));
	}
}
