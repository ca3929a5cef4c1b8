/*
 * Provides authorized create, read, update and delete endpoints for notification templates, each a
 * thin wrapper over INotificationTemplateService. Request models are converted with ToType into
 * service models. Create and Update stamp the converted model with the caller's UserId from
 * BaseController before calling the service. Every action builds its own response, copies the
 * service's Status and Message, and turns any exception into Status false with the exception text.
 * All replies are HTTP 200, so clients must check Status rather than the HTTP code.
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
using Utility;
using WebMonitoringAPI.Model.NotificationTemplate;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WebMonitoringAPI.Controllers
{
    /// <summary>
    /// Inherits BaseController for its UserId property; routes resolve under
    /// api/NotificationTemplate.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class NotificationTemplateController : BaseController
    {
        private readonly INotificationTemplateService _notificationTemplateService;
        public NotificationTemplateController(INotificationTemplateService notificationTemplateService)
        {
            _notificationTemplateService = notificationTemplateService;
        }

        /// <summary>
        /// Returns all templates as a list of NotificationTemplateModel converted from the
        /// service's Data; the call takes no user argument.
        /// </summary>
        [HttpGet]
        [Route("GetNotificationTemplates")]
        public async Task<IActionResult> GetNotificationTemplates()
        {
            var response = new ResponseDataList<NotificationTemplateModel>();
            try
            {
                var result = await _notificationTemplateService.GetNotificationTemplates();
                if (result != null)
                {
                    response.Data = result.Data.ToType<List<NotificationTemplateModel>>();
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
        [Route("CreateNotificationTemplate")]
        public async Task<IActionResult> CreateNotificationTemplate([FromBody] NotificationTemplateCreateRequestModel model)
        {
            var response = new ResponseStatus();
            try
            {
                // UserId is assigned after conversion, so the creating user always comes from the
                // token claim and replaces anything the body mapped in.
                var input = model.ToType<NotificationTemplateCreateServiceModel>();
                input.UserId = UserId;
                var result = await _notificationTemplateService.CreateNotificationTemplate(input);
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
                // Exceptions from ToType or from the service become Status false with the
                // exception message.
                response.Status = false;
                response.Message = ex.Message;
            }
            return Ok(response);
        }


        /// <summary>
        /// The id comes from the route segment and reaches the service as a string with no checks
        /// here.
        /// </summary>
        [HttpGet]
        [Route("GetNotificationTemplate/{notificationId}")]
        public async Task<IActionResult> GetNotificationTemplate(string notificationId)
        {
            var response = new ResponseData<NotificationTemplateModel>();
            try
            {
                var result = await _notificationTemplateService.GetNotificationTemplate(notificationId);
                if (result != null)
                {
                    // A single template is converted to the same model type that the list endpoint
                    // uses for each item.
                    response.Data = result.Data.ToType<NotificationTemplateModel>();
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

        [HttpPut]
        [Route("UpdateNotificationTemplate")]
        public async Task<IActionResult> UpdateNotificationTemplate([FromBody] NotificationTemplateUpdateModel model)
        {
            var response = new ResponseStatus();
            try
            {
                // As in Create, UserId is taken from the caller's claim after conversion,
                // overriding any value from the body.
                var input = model.ToType<NotificationTemplateUpdateServiceModel>();
                input.UserId = UserId;
                var result = await _notificationTemplateService.UpdateNotificationTemplate(input);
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
        /// Delete passes only the route id to the service; unlike Create and Update, no caller
        /// UserId is sent.
        /// </summary>
        [HttpDelete]
        [Route("DeleteNotificationTemplate/{notificationId}")]
        public async Task<IActionResult> DeleteNotificationTemplate(string notificationId)
        {
            var response = new ResponseStatus();
            try
            {
                var result = await _notificationTemplateService.DeleteNotificationTemplate(notificationId);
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
                response.Status = false;
                response.Message = ex.Message;
            }
            return Ok(response);
        }

    }
}
