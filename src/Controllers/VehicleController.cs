using System.Collections.Generic;
using VehicleService.Models;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Cors;

namespace VehicleService.Controllers
{
	// Enable CORS for the local web client
	[EnableCors(origins: "http://localhost:9810", headers: "*", methods: "*")]
	public class VehicleController : ApiController
	{
		// Vehicle array
		private Vehicle[] vehicles =
		{
			new Vehicle { Id = 1, Year = 1990, Make = "Ford", Model = "Fiesta" },
			new Vehicle { Id = 2, Year = 1992, Make = "Honda", Model = "Civic EX" },
			new Vehicle { Id = 3, Year = 2014, Make = "Tesla", Model = "Model S" }
		};

		// GET api/vehicle
		[Route("api/Vehicle")]
		public IEnumerable<Vehicle> Get()
		{
			// Web API creates a new controller for each request, so every request starts from
			// these three entries.
			return vehicles;
		}

		// GET api/vehicle/{id}
		[Route("api/Vehicle/{id:int:min(1)}")]
		public IHttpActionResult Get(int id)
		{
			var vehicle = vehicles.FirstOrDefault(v => v.Id == id);

			// Return a NotFound result if the vehicle doesn't exist
			if (vehicle == null)
			{
				return NotFound();
			}

			// Return an Ok (200) result if the vehicle exists
			return Ok(vehicle);
		}

		// GET api/vehicle/{make}
		[Route("api/Vehicle/{Make}")]
		public IEnumerable<Vehicle> GetVehicleByMake(string make)
		{
			// Contains is case-sensitive: "Ford" matches, "ford" does not. An empty match returns
			// an empty array, not NotFound.
			return vehicles.Where(c => c.Make.Contains(make)).ToArray();
		}

		// POST api/vehicle
		[Route("api/Vehicle")]
		public IEnumerable<Vehicle> Post([FromBody] Vehicle newVehicle)
		{
			// Get the current length of the vehicles array
			var list = vehicles.ToList();
			// With the three seed entries, Count is 3, so the new vehicle gets Id 4.
			int arrayLength = list.Count();

			// Set the id of the new vehicle to follow the last one (i.e. number of vehicles + 1)
			newVehicle.Id = arrayLength + 1;

			// Add the vehicle (object) to the vehicle array
			list.Add(newVehicle);

			// Reset the vehicles array
			vehicles = list.ToArray();

			return vehicles;
		}

		// PUT api/vehicle/{id}
		[Route("api/Vehicle/{id:int}")]
		public IEnumerable<Vehicle> Put(int id, [FromBody] Vehicle changeVehicle)
		{
			var vehicle = vehicles.FirstOrDefault(v => v.Id == id);

			// Change the vehicle details only
			if (vehicle != null)
			{
				// An unknown id leaves every entry unchanged and still returns the full list.
				vehicle.Year = changeVehicle.Year;
				vehicle.Make = changeVehicle.Make;
				vehicle.Model = changeVehicle.Model;
			}

			return vehicles;
		}

		// DELETE api/vehicle/{id}
		[Route("api/Vehicle/{id:int}")]
		public IEnumerable<Vehicle> Delete(int id)
		{
			// Remove the vehicle using the .Where() and .ToArray() methods
			vehicles = vehicles.Where(v => v.Id != id).ToArray();

			// An unknown id removes nothing and returns the full list.
			return vehicles;
		}
	}
}
