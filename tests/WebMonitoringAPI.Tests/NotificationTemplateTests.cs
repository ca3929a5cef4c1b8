/*
 * Drives the notification template endpoints end to end through one logged-in client. Two
 * templates are created and listed, then one is renamed and read back, then deleted. Finally the
 * same id is sent to get, update and delete, and each must report failure once the record is gone.
 * Every step depends on the state left by the one before it.
 */
using System.Net.Http.Json;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.NotificationTemplate;
using Xunit;

namespace WebMonitoringAPI.Tests
{
    /// <summary>
    /// IClassFixture gives this class its own TestFactory, so the exact counts below only ever see
    /// templates created in this test.
    /// </summary>
    public class NotificationTemplateTests : IClassFixture<TestFactory>
    {
        private readonly TestFactory _factory;

        public NotificationTemplateTests(TestFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task TemplatesAreCreatedListedViewedEditedAndRemoved()
        {
            var client = await _factory.LoginAsync();
            // Only the first create is asserted. The second just supplies a record that must
            // survive the later delete.
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/NotificationTemplate/CreateNotificationTemplate", new NotificationTemplateCreateRequestModel { TemplateName = "Down", Subject = "Website down", Body = "It does not answer." }))).Status);
            await client.PostAsJsonAsync("api/NotificationTemplate/CreateNotificationTemplate", new NotificationTemplateCreateRequestModel { TemplateName = "Up", Subject = "Website up", Body = "It answers again." });
            var templates = await client.GetFromJsonAsync<ResponseDataList<NotificationTemplateModel>>("api/NotificationTemplate/GetNotificationTemplates");
            Assert.Equal(2, templates.Data.Count);
            // The template is picked by name rather than by position, so the test does not depend
            // on the order of the list.
            var id = templates.Data.Find(template => template.TemplateName == "Down").Id;

            var update = new NotificationTemplateUpdateModel { Id = id, TemplateName = "Outage", Subject = "Outage", Body = "Down for five minutes." };
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/NotificationTemplate/UpdateNotificationTemplate", update))).Status);
            var template = await client.GetFromJsonAsync<ResponseData<NotificationTemplateModel>>("api/NotificationTemplate/GetNotificationTemplate/" + id);
            // Comparing tuples checks all three updated fields in one assertion, proving the
            // stored values come back as they were sent.
            Assert.Equal(("Outage", "Outage", "Down for five minutes."), (template.Data.TemplateName, template.Data.Subject, template.Data.Body));

            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.DeleteAsync("api/NotificationTemplate/DeleteNotificationTemplate/" + id))).Status);
            templates = await client.GetFromJsonAsync<ResponseDataList<NotificationTemplateModel>>("api/NotificationTemplate/GetNotificationTemplates");
            // Assert.Single fails unless exactly one template remains, and it returns that
            // template, proving the delete removed only the chosen record.
            Assert.Equal("Up", Assert.Single(templates.Data).TemplateName);

            // GetFromJsonAsync throws on a non-success HTTP status, so a missing id must be
            // reported inside a successful response, with Status false and this exact message.
            var unknown = await client.GetFromJsonAsync<ResponseData<NotificationTemplateModel>>("api/NotificationTemplate/GetNotificationTemplate/" + id);
            Assert.Equal((false, "Notification template not found."), (unknown.Status, unknown.Message));
            // The same update model is reused for the now deleted id, and both the update and a
            // second delete must return Status false.
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/NotificationTemplate/UpdateNotificationTemplate", update))).Status);
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.DeleteAsync("api/NotificationTemplate/DeleteNotificationTemplate/" + id))).Status);
        }
    }
}
