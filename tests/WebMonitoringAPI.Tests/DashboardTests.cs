/*
 * Checks that the dashboard counts match rows created through the API in one test.
 */
using System.Net.Http.Json;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.Dashboard;
using WebMonitoringAPI.Model.NotificationTemplate;
using WebMonitoringAPI.Model.UserNotification;
using WebMonitoringAPI.Model.WebsiteMonitoring;
using Xunit;

namespace WebMonitoringAPI.Tests
{
    public class DashboardTests : IClassFixture<TestFactory>
    {
        private readonly TestFactory _factory;

        public DashboardTests(TestFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task DashboardCountsTheStoredRows()
        {
            // Builds two websites, one template and one notification linked to both sites, then
            // sets the first site's status to 2; the POST responses go unchecked, and the counts
            // below stand for them.
            var client = await _factory.LoginAsync();
            await client.PostAsJsonAsync("api/WebsiteMonitoring/AddWebsite", new WebsiteMonitoringAddApiModel { WebsiteName = "Example", WebsiteUrl = "https://example.com" });
            await client.PostAsJsonAsync("api/WebsiteMonitoring/AddWebsite", new WebsiteMonitoringAddApiModel { WebsiteName = "Other", WebsiteUrl = "https://other.example" });
            await client.PostAsJsonAsync("api/NotificationTemplate/CreateNotificationTemplate", new NotificationTemplateCreateRequestModel { TemplateName = "Down", Subject = "Website down", Body = "It does not answer." });
            var websites = (await client.GetFromJsonAsync<ResponseDataList<WebsiteMonitoringApiModel>>("api/WebsiteMonitoring/GetWebsites")).Data;
            await client.PostAsJsonAsync("api/UserNotification/CreateNotification", new UserNotificationCreateRequestModel { Email = "ops@test.local", WebsiteIds = websites.ConvertAll(website => website.Id) });
            await client.PutAsJsonAsync("api/WebsiteMonitoring/checkStatus/" + websites[0].Id, 2);

            var dashboard = (await client.GetFromJsonAsync<ResponseData<DashboardAnalyticsDataListModel>>("api/Dashboard/GetDashboard")).Data;
            // Both sites start at status 1 and one moves to 2, giving total 2, active 1, inactive
            // 1, plus one template and one notification; these exact numbers hold only if the
            // store has no other such rows when the test runs.
            Assert.Equal((2, 1, 1, 1, 1), (dashboard.TotalWebsites, dashboard.ActiveWebsites, dashboard.InactiveWebsites, dashboard.NotificationTemplates, dashboard.UserNotifications));
        }
    }
}
