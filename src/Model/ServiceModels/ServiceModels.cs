/*
 * Inputs and outputs of the service layer. The Add and Create models carry no Id, so ToType turns
 * them into entities with a fresh GUID; the Upsert and Update models add the Id that ChangeAsync
 * looks up, after which SetValues copies every same-named property onto the found row.
 */
using System.Collections.Generic;

namespace Model.ServiceModels
{
    public class WebsiteMonitoringAddServiceModel
    {
        public string WebsiteName { get; set; }

        public string WebsiteUrl { get; set; }

        public string UserId { get; set; }
    }

    /// <summary>
    /// Has no Status, so SetValues in UpdateWebsiteDetails leaves the stored Status as it was.
    /// </summary>
    public class WebsiteMonitoringUpsertServiceModel : WebsiteMonitoringAddServiceModel
    {
        public string Id { get; set; }
    }

    public class NotificationTemplateCreateServiceModel
    {
        public string TemplateName { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string UserId { get; set; }
    }

    public class NotificationTemplateUpdateServiceModel : NotificationTemplateCreateServiceModel
    {
        public string Id { get; set; }
    }

    public class UserNotificationCreateServiceModel
    {
        public string Email { get; set; }

        public string NotificationTemplateId { get; set; }

        /// <summary>
        /// Not a UserNotification column: UserNotificationService turns each id into a
        /// UserNotificationWebsite row.
        /// </summary>
        public List<string> WebsiteIds { get; set; }

        public string UserId { get; set; }
    }

    public class UserNotificationUpdateServiceModel : UserNotificationCreateServiceModel
    {
        public string Id { get; set; }
    }

    public class UserWebsiteLinkServiceModel
    {
        public string WebsiteId { get; set; }

        public string WebsiteName { get; set; }
    }

    public class DashboardAnalyticsServiceModel
    {
        public int TotalWebsites { get; set; }

        public int ActiveWebsites { get; set; }

        public int InactiveWebsites { get; set; }

        public int NotificationTemplates { get; set; }

        public int UserNotifications { get; set; }
    }
}
