/*
 * Exposes one authorized GET endpoint that asks IDashboardService for dashboard data and converts
 * it with ToType into the API's analytics model. The service's Status and Message are passed
 * through. Any exception becomes Status false with the exception text, and the reply is HTTP 200
 * either way.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Model.ServiceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Service.Contract;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.Dashboard;

namespace WebMonitoringAPI.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class DashboardController : ControllerBase
    {
        private IDashboardService _service;
        public DashboardController(IDashboardService service)
        {
            _service = service;
        }

        [HttpGet]
        [Route("GetDashboard")]
        public async Task<IActionResult> GetDashboard()
        {
            var response = new ResponseData<DashboardAnalyticsDataListModel>();
            try
            {     
                var result = await _service.GetDashboardData();
                if(result != null)
                {
                    // A failure while converting Data with ToType also lands in the catch below.
                    response.Data = result.Data.ToType<DashboardAnalyticsDataListModel>();
                    response.Message = result.Message;
                    response.Status = result.Status;
                }
                else
                {
                    response.Message = result.Message;
                    response.Status = result.Status;
                }
            }
            catch (Exception ex)
            {
                // The exception text becomes the message the client sees.
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }
    }
}
