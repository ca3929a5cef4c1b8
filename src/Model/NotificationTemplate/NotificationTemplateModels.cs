/*
 * API shapes for templates, each adding to the one before: the fields, then an Id for updates; the
 * last adds nothing more, and none carries a UserId.
 */
namespace WebMonitoringAPI.Model.NotificationTemplate
{
    public class NotificationTemplateCreateRequestModel
    {
        public string TemplateName { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
    }

    public class NotificationTemplateUpdateModel : NotificationTemplateCreateRequestModel
    {
        public string Id { get; set; }
    }

    public class NotificationTemplateModel : NotificationTemplateUpdateModel
    {
    }
}
