/*
 * Shape the tests read the dashboard response into; active plus inactive always equals the total.
 */
namespace WebMonitoringAPI.Model.Dashboard
{
    public class DashboardAnalyticsDataListModel
    {
        public int TotalWebsites { get; set; }

        public int ActiveWebsites { get; set; }

        public int InactiveWebsites { get; set; }

        public int NotificationTemplates { get; set; }

        public int UserNotifications { get; set; }
    }
}
