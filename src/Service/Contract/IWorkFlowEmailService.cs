using System.Threading.Tasks;

namespace Service.Contract
{
    public interface IWorkFlowEmailService
    {
        /// <summary>
        /// callbackUrl goes into the body as given, so its query values must already be escaped.
        /// </summary>
        Task SendMailForgotPassword(string email, string callbackUrl);
    }
}
