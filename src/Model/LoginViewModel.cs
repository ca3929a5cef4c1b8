/*
 * Credentials posted to the login endpoint.
 */
namespace WebMonitoringAPI.Model
{
    public class LoginViewModel
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
