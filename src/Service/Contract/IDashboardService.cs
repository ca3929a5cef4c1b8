/*
 * Contract for fetching the dashboard counts as one response.
 */
using Model.ServiceModels;
using System.Threading.Tasks;
using Utility;

namespace Service.Contract
{
    public interface IDashboardService
    {
        Task<ResponseData<DashboardAnalyticsServiceModel>> GetDashboardData();
    }
}
