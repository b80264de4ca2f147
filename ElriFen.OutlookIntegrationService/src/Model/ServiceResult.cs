/*
 * Plain data carrier for a service call outcome: a success flag, result type, error text, client
 * status, trial and no-record flags, and storage details.
 */
using ElriFen.OutlookIntegration.Common.Model;

namespace ElriFen.OutlookIntegrationService.Model
{
    public class ServiceResult
    {
        public bool Success { get; set; }
        public ResultType ResultType { get; set; }
        public string Error { get; set; }
        public ClientStatus Statue { get; set; }
        public bool IsTrial { get; set; }
        public bool NoRecord { get; set; }
        public DataStorageInfo StorageInfo { get; set; }
    }
}
