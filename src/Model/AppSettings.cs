/*
 * Settings bound from the AppSettings configuration section; JwtKey both signs and checks tokens,
 * and a non-empty SmtpPickupDirectory sends mail to files.
 */
namespace WebMonitoringAPI.Model
{
    public class AppSettings
    {
        public string PortalBaseURL { get; set; }

        public string JwtKey { get; set; }

        public string SmtpHost { get; set; }

        public int SmtpPort { get; set; }

        public string SmtpFrom { get; set; }

        public string SmtpPickupDirectory { get; set; }
    }
}
