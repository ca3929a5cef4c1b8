/*
 * Sends the password reset mail from SmtpFrom to the given address, with the link in a plain text
 * body.
 */
using Microsoft.Extensions.Options;
using Service.Contract;
using System.IO;
using System.Net.Mail;
using System.Threading.Tasks;
using WebMonitoringAPI.Model;

namespace Service
{
    public class WorkFlowEmailService : IWorkFlowEmailService
    {
        private readonly AppSettings _appSettings;

        public WorkFlowEmailService(IOptions<AppSettings> appSettings)
        {
            _appSettings = appSettings.Value;
        }

        public async Task SendMailForgotPassword(string email, string callbackUrl)
        {
            using var message = new MailMessage(_appSettings.SmtpFrom, email, "Reset your password", "Please reset your password by opening this link: " + callbackUrl);
            using var client = new SmtpClient(_appSettings.SmtpHost, _appSettings.SmtpPort);
            // With a pickup directory set, the mail is written there as an .eml file instead of
            // going to SmtpHost; the directory is created when missing, and FullName gives the
            // absolute path SmtpClient needs.
            if (!string.IsNullOrEmpty(_appSettings.SmtpPickupDirectory))
            {
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = Directory.CreateDirectory(_appSettings.SmtpPickupDirectory).FullName;
            }

            await client.SendMailAsync(message);
        }
    }
}
