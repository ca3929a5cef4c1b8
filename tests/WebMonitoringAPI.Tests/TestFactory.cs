/*
 * Boots the application in memory through WebApplicationFactory and points its database and mail
 * pickup settings at paths unique to this fixture instance. It also gives tests a helper that logs
 * in and returns a client carrying the bearer token.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Model.Jwt;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model;

namespace WebMonitoringAPI.Tests
{
    // The real start, with a fresh SQLite file and mail folder for each test class.
    public class TestFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// A new GUID under the temp folder for each factory instance. The database reuses this
        /// path plus .db, which is a file beside the folder, not inside it.
        /// </summary>
        public string MailDirectory { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseSetting("ConnectionStrings:DefaultConnection", "Data Source=" + MailDirectory + ".db");
            builder.UseSetting("AppSettings:SmtpPickupDirectory", MailDirectory);
        }

        public static async Task<T> ReadAsync<T>(Task<HttpResponseMessage> request)
        {
            // Awaits the request, then deserializes the body as T without checking the HTTP status
            // code, so callers judge success by the returned Status flag.
            return await (await request).Content.ReadFromJsonAsync<T>();
        }

        public async Task<HttpClient> LoginAsync(string userName = "admin", string password = "Admin@123")
        {
            var client = CreateClient();
            var login = await ReadAsync<ResponseData<TokenModel>>(client.PostAsJsonAsync("api/Account/Login", new LoginViewModel { Username = userName, Password = password }));
            // Setting the token as a default header makes every later call on this client
            // authenticated as the logged-in user.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.Data.Token);
            return client;
        }
    }
}
