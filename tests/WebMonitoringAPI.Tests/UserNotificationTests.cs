/*
 * Exercises user notifications, which tie an email address to a template and a set of monitored
 * websites. The test first creates two websites and one template as prerequisites. It then creates
 * a notification linked to both sites, replaces its email and links with an update, and deletes
 * it. Finally it checks that get, update and delete on the removed id all report failure. Each
 * step reads back state written by the previous one.
 */
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.NotificationTemplate;
using WebMonitoringAPI.Model.UserNotification;
using WebMonitoringAPI.Model.WebsiteMonitoring;
using Xunit;

namespace WebMonitoringAPI.Tests
{
    /// <summary>
    /// The class's own TestFactory keeps its database separate, so the counts of websites, links
    /// and notifications below see only records made in this test.
    /// </summary>
    public class UserNotificationTests : IClassFixture<TestFactory>
    {
        private readonly TestFactory _factory;

        public UserNotificationTests(TestFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task UserNotificationsAreCreatedLinkedListedEditedAndRemoved()
        {
            var client = await _factory.LoginAsync();
            await client.PostAsJsonAsync("api/WebsiteMonitoring/AddWebsite", new WebsiteMonitoringAddApiModel { WebsiteName = "Example", WebsiteUrl = "https://example.com" });
            await client.PostAsJsonAsync("api/WebsiteMonitoring/AddWebsite", new WebsiteMonitoringAddApiModel { WebsiteName = "Other", WebsiteUrl = "https://other.example" });
            await client.PostAsJsonAsync("api/NotificationTemplate/CreateNotificationTemplate", new NotificationTemplateCreateRequestModel { TemplateName = "Down", Subject = "Website down", Body = "It does not answer." });
            // Data[0] is the only template, since exactly one was created in this class.
            var templateId = (await client.GetFromJsonAsync<ResponseDataList<NotificationTemplateModel>>("api/NotificationTemplate/GetNotificationTemplates")).Data[0].Id;
            // The list comes from the user notification endpoint, which returns the sites a
            // notification can link to, and both sites added above must appear in it.
            var websites = (await client.GetFromJsonAsync<ResponseDataList<WebsiteListModel>>("api/UserNotification/GetWebsitesList")).Data;
            Assert.Equal(2, websites.Count);
            var otherId = websites.Find(website => website.WebsiteName == "Other").Id;

            // ConvertAll turns the two website models into their ids, so the new notification
            // links to both sites.
            var create = new UserNotificationCreateRequestModel { Email = "ops@test.local", NotificationTemplateId = templateId, WebsiteIds = websites.ConvertAll(website => website.Id) };
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/UserNotification/CreateNotification", create))).Status);
            var userNotification = Assert.Single((await client.GetFromJsonAsync<ResponseDataList<UserNotificationDataListModel>>("api/UserNotification/GetUserNotifications")).Data);
            Assert.Equal(("ops@test.local", templateId), (userNotification.Email, userNotification.NotificationTemplateId));
            var id = userNotification.Id;
            // Two links confirm that the create stored one link for each website id it was sent.
            Assert.Equal(2, (await client.GetFromJsonAsync<ResponseDataList<UserWebsiteLink>>("api/UserNotification/GetUserLinkedWebsitesList/" + id)).Data.Count);

            // The update names only the Other site, so it tests that links are replaced rather
            // than merged: afterwards exactly one link is expected.
            var update = new UserNotificationUpdateRequestModel { Id = id, Email = "team@test.local", NotificationTemplateId = templateId, WebsiteIds = new List<string> { otherId } };
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/UserNotification/UpdateNotification", update))).Status);
            Assert.Equal("team@test.local", (await client.GetFromJsonAsync<ResponseData<UserNotificationDataListModel>>("api/UserNotification/GetNotification/" + id)).Data.Email);
            var link = Assert.Single((await client.GetFromJsonAsync<ResponseDataList<UserWebsiteLink>>("api/UserNotification/GetUserLinkedWebsitesList/" + id)).Data);
            // Each link carries both the website id and its name, and both are checked here
            // against the site the update kept.
            Assert.Equal((otherId, "Other"), (link.WebsiteId, link.WebsiteName));

            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.DeleteAsync("api/UserNotification/DeleteUserNotification/" + id))).Status);
            Assert.Empty((await client.GetFromJsonAsync<ResponseDataList<UserNotificationDataListModel>>("api/UserNotification/GetUserNotifications")).Data);
            // Reading links for the deleted id gives an empty list rather than a failure, showing
            // the links go away together with the notification.
            Assert.Empty((await client.GetFromJsonAsync<ResponseDataList<UserWebsiteLink>>("api/UserNotification/GetUserLinkedWebsitesList/" + id)).Data);

            // GetFromJsonAsync would throw on an error status, so a missing notification must come
            // back as a successful response with Status false and this message.
            var unknown = await client.GetFromJsonAsync<ResponseData<UserNotificationDataListModel>>("api/UserNotification/GetNotification/" + id);
            Assert.Equal((false, "User notification not found."), (unknown.Status, unknown.Message));
            // Reusing the update model on the deleted id must fail, and a second delete of the
            // same id must fail too.
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/UserNotification/UpdateNotification", update))).Status);
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.DeleteAsync("api/UserNotification/DeleteUserNotification/" + id))).Status);
        }
    }
}
