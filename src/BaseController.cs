/*
 * Shared base for authorized JSON API controllers; UserId returns the first NameIdentifier claim
 * value of an authenticated caller, or null when the caller is not authenticated.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Linq;

namespace WebMonitoringAPI.Controllers
{
    [Produces("application/json")]
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class BaseController : ControllerBase
    {
        public string UserId => User.Identity.IsAuthenticated ? User.Claims.Where(c => c.Type == System.Security.Claims.ClaimTypes.NameIdentifier).Select(c => c.Value).FirstOrDefault() : null;
    }
}
