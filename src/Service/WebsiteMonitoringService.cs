/*
 * Website operations passed to EntityService under the name "Website": list, add with an initial
 * status, find, update, delete, and set status.
 */
using Model;
using Model.ServiceModels;
using Service.Contract;
using System.Threading.Tasks;
using Utility;

namespace Service
{
    public class WebsiteMonitoringService : EntityService<Website>, IWebsiteMonitoringService
    {
        public WebsiteMonitoringService(ApplicationDbContext context) : base(context, "Website")
        {
        }

        public Task<ResponseDataList<Website>> GetWebsiteList()
        {
            return ListAsync();
        }

        public Task<ResponseStatus> AddWebsiteForMonitoring(WebsiteMonitoringAddServiceModel model)
        {
            var website = model.ToType<Website>();
            // New sites start at 1, which DashboardService counts as active; ToType leaves Status
            // at 0 because the model has none.
            website.Status = 1;
            return AddAsync(website);
        }

        public Task<ResponseData<Website>> GetWebsiteMonitoringData(string websiteId)
        {
            return FindAsync(websiteId);
        }

        public Task<ResponseStatus> UpdateWebsiteDetails(WebsiteMonitoringUpsertServiceModel model)
        {
            // The upsert model has no Status, so SetValues changes name, URL and UserId but keeps
            // the stored Status.
            return ChangeAsync(model.Id, website => _context.Entry(website).CurrentValues.SetValues(model), "updated");
        }

        public Task<ResponseStatus> DeleteWebsiteMonitoring(string websiteId)
        {
            return ChangeAsync(websiteId, website => _context.Remove(website), "removed");
        }

        public Task<ResponseStatus> CheckStatus(string websiteId, int newStatus)
        {
            // Any value is stored as given; on the dashboard, anything but 1 counts as inactive.
            return ChangeAsync(websiteId, website => website.Status = newStatus, "status updated");
        }
    }
}
