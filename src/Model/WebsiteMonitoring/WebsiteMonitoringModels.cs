/*
 * API shapes for websites, each extending the one before: name and URL, then Id for updates, then
 * Status as returned by the list.
 */
namespace WebMonitoringAPI.Model.WebsiteMonitoring
{
    public class WebsiteMonitoringAddApiModel
    {
        public string WebsiteName { get; set; }

        public string WebsiteUrl { get; set; }
    }

    public class WebsiteMonitoringUpsertApiModel : WebsiteMonitoringAddApiModel
    {
        public string Id { get; set; }
    }

    public class WebsiteMonitoringApiModel : WebsiteMonitoringUpsertApiModel
    {
        public int Status { get; set; }
    }
}
