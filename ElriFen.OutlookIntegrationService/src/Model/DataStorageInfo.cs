/*
 * Plain holder for a username, password and web URL as settable string properties.
 */
namespace ElriFen.OutlookIntegrationService.Model
{
    public class DataStorageInfo
    {
        public string username { get; set; }
        public string password { get; set; }
        public string webUrl { get; set; }
    }
}
