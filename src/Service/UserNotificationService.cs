/*
 * Manages user notifications and the join rows that link each one to websites. Single-row work
 * goes through EntityService, and each create, update or delete queues link-row changes on the
 * same context, so the one SaveChanges in AddAsync or ChangeAsync writes the notification and its
 * links together. The website list comes from the website service, which within a request shares
 * this context.
 */
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ServiceModels;
using Service.Contract;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utility;

namespace Service
{
    public class UserNotificationService : EntityService<UserNotification>, IUserNotificationService
    {
        private readonly IWebsiteMonitoringService _websiteMonitoringService;

        public UserNotificationService(ApplicationDbContext context, IWebsiteMonitoringService websiteMonitoringService) : base(context, "User notification")
        {
            _websiteMonitoringService = websiteMonitoringService;
        }

        public Task<ResponseDataList<UserNotification>> GetUserNotificationList()
        {
            return ListAsync();
        }

        public async Task<ResponseDataList<UserWebsiteLinkServiceModel>> GetUserLinkedWebsiteList(string userNotificationId)
        {
            // An inner join, so a link whose website row no longer exists is left out; an unknown
            // notification id gives an empty list with Status true.
            var links = await (from link in _context.UserNotificationWebsites
                               join website in _context.Websites on link.WebsiteId equals website.Id
                               where link.UserNotificationId == userNotificationId
                               select new UserWebsiteLinkServiceModel { WebsiteId = website.Id, WebsiteName = website.WebsiteName }).ToListAsync();
            return new ResponseDataList<UserWebsiteLinkServiceModel> { Data = links, Status = true, Message = "Linked websites fetched successfully." };
        }

        public Task<ResponseDataList<Website>> GetWebsites()
        {
            return _websiteMonitoringService.GetWebsiteList();
        }

        public Task<ResponseData<UserNotification>> GetUserNotification(string userNotificationId)
        {
            return FindAsync(userNotificationId);
        }

        public Task<ResponseStatus> CreateNotification(UserNotificationCreateServiceModel model)
        {
            // The Id comes from the new entity's GUID initializer, since the model has none, and
            // the links must use that same value.
            var userNotification = model.ToType<UserNotification>();
            LinkWebsites(userNotification.Id, model.WebsiteIds);
            return AddAsync(userNotification);
        }

        public Task<ResponseStatus> UpdateNotification(UserNotificationUpdateServiceModel model)
        {
            // Old links are removed before the new list is added, so once ChangeAsync saves, the
            // stored links are exactly model.WebsiteIds.
            return ChangeAsync(model.Id, userNotification =>
            {
                _context.Entry(userNotification).CurrentValues.SetValues(model);
                UnlinkWebsites(model.Id);
                LinkWebsites(model.Id, model.WebsiteIds);
            }, "updated");
        }

        public Task<ResponseStatus> DeleteUserNotification(string userNotificationId)
        {
            return ChangeAsync(userNotificationId, userNotification =>
            {
                _context.Remove(userNotification);
                UnlinkWebsites(userNotificationId);
            }, "removed");
        }

        private void LinkWebsites(string userNotificationId, List<string> websiteIds)
        {
            // One row per id; a null list throws here, and the same id twice gives two rows with
            // one key, which the context rejects.
            _context.UserNotificationWebsites.AddRange(websiteIds.Select(websiteId => new UserNotificationWebsite { UserNotificationId = userNotificationId, WebsiteId = websiteId }));
        }

        private void UnlinkWebsites(string userNotificationId)
        {
            // The query runs when RemoveRange enumerates it; the rows are only marked deleted
            // until the next save.
            _context.UserNotificationWebsites.RemoveRange(_context.UserNotificationWebsites.Where(link => link.UserNotificationId == userNotificationId));
        }
    }
}
