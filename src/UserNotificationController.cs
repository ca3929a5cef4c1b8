/*
 * Serves authorized endpoints for user notifications, all delegated to IUserNotificationService:
 * listing, reading, creating, updating and deleting them. It also returns the website list and the
 * websites linked to one notification. Service results are converted with ToType into the API's
 * models, and create and update first stamp the service model with the caller's UserId from
 * BaseController. Each action returns HTTP 200 with the service's Status and Message, or with
 * Status false and the exception text when anything throws.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Model.ServiceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Service.Contract;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.UserNotification;

namespace WebMonitoringAPI.Controllers
{
    /// <summary>
    /// Inherits BaseController for UserId; routes resolve under api/UserNotification.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class UserNotificationController : BaseController
    {
        private readonly IUserNotificationService _userNotificationService;
        public UserNotificationController(IUserNotificationService userNotificationService)
        {
            _userNotificationService = userNotificationService;
        }

        /// <summary>
        /// Returns the service's notification list converted to UserNotificationDataListModel
        /// items; the call passes no user argument.
        /// </summary>
        [HttpGet]
        [Route("GetUserNotifications")]
        public async Task<IActionResult> GetUserNotifications()
        {
            var response = new ResponseDataList<UserNotificationDataListModel>();
            try
            {
                var result = await _userNotificationService.GetUserNotificationList();
                if (result != null)
                {
                    response.Data = result.Data.ToType<List<UserNotificationDataListModel>>();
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
                // The exception text is what the client sees as the message.
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }

        /// <summary>
        /// The route parameter selects one notification, and the reply lists its linked websites as
        /// UserWebsiteLink items.
        /// </summary>
        [HttpGet]
        [Route("GetUserLinkedWebsitesList/{userNotificationId}")]
        public async Task<IActionResult> GetUserLinkedWebsitesList(string userNotificationId)
        {
            var response = new ResponseDataList<UserWebsiteLink>();
            try
            {
                var result = await _userNotificationService.GetUserLinkedWebsiteList(userNotificationId);
                if (result != null)
                {
                    response.Data = result.Data.ToType<List<UserWebsiteLink>>();
                    response.Status = result.Status;
                    response.Message = result.Message;
                }
                else
                {
                    response.Message = result.Message;
                    response.Status = result.Status;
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
        /// Takes no input and returns the service's website list converted to WebsiteListModel
        /// items.
        /// </summary>
        [HttpGet]
        [Route("GetWebsitesList")]
        public async Task<IActionResult> GetWebsitesList()
        {
            var response = new ResponseDataList<WebsiteListModel>();
            try
            {
                var result = await _userNotificationService.GetWebsites();
                if (result != null)
                {
                    response.Data = result.Data.ToType<List<WebsiteListModel>>();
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
                response.Status = false;
                response.Message = ex.Message;
            }
            return Ok(response);
        }


        /// <summary>
        /// The route segment is GetNotification while the action is named GetUserNotification;
        /// clients call it by the route.
        /// </summary>
        [HttpGet]
        [Route("GetNotification/{usernotificationId}")]
        public async Task<IActionResult> GetUserNotification(string usernotificationId)
        {
            var response = new ResponseData<UserNotificationDataListModel>();
            try
            {
                var result = await _userNotificationService.GetUserNotification(usernotificationId);
                if (result != null)
                {
                    // A single notification is converted to the same model type that the list
                    // endpoint uses for each item.
                    response.Data = result.Data.ToType<UserNotificationDataListModel>();
                    response.Status = result.Status;
                    response.Message = result.Message;
                }
                else
                {
                    response.Status = result.Status;
                    response.Message = result.Message;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }

        [HttpPost]
        [Route("CreateNotification")]
        public async Task<IActionResult> CreateUserNotification([FromBody] UserNotificationCreateRequestModel model)
        {
            var response = new ResponseStatus();
            try
            {
                // UserId is assigned after ToType, so the creating user comes from the token claim
                // and overrides any value mapped from the body.
                var input = model.ToType<UserNotificationCreateServiceModel>();
                input.UserId = UserId;
                var result = await _userNotificationService.CreateNotification(input);
                // Both branches copy the same Status and Message, so the reply mirrors the service
                // result either way.
                if (result.Status)
                {
                    response.Status = result.Status;
                    response.Message = result.Message;
                }
                else
                {
                    response.Status = result.Status;
                    response.Message = result.Message;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from conversion or from the service become Status false with the
                // exception message.
                response.Status = false;
                response.Message = ex.Message;
            }
            return Ok(response);
        }

        [HttpPut]
        [Route("UpdateNotification")]
        public async Task<IActionResult> UpdateNotification([FromBody] UserNotificationUpdateRequestModel model)
        {
            var response = new ResponseStatus();
            try
            {
                // Uses the same claim-based UserId stamping as create, applied after conversion.
                var input = model.ToType<UserNotificationUpdateServiceModel>();
                input.UserId = UserId;
                var result = await _userNotificationService.UpdateNotification(input);
                // Success and failure are passed through unchanged from the service's result.
                if (result.Status)
                {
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
                response.Message = ex.Message;
                response.Status = false;
            }
            return Ok(response);
        }

        /// <summary>
        /// Delete sends only the route id to the service, with no caller UserId.
        /// </summary>
        [HttpDelete]
        [Route("DeleteUserNotification/{usernotificationId}")]
        public async Task<IActionResult> DeleteUserNotification(string usernotificationId)
        {
            var response = new ResponseStatus();
            try
            {
                var result = await _userNotificationService.DeleteUserNotification(usernotificationId);
                if (result.Status)
                {
                    response.Status = result.Status;
                    response.Message = result.Message;
                }
                else
                {
                    response.Message = result.Message;
                    response.Status = result.Status;
                }
            }
            catch (Exception ex)
            {
                // A thrown error still yields HTTP 200, with Status false and the exception text.
                response.Status = false;
                response.Message = ex.Message;
            }
            return Ok(response);
        }

    }
}
