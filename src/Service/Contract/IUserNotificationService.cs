/*
 * Contract for user notifications and their website links: list, read, create, update and delete,
 * plus the websites linked to one notification and the full website list to choose from.
 */
using Model;
using Model.ServiceModels;
using System.Threading.Tasks;
using Utility;

namespace Service.Contract
{
    public interface IUserNotificationService
    {
        Task<ResponseDataList<UserNotification>> GetUserNotificationList();

        Task<ResponseDataList<UserWebsiteLinkServiceModel>> GetUserLinkedWebsiteList(string userNotificationId);

        Task<ResponseDataList<Website>> GetWebsites();

        Task<ResponseData<UserNotification>> GetUserNotification(string userNotificationId);

        Task<ResponseStatus> CreateNotification(UserNotificationCreateServiceModel model);

        Task<ResponseStatus> UpdateNotification(UserNotificationUpdateServiceModel model);

        Task<ResponseStatus> DeleteUserNotification(string userNotificationId);
    }
}
