/*
 * Builds the dashboard by running five count queries against the context and wrapping the numbers
 * in a successful response.
 */
using Microsoft.EntityFrameworkCore;
using Model;
using Model.ServiceModels;
using Service.Contract;
using System.Threading.Tasks;
using Utility;

namespace Service
{
    public class DashboardService : IDashboardService
    {
        private readonly ApplicationDbContext _context;

        public DashboardService(ApplicationDbContext context)
        {
            _context = context;
        }

        public async Task<ResponseData<DashboardAnalyticsServiceModel>> GetDashboardData()
        {
            // Each count is awaited before the next starts, as one DbContext allows no concurrent
            // operations. Example: statuses 1 and 2 give total 2, active 1, inactive 1; a status
            // of 0 also counts as inactive.
            var dashboard = new DashboardAnalyticsServiceModel
            {
                TotalWebsites = await _context.Websites.CountAsync(),
                ActiveWebsites = await _context.Websites.CountAsync(website => website.Status == 1),
                InactiveWebsites = await _context.Websites.CountAsync(website => website.Status != 1),
                NotificationTemplates = await _context.NotificationTemplates.CountAsync(),
                UserNotifications = await _context.UserNotifications.CountAsync()
            };
            return new ResponseData<DashboardAnalyticsServiceModel> { Data = dashboard, Status = true, Message = "Dashboard fetched successfully." };
        }
    }
}
