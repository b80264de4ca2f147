/*
 * Reads the add-in's product texts from an embedded .resx through one ResourceManager, created on
 * first use and reused afterwards; each text property asks it for a named string in Culture.
 */
using System.Globalization;
using System.Resources;

namespace ElriFen.OutlookIntegration.Resources
{
    /// <summary>
    /// The add-in's product texts (SolutionResources.resx).
    /// </summary>
    internal static class SolutionResources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("ElriFen.OutlookIntegration.Resources.SolutionResources", typeof(SolutionResources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// When Culture is null, ResourceManager.GetString falls back to the thread's current UI
        /// culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// About title: {0} the product, {1} the ribbon's bitness.
        /// </summary>
        internal static string AboutFormProductName
        {
            get { return ResourceManager.GetString("AboutFormProductName", Culture); }
        }
    }
}
