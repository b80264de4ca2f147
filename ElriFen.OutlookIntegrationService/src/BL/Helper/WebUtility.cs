using Microsoft.SharePoint;

namespace ElriFen.OutlookIntegrationService.BL.Helper
{
    /// <summary>
    /// Web helpers.
    /// </summary>
    public static class WebUtility
    {
        /// <summary>
        /// Saves a value in the web's property bag, allowing unsafe updates around the write.
        /// </summary>
        public static void SaveWebProperty(SPWeb web, string key, string value)
        {
            bool allowUnsafeUpdates = web.AllowUnsafeUpdates;
            web.AllowUnsafeUpdates = true;
            try
            {
                web.Properties[key] = value;
                web.Properties.Update();
            }
            finally
            {
                web.AllowUnsafeUpdates = allowUnsafeUpdates;
            }
        }
    }
}
