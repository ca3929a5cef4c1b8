/*
 * API shapes for user notifications: a list row, create and update requests with the ids of the
 * websites to link, and id and name pairs for linked and selectable websites.
 */
using System.Collections.Generic;

namespace WebMonitoringAPI.Model.UserNotification
{
    public class UserNotificationDataListModel
    {
        public string Id { get; set; }

        public string Email { get; set; }

        public string NotificationTemplateId { get; set; }
    }

    public class UserNotificationCreateRequestModel
    {
        public string Email { get; set; }

        public string NotificationTemplateId { get; set; }

        /// <summary>
        /// Each id becomes one link row; in DashboardTests it holds the ids of all listed websites.
        /// </summary>
        public List<string> WebsiteIds { get; set; }
    }

    public class UserNotificationUpdateRequestModel : UserNotificationCreateRequestModel
    {
        public string Id { get; set; }
    }

    public class UserWebsiteLink
    {
        public string WebsiteId { get; set; }

        public string WebsiteName { get; set; }
    }

    public class WebsiteListModel
    {
        public string Id { get; set; }

        public string WebsiteName { get; set; }
    }
}
