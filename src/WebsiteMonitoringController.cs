/*
 * Exposes website-monitoring records through an authenticated REST API at api/WebsiteMonitoring:
 * list, add, fetch by id, update, delete and status change. Each action creates a response
 * envelope, calls the injected monitoring service, and copies the service's Message and Status
 * into the envelope. Request and result models are converted between API and service shapes with
 * ToType. Add and update also stamp the caller's UserId onto the service request. Exceptions are
 * caught and reported in the envelope, so every action returns HTTP 200.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Model.ServiceModels;
using Service.Contract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.WebsiteMonitoring;

namespace WebMonitoringAPI.Controllers
{
    /// <summary>
    /// Authorize on the class covers all six actions, and the [controller] token makes every route
    /// start with api/WebsiteMonitoring.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class WebsiteMonitoringController : BaseController
    {
        /// <summary>
        /// This single injected service is the only state the controller keeps, and every action
        /// reads it.
        /// </summary>
        private readonly IWebsiteMonitoringService _websiteMonitoringService;
        public WebsiteMonitoringController(IWebsiteMonitoringService websiteMonitoringService)
        {
            _websiteMonitoringService = websiteMonitoringService;
        }

        [HttpGet]
        [Route("GetWebsites")]
        public async Task<IActionResult> GetWebsites()
        {
            // The envelope is created before the try block so the catch block can still fill in
            // Message and Status when the service call throws.
            ResponseDataList<WebsiteMonitoringApiModel> response = new ResponseDataList<WebsiteMonitoringApiModel>();
            try
            {
                var websiteMonitoringData = await _websiteMonitoringService.GetWebsiteList();
                // Only a null result is tested here, and the service's Status is passed through as
                // it is; Data is converted from the service list into a list of API models.
                if (websiteMonitoringData != null)
                {
                    response.Data = websiteMonitoringData.Data.ToType<List<WebsiteMonitoringApiModel>>();
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
                else
                {
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes Status false with the exception's message, and the action
                // still falls through to the Ok result below.
                response.Message = ex.Message;
                response.Status = false;
            }
            // The HTTP status is 200 whether or not the call succeeded, so callers must check the
            // Status field in the body.
            return Ok(response);
        }

        [HttpPost]
        [Route("AddWebsite")]
        public async Task<IActionResult> AddWebsite([FromBody]WebsiteMonitoringAddApiModel model)
        {
            ResponseStatus response = new ResponseStatus();
            try
            {
                // The body is mapped to the service model first, then UserId from the base
                // controller is assigned. Because this runs after the mapping, the base
                // controller's value is the one sent to the service.
                var modelServiceRequest = model.ToType<WebsiteMonitoringAddServiceModel>();
                modelServiceRequest.UserId = UserId;
                var addedStatus = await _websiteMonitoringService.AddWebsiteForMonitoring(modelServiceRequest);
                // Both branches copy the same two fields, so the response simply mirrors the
                // service result.
                if (addedStatus.Status)
                {
                    response.Message = addedStatus.Message;
                    response.Status = addedStatus.Status;
                }
                else
                {
                    response.Message = addedStatus.Message;
                    response.Status = addedStatus.Status;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }

        [HttpGet]
        [Route("GetWebsiteById/{websiteId}")]
        public async Task<IActionResult> GetWebsiteById(string websiteId)
        {
            ResponseData<WebsiteMonitoringApiModel> response = new ResponseData<WebsiteMonitoringApiModel>();
            try
            {
                var websiteMonitoringData = await _websiteMonitoringService.GetWebsiteMonitoringData(websiteId);
                // Unlike GetWebsites, this action branches on Status. Data is converted only on
                // success, so a failed lookup leaves Data at its default.
                if (websiteMonitoringData.Status)
                {
                    response.Data = websiteMonitoringData.Data.ToType<WebsiteMonitoringApiModel>();
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
                else
                {
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }

        [HttpPut]
        [Route("UpdateWebsiteDetail")]
        public async Task<IActionResult> UpdateWebsiteDetail([FromBody] WebsiteMonitoringUpsertApiModel model)
        {
            ResponseStatus response = new ResponseStatus();
            try
            {
                // As in AddWebsite, UserId is set after mapping, so the value from the base
                // controller is the one passed to the service.
                var modelServiceRequest = model.ToType<WebsiteMonitoringUpsertServiceModel>();
                modelServiceRequest.UserId = UserId;
                var updatedStatus = await _websiteMonitoringService.UpdateWebsiteDetails(modelServiceRequest);
                if (updatedStatus.Status)
                {
                    response.Message = updatedStatus.Message;
                    response.Status = updatedStatus.Status;
                }
                else
                {
                    response.Message = updatedStatus.Message;
                    response.Status = updatedStatus.Status;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }

        [HttpDelete]
        [Route("DeleteWebsiteMonitoring/{websiteId}")]
        public async Task<IActionResult> DeleteWebsiteMonitoring(string websiteId)
        {
            ResponseStatus response = new ResponseStatus();
            try
            {

                // The id from the route segment goes to the service unchanged, and no UserId is
                // attached to the delete.
                var websiteMonitoringData = await _websiteMonitoringService.DeleteWebsiteMonitoring(websiteId);
                if (websiteMonitoringData.Status)
                {
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
                else
                {
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }
        /// <summary>
        /// The id comes from the route, while newstatus is bound from a body that holds a bare JSON
        /// integer, for example 1 for PUT api/WebsiteMonitoring/checkStatus/abc.
        /// </summary>
        [HttpPut]
        [Route("checkStatus/{id}")]
        public async Task<IActionResult> checkStatus(string id,[FromBody]int newstatus)
        {
            ResponseStatus response = new ResponseStatus();
            try
            {
                // The service receives the route id and the new status; its Message and Status are
                // echoed back in the same way as in the other actions.
                var websiteMonitoringData = await _websiteMonitoringService.CheckStatus(id, newstatus);
                if (websiteMonitoringData.Status)
                {
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
                else
                {
                    response.Message = websiteMonitoringData.Message;
                    response.Status = websiteMonitoringData.Status;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }
    }
}
