/*
 * Contract for website rows: list, add, read, update, delete, and CheckStatus, which stores a new
 * status value for one site.
 */
using Model;
using Model.ServiceModels;
using System.Threading.Tasks;
using Utility;

namespace Service.Contract
{
    public interface IWebsiteMonitoringService
    {
        Task<ResponseDataList<Website>> GetWebsiteList();

        Task<ResponseStatus> AddWebsiteForMonitoring(WebsiteMonitoringAddServiceModel model);

        Task<ResponseData<Website>> GetWebsiteMonitoringData(string websiteId);

        Task<ResponseStatus> UpdateWebsiteDetails(WebsiteMonitoringUpsertServiceModel model);

        Task<ResponseStatus> DeleteWebsiteMonitoring(string websiteId);

        /// <summary>
        /// The dashboard counts status 1 as active and every other value as inactive.
        /// </summary>
        Task<ResponseStatus> CheckStatus(string websiteId, int newStatus);
    }
}
