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
		private static Vehicle[] vehicles =
		{
			new Vehicle { Id = 1, Year = 1990, Make = "Ford", Model = "Fiesta" },
			new Vehicle { Id = 2, Year = 1992, Make = "Honda", Model = "Civic EX" },
			new Vehicle { Id = 3, Year = 2014, Make = "Tesla", Model = "Model S" }
		};

		// GET api/vehicle
		[Route("api/Vehicle")]
		public IEnumerable<Vehicle> Get()
		{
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
			var list = vehicles.ToList();

			// Set the id of the new vehicle to follow the last one (i.e. highest id + 1)
			newVehicle.Id = list.Select(v => v.Id).DefaultIfEmpty().Max() + 1;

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
