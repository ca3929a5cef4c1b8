/*
 * Template operations passed to EntityService under the name "Notification template": list, add,
 * find by id, and update or delete through ChangeAsync.
 */
using Model;
using Model.ServiceModels;
using Service.Contract;
using System.Threading.Tasks;
using Utility;

namespace Service
{
    public class NotificationTemplateService : EntityService<NotificationTemplate>, INotificationTemplateService
    {
        public NotificationTemplateService(ApplicationDbContext context) : base(context, "Notification template")
        {
        }

        public Task<ResponseDataList<NotificationTemplate>> GetNotificationTemplates()
        {
            return ListAsync();
        }

        public Task<ResponseStatus> CreateNotificationTemplate(NotificationTemplateCreateServiceModel model)
        {
            // ToType copies TemplateName, Subject, Body and UserId; the model has no Id, so the
            // new row keeps the fresh GUID from its initializer.
            return AddAsync(model.ToType<NotificationTemplate>());
        }

        public Task<ResponseData<NotificationTemplate>> GetNotificationTemplate(string notificationId)
        {
            return FindAsync(notificationId);
        }

        public Task<ResponseStatus> UpdateNotificationTemplate(NotificationTemplateUpdateServiceModel model)
        {
            // SetValues overwrites every property the row shares with the model, UserId included,
            // even where the model's value is null.
            return ChangeAsync(model.Id, template => _context.Entry(template).CurrentValues.SetValues(model), "updated");
        }

        public Task<ResponseStatus> DeleteNotificationTemplate(string notificationId)
        {
            return ChangeAsync(notificationId, template => _context.Remove(template), "removed");
        }
    }
}
