/*
 * End-to-end checks of the account endpoints over HTTP: login and bearer access, the forgot and
 * reset password flow through a mail written to disk, and password change limited to the caller.
 * All tests in the class share one TestFactory, so users created by one test remain for the
 * others, and each test uses its own user name to keep them apart.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Model.Identity;
using Model.Jwt;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Utility;
using WebMonitoringAPI.Model;
using WebMonitoringAPI.Model.Account;
using Xunit;

namespace WebMonitoringAPI.Tests
{
    public class AccountTests : IClassFixture<TestFactory>
    {
        private readonly TestFactory _factory;

        public AccountTests(TestFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Creates the user directly through UserManager in its own scope, with password Test@123;
        /// status 2 is used below for a deactivated account.
        /// </summary>
        private async Task<ApplicationUser> CreateUserAsync(string userName, int status)
        {
            using var scope = _factory.Services.CreateScope();
            var user = new ApplicationUser { UserName = userName, Email = userName + "@test.local", FirstName = userName, LastName = "Test", Status = status };
            await scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>().CreateAsync(user, "Test@123");
            return user;
        }

        [Fact]
        public async Task TestMethodAnswersSuccess()
        {
            Assert.Equal("Success", await _factory.CreateClient().GetStringAsync("api/Account/TestMethod"));
        }

        [Fact]
        public async Task LoginGivesATokenThatAuthorizeEndpointsAccept()
        {
            var client = _factory.CreateClient();
            // The admin login must succeed and report the name "Portal Admin"; the dashboard is
            // refused without a header and allowed with the returned token as Bearer.
            var login = await TestFactory.ReadAsync<ResponseData<TokenModel>>(client.PostAsJsonAsync("api/Account/Login", new LoginViewModel { Username = "admin", Password = "Admin@123" }));
            Assert.True(login.Status);
            Assert.Equal("Portal Admin", login.Data.UserName);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/Dashboard/GetDashboard")).StatusCode);
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", login.Data.Token);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/Dashboard/GetDashboard")).StatusCode);

            // A wrong password fails with the exact message checked, and an account with status 2
            // fails with a message starting with the deactivation text.
            var wrongPassword = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/Login", new LoginViewModel { Username = "admin", Password = "Wrong@123" }));
            Assert.False(wrongPassword.Status);
            Assert.Equal("Invalid Credentials.", wrongPassword.Message);

            await CreateUserAsync("deactivated", 2);
            var deactivated = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/Login", new LoginViewModel { Username = "deactivated", Password = "Test@123" }));
            Assert.False(deactivated.Status);
            Assert.StartsWith("Account is deactivated!", deactivated.Message);
        }

        [Fact]
        public async Task ForgotPasswordMailsALinkThatResetsThePassword()
        {
            var user = await CreateUserAsync("forgot", 1);
            var client = _factory.CreateClient();
            // An address no account has must fail without writing a mail, since the file read
            // below has to be the only one.
            var unknown = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ForgotPassword", new ForgotPasswordViewModel { Email = "nobody@test.local" }));
            Assert.False(unknown.Status);

            var sent = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ForgotPassword", new ForgotPasswordViewModel { Email = user.Email }));
            Assert.True(sent.Status);
            // The .eml body is quoted-printable, so soft line breaks are joined and =3D becomes =
            // again, letting the link match whole; Single() fails if the directory holds any other
            // mail.
            var mail = File.ReadAllText(Directory.GetFiles(_factory.MailDirectory, "*.eml").Single()).Replace("=\r\n", string.Empty).Replace("=3D", "=");
            // The userId in the mailed link must equal the new user's Id; its code is kept for the
            // reset below.
            var link = HttpUtility.ParseQueryString(new Uri(Regex.Match(mail, @"http://localhost:4200/reset-password\?\S+").Value).Query);
            Assert.Equal(user.Id, link["userId"]);

            // A made-up code must be rejected with the expired-link message before the real code
            // from the mail resets the password.
            var reset = new ResetPasswordViewModel { UserId = user.Id, Code = "d3Jvbmc=", Password = "Reset@123" };
            var wrongCode = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ResetPassword", reset));
            Assert.StartsWith("The reset password link is expired!", wrongCode.Message);

            reset.Code = link["code"];
            // The reset counts only if logging in with the new password then works.
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ResetPassword", reset))).Status);
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/Login", new LoginViewModel { Username = "forgot", Password = "Reset@123" }))).Status);
        }

        [Fact]
        public async Task ChangePasswordChangesOnlyTheCallersOwnPassword()
        {
            var user = await CreateUserAsync("change", 1);
            var client = await _factory.LoginAsync("change", "Test@123");
            // Logged in as "change", changing the admin account's password must fail even with the
            // admin's real old password.
            var otherUser = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ChangePassword", new ChangePasswordViewModel { UserId = "admin@webmonitoring.local", OldPassword = "Admin@123", NewPassword = "Changed@123" }));
            Assert.False(otherUser.Status);

            // For the caller's own account, matched by email, a wrong old password fails and the
            // right one changes it, shown by logging in with the new password.
            var wrongOldPassword = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ChangePassword", new ChangePasswordViewModel { UserId = user.Email, OldPassword = "Wrong@123", NewPassword = "Changed@123" }));
            Assert.False(wrongOldPassword.Status);

            var changed = await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/ChangePassword", new ChangePasswordViewModel { UserId = user.Email, OldPassword = "Test@123", NewPassword = "Changed@123" }));
            Assert.True(changed.Status);
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/Account/Login", new LoginViewModel { Username = "change", Password = "Changed@123" }))).Status);
        }
    }
}
