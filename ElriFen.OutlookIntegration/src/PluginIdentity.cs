using ElriFen.OutlookIntegration.Common.Constants;

namespace ElriFen.OutlookIntegration
{
    /// <summary>
    /// The add-in's identity: resource prefix, settings folder, encryption key and About texts.
    /// </summary>
    public static class PluginIdentity
    {
        /// <summary>
        /// Prefix of the embedded images and the spinner.
        /// </summary>
        public const string ResourcePrefix = "ElriFen.OutlookIntegration.Resources";

        /// <summary>
        /// Web view of the root folder; none, since no address of another machine is used.
        /// </summary>
        public const string RootFolderWebViewUrl = "";

        /// <summary>
        /// Sub-folders of the user's application data that hold the settings.
        /// </summary>
        public const string VendorFolder = "ElriFen";
        public const string ProductFolder = "OutlookIntegration";

        /// <summary>
        /// TripleDES key of the stored credentials and of the server's replies; the server uses the same key.
        /// </summary>
        public const string VersionKey = ServiceKeys.VersionKey;

        /// <summary>
        /// Product name in the About title.
        /// </summary>
        public const string ProductName = "ElriFen Outlook Integration";

        /// <summary>
        /// The About link; the maker's web site is not named here, so the link opens a blank page.
        /// </summary>
        public const string AboutUrl = "about:blank";
    }
}
