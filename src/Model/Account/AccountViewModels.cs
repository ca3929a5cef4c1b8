/*
 * Request bodies for the password endpoints; in the tests, ResetPasswordViewModel.Code comes from
 * the mailed link's code value and ChangePasswordViewModel.UserId carries the user's email.
 */
namespace WebMonitoringAPI.Model.Account
{
    public class ForgotPasswordViewModel
    {
        public string Email { get; set; }
    }

    public class ResetPasswordViewModel
    {
        public string UserId { get; set; }

        public string Code { get; set; }

        public string Password { get; set; }
    }

    public class ChangePasswordViewModel
    {
        public string UserId { get; set; }

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }
    }
}
