// Stand-in for the maker's ElriFen.License library (not part of this product). It holds no licence and accepts
// none: no valid licence, no trial, AddLicense rejects every code, and nothing here throws otherwise.
using System;
using Microsoft.SharePoint;

namespace ElriFen.License
{
    public enum FeatureLicenseType
    {
        None,
        Client,
        StandardServer,
        EnterpriseServer,
        PerSiteCollection,
        CAL
    }

    public enum FeatureLicenseCategory
    {
        None,
        Regular,
        Trial,
        PO,
        NFR
    }

    public static class ProjectGlobal
    {
        /// <summary>The feature property naming the licence type a product accepts.</summary>
        public const string FeatureKey_LicenseType = "ElriFen_LicenseType";
    }

    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
            : base("The licence code is not valid.")
        {
        }
    }

    public class DuplicatedLicenseException : Exception
    {
    }

    /// <summary>A licence summary; the stand-in's is the empty one: no amount, no category, no dates.</summary>
    public class FeatureLicense
    {
        public FeatureLicense()
        {
            InvalidDate = DateTime.MinValue;
            PremuimSupportExpireDate = DateTime.MinValue;
        }

        public long Amount { get; private set; }

        public int LicenseCount { get; private set; }

        public FeatureLicenseCategory LicenseCategory { get; private set; }

        public FeatureLicenseType LicenseType { get; private set; }

        /// <summary>The expiry date; MinValue or MaxValue means none.</summary>
        public DateTime InvalidDate { get; private set; }

        public bool LicenseExpiredDateValid { get; private set; }

        public bool HasPremiumSupport { get; private set; }

        public DateTime PremuimSupportExpireDate { get; private set; }

        public bool IsProductVersionValid(Version productVersion, DateTime majorVersionReleaseDate)
        {
            return false;
        }
    }

    public static class FeatureLicenseManager
    {
        public static FeatureLicense GetLicenseSummary(SPSite site, Guid featureId)
        {
            return new FeatureLicense();
        }

        public static bool CheckIfLicenseTypeAcceptable(string licenseCode, FeatureLicenseType licenseType)
        {
            return false;
        }

        /// <summary>Rejects every code.</summary>
        public static void AddLicense(SPSite site, Guid featureId, string licenseCode)
        {
            throw new InvalidLicenseException();
        }
    }

    /// <summary>The licence state of a product on a site collection; the stand-in finds no licence.</summary>
    public class LicenseUtilityEx
    {
        public delegate int GetClientCount(SPSite site);

        private readonly SPWeb web;

        public LicenseUtilityEx(SPWeb web)
        {
            this.web = web;
        }

        public Guid FeatureId { get; set; }

        public string ProjectName { get; set; }

        public string ProductKey { get; set; }

        public string ProductName { get; set; }

        public Version ProductVersion { get; set; }

        public DateTime MajorVersionReleaseDate { get; set; }

        public string BuyNowUrl { get; set; }

        public string ExternalLicensePageUrl { get; set; }

        public FeatureLicenseType SupportedLicenseType { get; set; }

        public GetClientCount ClientCountHandler { get; set; }

        public bool LicenseValid
        {
            get { return false; }
        }

        public bool TrialLicense
        {
            get { return false; }
        }

        public bool TrialExpire
        {
            get { return false; }
        }

        public int TrialAllowDays
        {
            get { return 0; }
        }

        public FeatureLicense License
        {
            get { return new FeatureLicense(); }
        }

        /// <summary>The product's own count of its clients (0 without a handler or when it fails).</summary>
        public int ClientCount
        {
            get
            {
                try
                {
                    return ClientCountHandler == null ? 0 : ClientCountHandler(web.Site);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        public string LicenseManagementMessage
        {
            get { return "No valid licence is installed for " + ProductName + "."; }
        }

        public string LicensePageUrl
        {
            get { return ExternalLicensePageUrl; }
        }

        public bool ShowLicenseManagementMessage
        {
            get { return true; }
        }
    }
}
