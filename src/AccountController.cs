/*
 * Handles account endpoints through ASP.NET Core Identity's UserManager: anonymous login,
 * forgot-password and reset-password, plus an authorized change-password. Login checks the user
 * name, the password and the account status, then builds claims and has ITokenService turn them
 * into an access token. Forgot-password creates an Identity reset token, Base64-encodes it into a
 * portal link and emails it. ResetPassword decodes that same value, then verifies and applies it.
 * Most outcomes, including bad credentials, come back as HTTP 200 with a Status flag and a message
 * rather than as error status codes.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Model.Identity;
using Model.Jwt;
using Service.Contract;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model;
using WebMonitoringAPI.Model.Account;

namespace WebMonitoringAPI.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class AccountController : ControllerBase
    {
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly ITokenService _tokenService;
        private readonly IWorkFlowEmailService _workFlowEmailService;
        private readonly ILogger<AccountController> _logger;
        private readonly AppSettings _appSettings;

        public AccountController(UserManager<ApplicationUser> userManager, IOptions<AppSettings> appSettings, ITokenService tokenService, IWorkFlowEmailService workFlowEmailService, ILogger<AccountController> logger)
        {
            _userManager = userManager;
            _tokenService = tokenService;
            _workFlowEmailService = workFlowEmailService;
            _logger = logger;
            // Options are unwrapped once at construction; PortalBaseURL from these settings later
            // becomes the base of emailed reset links.
            _appSettings = appSettings.Value;
        }

        /// <summary>
        /// Anonymous endpoint with a fixed "Success" reply and no dependencies, usable to check
        /// that the API answers at all.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        [Route("TestMethod")]
        public IActionResult TestMethod()
        {
            return Ok("Success");
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("Login")]
        public async Task<IActionResult> Login([FromBody] LoginViewModel model)
        {
            try
            {
                // A null body gets the method's only 400 reply; every other outcome is HTTP 200,
                // with Status telling success or failure.
                if (model == null)
                {
                    return BadRequest("Invalid client request");
                }

                var user = await _userManager.FindByNameAsync(model.Username);
                // An unknown user name and a wrong password produce the same message, so the reply
                // does not reveal which of the two failed.
                if (user == null)
                {
                    return Ok(new ResponseStatus { Message = "Invalid Credentials.", Status = false });
                }

                bool result = await _userManager.CheckPasswordAsync(user, model.Password);
                if (result)
                {
                    // The status check runs only after the password matches; Status 2 is refused
                    // with the deactivated message, and any other value goes on to token creation.
                    if (user.Status == 2)
                    {
                        return Ok(new ResponseStatus { Message = "Account is deactivated! Please check with admin for it.", Status = false });
                    }

                    var token = GenerateToken(user);
                    // The display name joins FirstName and LastName with one space, e.g. "Ann" and
                    // "Lee" give "Ann Lee".
                    return Ok(new ResponseData<TokenModel> { Data = new TokenModel { Token = token, UserName = user.FirstName + " " + user.LastName }, Message = "Logged in Successfully", Status = true });
                }

                return Ok(new ResponseStatus { Message = "Invalid Credentials.", Status = false });
            }
            catch (Exception ex)
            {
                // Exceptions are logged and then fall through to the generic invalid-credentials
                // reply below, so callers never see the error itself.
                _logger.LogError(ex, ex.Message);
            }

            return Ok(new ResponseStatus { Message = "Invalid Credentials.", Status = false });
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("ForgotPassword")]
        public async Task<IActionResult> ForgotPassword([FromBody] ForgotPasswordViewModel model)
        {
            // Surrounding whitespace is trimmed from the email before lookup; a null or empty
            // value is passed on unchanged.
            var emailId = !string.IsNullOrEmpty(model.Email) ? model.Email.Trim() : model.Email;
            var user = await _userManager.FindByEmailAsync(emailId);
            if (user == null)
            {
                return Ok(new ResponseStatus { Message = "Reset password failed! Please check user details and try again.", Status = false });
            }

            // Only Status 1 may request a reset, whereas Login refuses only Status 2, so every
            // other status value is rejected here.
            if (user.Status != 1)
            {
                return Ok(new ResponseStatus { Message = "Invalid request! Your account is not active.", Status = false });
            }

            // The Identity token is Base64-encoded over its UTF-8 bytes before it goes into the
            // link; ResetPassword reverses exactly this step, so both ends must change together.
            var code = await _userManager.GeneratePasswordResetTokenAsync(user);
            code = Convert.ToBase64String(Encoding.UTF8.GetBytes(code));
            // The link is built from PortalBaseURL plus "/reset-password", the user Id, the
            // encoded code and the request scheme.
            var callbackUrl = Extensions.ResetPasswordCallbackLink(Url, _appSettings.PortalBaseURL + "/reset-password", user.Id, code, Request.Scheme);
            // The success reply is returned only after the email call completes; an exception from
            // it is not caught here.
            await _workFlowEmailService.SendMailForgotPassword(emailId, callbackUrl);
            return Ok(new ResponseStatus { Status = true, Message = "Reset password link sent successfully to the registered email address!" });
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("ResetPassword")]
        public async Task<IActionResult> ResetPassword([FromBody] ResetPasswordViewModel model)
        {
            // Undoes the Base64 layer added by ForgotPassword; a value that is not valid Base64
            // throws FormatException, which this method does not catch.
            if (!string.IsNullOrEmpty(model.Code))
            {
                model.Code = Encoding.UTF8.GetString(Convert.FromBase64String(model.Code));
            }

            var user = await _userManager.FindByIdAsync(model.UserId);
            if (user == null)
            {
                return Ok(new ResponseStatus { Message = "Reset password failed! Please check user details and try again.", Status = false });
            }

            // Checking the code first with the reset token provider and the "ResetPassword"
            // purpose separates a bad or expired code, which gets the expiry message, from
            // password-rule failures that ResetPasswordAsync reports below.
            if (await _userManager.VerifyUserTokenAsync(user, _userManager.Options.Tokens.PasswordResetTokenProvider, "ResetPassword", model.Code))
            {
                var result = await _userManager.ResetPasswordAsync(user, model.Code, model.Password);
                if (result.Succeeded)
                {
                    return Ok(new ResponseStatus { Status = true, Message = "Reset password successfully" });
                }

                // Identity error descriptions are joined with ", ", so two rule failures arrive as
                // one message string.
                return Ok(new ResponseStatus { Message = string.Join(", ", result.Errors.Select(x => x.Description).ToList()), Status = false });
            }

            return Ok(new ResponseStatus { Message = "The reset password link is expired! Please click on the resend link on the page to get a new password reset link.", Status = false });
        }

        [Authorize]
        [HttpPost]
        [Route("ChangePassword")]
        public async Task<ResponseStatus> ChangePassword([FromBody] ChangePasswordViewModel model)
        {
            // UserId from the body is looked up as an email address. The found user's Id must
            // equal the caller's NameIdentifier claim, which GenerateToken puts into tokens, so
            // callers can change only their own password.
            var user = await _userManager.FindByEmailAsync(model.UserId);
            var currentUserId = User.FindFirst(ClaimTypes.NameIdentifier)?.Value;
            // Every failed check, including a wrong old password, yields the same generic message.
            if (user == null || string.IsNullOrEmpty(currentUserId) || !string.Equals(user.Id, currentUserId, StringComparison.Ordinal)
                || !await _userManager.CheckPasswordAsync(user, model.OldPassword))
            {
                return new ResponseStatus { Message = "Change password failed! Please check user details and try again.", Status = false };
            }

            // The old password has already been verified, so a fresh reset token is generated and
            // used at once to set the new password; password-rule failures come back joined with
            // ", ".
            var code = await _userManager.GeneratePasswordResetTokenAsync(user);
            var result = await _userManager.ResetPasswordAsync(user, code, model.NewPassword);
            if (!result.Succeeded)
            {
                return new ResponseStatus { Message = string.Join(", ", result.Errors.Select(x => x.Description)), Status = false };
            }

            return new ResponseStatus { Status = true, Message = "Password changed successfully." };
        }

        /// <summary>
        /// Builds three claims: the user Id as NameIdentifier, which BaseController.UserId and
        /// ChangePassword read back; the user name; and a new GUID as Jti, so each issued token
        /// carries a distinct identifier. Signing and lifetime are left to ITokenService.
        /// </summary>
        private string GenerateToken(ApplicationUser user)
        {
            var claims = new List<Claim>
                    {
                        new Claim(ClaimTypes.NameIdentifier, user.Id),
                        new Claim(ClaimTypes.Name, user.UserName),
                        new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString())
                    };

            return _tokenService.GenerateAccessToken(claims);
        }
    }
}
