/*
 * Covers the website monitoring endpoints in one sequence. Two sites are added and one is found by
 * name, renamed with a new URL, given a new status through checkStatus, read back and deleted. The
 * deleted id is then sent to get, update, checkStatus and delete, each of which must report
 * failure, while the other site remains.
 */
using System.Net.Http.Json;
using System.Threading.Tasks;
using Utility;
using WebMonitoringAPI.Model.WebsiteMonitoring;
using Xunit;

namespace WebMonitoringAPI.Tests
{
    /// <summary>
    /// With its own fixture and database, this class expects exactly two websites after the two
    /// adds.
    /// </summary>
    public class WebsiteMonitoringTests : IClassFixture<TestFactory>
    {
        private readonly TestFactory _factory;

        public WebsiteMonitoringTests(TestFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task WebsitesAreAddedListedViewedEditedSwitchedAndRemoved()
        {
            var client = await _factory.LoginAsync();
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PostAsJsonAsync("api/WebsiteMonitoring/AddWebsite", new WebsiteMonitoringAddApiModel { WebsiteName = "Example", WebsiteUrl = "https://example.com" }))).Status);
            await client.PostAsJsonAsync("api/WebsiteMonitoring/AddWebsite", new WebsiteMonitoringAddApiModel { WebsiteName = "Other", WebsiteUrl = "https://other.example" });
            var websites = await client.GetFromJsonAsync<ResponseDataList<WebsiteMonitoringApiModel>>("api/WebsiteMonitoring/GetWebsites");
            Assert.Equal(2, websites.Data.Count);
            // The site is located by name, so the test does not rely on the order GetWebsites
            // returns.
            var id = websites.Data.Find(website => website.WebsiteName == "Example").Id;

            var update = new WebsiteMonitoringUpsertApiModel { Id = id, WebsiteName = "Renamed", WebsiteUrl = "https://renamed.example" };
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/WebsiteMonitoring/UpdateWebsiteDetail", update))).Status);
            // checkStatus takes the new status as the raw JSON body, here the number 2, which the
            // read below must return as Status.
            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/WebsiteMonitoring/checkStatus/" + id, 2))).Status);
            var website = await client.GetFromJsonAsync<ResponseData<WebsiteMonitoringApiModel>>("api/WebsiteMonitoring/GetWebsiteById/" + id);
            // One tuple assertion shows that the detail update and the status change both
            // persisted on the same record.
            Assert.Equal(("Renamed", "https://renamed.example", 2), (website.Data.WebsiteName, website.Data.WebsiteUrl, website.Data.Status));

            Assert.True((await TestFactory.ReadAsync<ResponseStatus>(client.DeleteAsync("api/WebsiteMonitoring/DeleteWebsiteMonitoring/" + id))).Status);
            websites = await client.GetFromJsonAsync<ResponseDataList<WebsiteMonitoringApiModel>>("api/WebsiteMonitoring/GetWebsites");
            // Assert.Single returns the one remaining site, which must be the untouched Other.
            Assert.Equal("Other", Assert.Single(websites.Data).WebsiteName);

            var unknown = await client.GetFromJsonAsync<ResponseData<WebsiteMonitoringApiModel>>("api/WebsiteMonitoring/GetWebsiteById/" + id);
            // A missing website still comes back with a success code, since GetFromJsonAsync would
            // otherwise throw, carrying Status false and this message.
            Assert.Equal((false, "Website not found."), (unknown.Status, unknown.Message));
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/WebsiteMonitoring/UpdateWebsiteDetail", update))).Status);
            // Changing the status of a deleted site must fail, just like the update above and the
            // delete below.
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.PutAsJsonAsync("api/WebsiteMonitoring/checkStatus/" + id, 1))).Status);
            Assert.False((await TestFactory.ReadAsync<ResponseStatus>(client.DeleteAsync("api/WebsiteMonitoring/DeleteWebsiteMonitoring/" + id))).Status);
        }
    }
}
