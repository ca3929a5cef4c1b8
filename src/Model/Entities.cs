/*
 * Stored rows: websites, notification templates, user notifications, and the join rows linking a
 * notification to the websites it covers.
 */
using Microsoft.EntityFrameworkCore;
using System;

namespace Model
{
    public class Website
    {
        /// <summary>
        /// Each new instance gets a fresh GUID string, so rows built without an explicit Id,
        /// including those made by ToType, get a unique key.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string WebsiteName { get; set; }

        public string WebsiteUrl { get; set; }

        /// <summary>
        /// DashboardService counts 1 as active and any other value as inactive;
        /// AddWebsiteForMonitoring starts every site at 1.
        /// </summary>
        public int Status { get; set; }

        public string UserId { get; set; }
    }

    public class NotificationTemplate
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string TemplateName { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string UserId { get; set; }
    }

    public class UserNotification
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string Email { get; set; }

        public string NotificationTemplateId { get; set; }

        public string UserId { get; set; }
    }

    /// <summary>
    /// The pair of ids is the key, so a notification links to a given website at most once.
    /// </summary>
    [PrimaryKey(nameof(UserNotificationId), nameof(WebsiteId))]
    public class UserNotificationWebsite
    {
        public string UserNotificationId { get; set; }

        public string WebsiteId { get; set; }
    }
}
