/*
 * Contract for listing, creating, reading, updating and deleting notification templates; each call
 * reports success and a message, and a missing id gives Status false.
 */
using Model;
using Model.ServiceModels;
using System.Threading.Tasks;
using Utility;

namespace Service.Contract
{
    public interface INotificationTemplateService
    {
        Task<ResponseDataList<NotificationTemplate>> GetNotificationTemplates();

        Task<ResponseStatus> CreateNotificationTemplate(NotificationTemplateCreateServiceModel model);

        Task<ResponseData<NotificationTemplate>> GetNotificationTemplate(string notificationId);

        Task<ResponseStatus> UpdateNotificationTemplate(NotificationTemplateUpdateServiceModel model);

        Task<ResponseStatus> DeleteNotificationTemplate(string notificationId);
    }
}
