<%@ Application Inherits="VehicleService.WebApiApplication" %>
