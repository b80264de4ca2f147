/*
 * Holds the identifiers and helpers the service shares: feature and product values, property-bag
 * key names, and methods that read and write licence, client and permission data. Client records
 * live as encrypted XML in a farm property, and permission settings as encrypted XML in the root
 * web's property bag. Both are serialized with XmlSerializerT and encrypted with TripleDESEncrypt
 * using the feature id string, so every reader must use the same pair of helpers. Many reads run
 * under elevated, system-account or process identity through SecurityUtility, and several failures
 * come back as null, false or zero instead of an exception.
 */
using System;
using Microsoft.SharePoint;
using ElriFen.License;
using ElriFen.OutlookIntegration.Common.Model;
using ElriFen.OutlookIntegrationService.BL;
using Resources = ElriFen.OutlookIntegrationService.Resources.ElriFen_OutlookIntegrationService;
using System.Runtime.InteropServices;
using ElriFen.SharePoint;
using ElriFen.OutlookIntegration.Common.Constants;
using Microsoft.SharePoint.Administration;
using ElriFen.Common.Xml;
using ElriFen.Common.Encrypt;
using ElriFen.OutlookIntegrationService.Model;
using System.DirectoryServices.ActiveDirectory;

namespace ElriFen.OutlookIntegrationService
{
    /// <summary>
    /// Project Global is used to centralize where global variables are to be placed. This is important so that
    /// in a single location all global variables are managed in a codebase.
    /// </summary>
    public static class ProjectGlobal
    {
        /// <summary>
        /// It is generally accepted practice to have a GUID to uniquely identify each feature that your 
        /// Solution or Site package will use.  This GUID can then be used to identify the Installed state
        /// of each feature that you will be adding to and removing from a SharePoint deployments.  This Project
        /// Global section provides the location of that GUID for use in testing and feature activation.
        /// </summary>
        public static readonly Guid FeatureId = new Guid("333989C4-FC2E-4b2b-BB04-A84B42B78E60");
        /// <summary>
        /// Holds the same value as FeatureId. IsFeatureActivated looks this one up, while
        /// FeatureActivated and the key names use FeatureId.
        /// </summary>
        public static readonly Guid ServiceFeatureId = new Guid("333989C4-FC2E-4b2b-BB04-A84B42B78E60");

        public static readonly string ProductKey = "ElriFen_OutlookIntegrationService";
        public static readonly string ProductName = "ElriFen Outlook Integration Service";
        public static readonly string ProjectName = "ElriFen.OutlookIntegrationService";
        public static readonly string BuyNowUrl = "http://www.vendor.example/outlook-integration.html";
        /// <summary>
        /// Template name without its extension; FeatureReceiver appends .stp when it deletes the
        /// gallery file at deactivation.
        /// </summary>
        public static readonly string OIListTemplateFileName = "OIEmailLibraryTemplate";

        public static readonly string LicenseSettingPageName = "LicenseManagementForm.aspx";

        /// <summary>
        /// Server-relative page path joined from the admin folder, ProjectName and
        /// LicenseSettingPageName. It is handed to the licence utility as its external licence
        /// page.
        /// </summary>
        public static readonly string LicenseManagementPageUrl = "/_admin/" + ProjectName + "/" + LicenseSettingPageName;
        public static readonly Version ProductVersion = new Version("2.1.510.0");

        public static readonly DateTime MajorVersionReleaseDate = new DateTime(2011, 7, 15);

        public static readonly string ElriFen_License = "ElriFen_License_";
        /// <summary>
        /// Key names append the feature id in Guid.ToString's default lower-case, hyphenated form.
        /// The licence key is the prefix plus that string, and the client key puts Client_ between
        /// them. Changing FeatureId moves every stored value to a new key.
        /// </summary>
        public static readonly string ElriFenOutlookIntegrationLicenseKey = ElriFen_License + FeatureId.ToString();
        public static readonly string ElriFenOutlookIntegrationLicenseClientKey = ElriFen_License + "Client_" + FeatureId.ToString();
        public static readonly string ElriFenOutlookIntegrationDestinationListSettingsKey = "ElriFen_OutlookIntegration_DestinationListSettings_" + FeatureId.ToString();
        public static readonly string ElriFenOutlookIntegrationPermissionSettingKey = "ElriFen_OutlookIntegration_PermissionSetting_" + FeatureId.ToString();
        public static readonly string ElriFenOutlookIntegrationUserTokenKey = "ElriFen_OutlookIntegration_UserToken_" + FeatureId.ToString();
        public static readonly string ElriFenOutlookIntegrationMailItemMessageIDKey = "ElriFen_OutlookIntegration_MailItemMessageID";


        /// <summary>
        /// Serializes SaveClientCollection calls within this process only; writers in other
        /// processes or on other servers are not held back by it.
        /// </summary>
        private static readonly object lockedOject = new object();

        /// <summary>
        /// Standard Win32 values for LogonUser's logon type and provider, meaning an interactive
        /// logon with the default provider.
        /// </summary>
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern int LogonUser(string lpszUserName,
        string lpszDomain,
        string lpszPassword,
        int dwLogonType,
       int dwLogonProvider,
       ref IntPtr phToken
        );

        #region License Methods
        /// <summary>
        /// Gets the License Utility. This is a wrapper on the license library that provides 
        /// a static base for checking the licensing status of this solution, or any other registered
        /// Solution.
        /// </summary>
        /// <returns></returns>
        public static LicenseUtilityEx GetLicenseUtility(SPSite site)
        {
            // Each call builds a new utility over the root web. The client count is supplied
            // through GetClientCountEx, which counts registered items in the configured client
            // list rather than the farm-stored collection.
            return new LicenseUtilityEx(site.RootWeb)
            {
                FeatureId = FeatureId,
                ProjectName = ProjectName,
                ProductKey = ProductKey,
                BuyNowUrl = BuyNowUrl,
                ExternalLicensePageUrl = LicenseManagementPageUrl,
                ProductName = ElriFen.OutlookIntegrationService.Resources.ElriFen_OutlookIntegrationService.FeatureTitle,
                ProductVersion = ProductVersion,
                MajorVersionReleaseDate = MajorVersionReleaseDate,
                SupportedLicenseType = FeatureLicenseType.Client,
                ClientCountHandler = new LicenseUtilityEx.GetClientCount(GetClientCountEx)
            };
        }
        /// <summary>
        /// Gets the Client Count. This uses the License Utility Class to get the total count installed.
        /// </summary>
        /// <returns></returns>
        public static int GetClientCount(SPSite site)
        {
            // Counts from the decrypted farm-property collection. A missing or unreadable property
            // gives null, and therefore zero.
            ClientCollection clients = GetClientCollection(site);
            if (clients != null)
            {
                return clients.LicenseCount;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Alternate Get Client Count, to avoid exceptions
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public static int GetClientCountEx(SPSite site)
        {
            // The site is ignored; the signature matches the LicenseUtilityEx.GetClientCount
            // delegate that GetLicenseUtility wraps it in.
            return GetClientCountEx();
        }

        /// <summary>
        /// Gets the client count from the items.
        /// </summary>
        /// <returns></returns>
        public static int GetClientCountEx()
        {
            SPListItemCollection clientItems = GetClientItems();
            if (clientItems != null)
            {
                return clientItems.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the items of the configured client list whose status field equals the registered
        /// choice. The list is located by the site, web and list IDs from the stored configuration
        /// and read under elevated privileges. A missing configuration or any exception ends in
        /// null, which the count methods turn into zero.
        /// </summary>
        public static SPListItemCollection GetClientItems()
        {
            SPSecurity.CodeToRunElevated action = null;
            {
                SPListItemCollection items = null;
                ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
                if (config != null)
                {
                    try
                    {
                        if (action == null)
                        {
                            action = delegate()
                            {
                                // Site and web are opened by ID inside the elevated delegate so
                                // the query runs with the application pool account's rights. Both
                                // are disposed when the delegate ends.
                                using (SPSite spSite = new SPSite(config.SiteCollectionId))
                                {
                                    using (SPWeb spWeb = spSite.OpenWeb(config.WebId))
                                    {
                                        SPList spList = spWeb.Lists[config.ListId];
                                        if (spList != null)
                                        {
                                            SPQuery spQuery = new SPQuery();
                                            spQuery.Query = "<Where>" +
                                                                ">" +
                                                                "<Eq>" +
                                                                "<FieldRef Name = '" + config.StatusInternalName + "'/>" +
                                                                "<Value Type='Text'>" + ClientListConfig.StatusChoice_Registered + "</Value>" +
                                                                "</Eq>" +
                                                            "</Where>";

                                            items = spList.GetItems(spQuery);
                                        }
                                    }
                                }
                            };
                        }
                        SPSecurity.RunWithElevatedPrivileges(action);
                    }
                    catch { }
                }
                return items;
            }
        }
        #endregion

        #region VersionControl
        /// <summary>
        /// Checks the site collection's feature collection for FeatureId. Any exception is reported
        /// as not activated.
        /// </summary>
        public static bool FeatureActivated(SPWeb web)
        {
            try
            {
                return (web.Site.Features[FeatureId] != null);
            }
            catch
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// check if feature is activited on site.
        /// </summary> 
        /// <param name="site"></param>
        /// <returns></returns>
        public static bool IsFeatureActivated(SPSite site)
        {
            bool isActivated = false;

            // The lookup runs under the system account, so a user without rights on the feature
            // collection still gets an answer. The result leaves the delegate through the captured
            // local.
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                isActivated = null != delegateSite.Features[ServiceFeatureId];
            });

            return isActivated;
        }

        public static bool IsLicenseValid(SPSite site)
        {
            bool isLicenseValid = false;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                LicenseUtilityEx license = GetLicenseUtility(delegateSite);
                // True only when a utility was built and it reports LicenseValid.
                isLicenseValid = (license != null && license.LicenseValid);
            });

            return isLicenseValid;
        }

        public static LicenseUtilityEx GetLicenseUtilityEx(SPSite site)
        {
            LicenseUtilityEx license = null;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                license = GetLicenseUtility(delegateSite);
            });
            return license;
        }

        /// <summary>
        /// Client codes are compared case-insensitively, so abc and ABC count as the same client.
        /// An empty or unreadable collection gives false.
        /// </summary>
        public static bool IsClientExist(string clientCode, SPSite site)
        {
            bool isClientExist = false;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                ClientCollection clients = GetClientCollection(delegateSite);
                if (clients != null && clients.Clients.Count > 0)
                {
                    foreach (Client client in clients.Clients)
                    {
                        if (string.Equals(client.ClientCode, clientCode, StringComparison.OrdinalIgnoreCase))
                        {
                            isClientExist = true;
                            break;
                        }
                    }
                }
            });

            return isClientExist;
        }

        public static bool IsClientActivated(string clientCode, SPSite site)
        {
            bool isAvailable = false;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite delegateSite)
            {
                ClientCollection clients = GetClientCollection(delegateSite);
                // The farm ID comes from the caller's site. The matching client counts only if its
                // licence entry for that farm reports Available.
                string farmID = GetFarmID(site);

                if (clients != null && clients.Clients.Count > 0)
                {
                    foreach (Client client in clients.Clients)
                    {
                        if (string.Equals(client.ClientCode, clientCode, StringComparison.OrdinalIgnoreCase)
                            && client.Licenses.GetCurrent(farmID).Available)
                        {
                            isAvailable = true;
                            break;
                        }
                    }
                }
            });


            return isAvailable;
        }

        /// <summary>
        /// Tests by constructing a Guid and catching the exception, so null, empty or malformed
        /// text all give false.
        /// </summary>
        public static bool IsGuid(string guidString)
        {
            bool result = true;
            try
            {
                Guid guid = new Guid(guidString);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Builds the status from a utility created directly on the given web, not through
        /// GetLicenseUtility, and maps its category through ToLicenseCategory.
        /// </summary>
        public static LicenseStatus GetLicenseStatus(SPWeb web)
        {
            LicenseStatus licenseStatus = null;
            LicenseUtilityEx license = new LicenseUtilityEx(web);

            if (license != null)
            {
                licenseStatus = new LicenseStatus();
                licenseStatus.Category = ToLicenseCategory(license.License.LicenseCategory);
                licenseStatus.Available = license.LicenseValid;
                licenseStatus.AllowDays = license.TrialAllowDays;
                licenseStatus.ExpireDate = license.License.InvalidDate;
            }

            return licenseStatus;
        }
        /// <summary>
        /// Updates, in place, the passed client's licence entry for the current farm from the
        /// farm-level licence. When clients are stored, UpdateClientInfo's result picks the path.
        /// On false the entry is marked unregistered and takes the licence's category and validity.
        /// On true it keeps its registration and takes category, expiry and validity. With no
        /// stored clients the entry is marked unregistered. Every trial path sets expiry to now
        /// plus TrialAllowDays, so 30 allowed days gives an expiry 30 days from now.
        /// </summary>
        public static void GetClientStatus(SPSite site, ref Client client)
        {
            LicenseUtilityEx license = GetLicenseUtility(site);
            string farmID = string.Empty;

            farmID = GetFarmID(site);

            if (license != null)
            {
                ClientCollection clients = GetClientCollection(site);
                if (clients != null && clients.Count > 0)
                {

                    if (!clients.UpdateClientInfo(ref client))
                    {
                        LicenseStatus licenseStatus = client.Licenses.GetCurrent(farmID);

                        if (licenseStatus != null)
                        {
                            if (license.TrialLicense)
                            {
                                licenseStatus.Category = LicenseCategory.Trial;
                                licenseStatus.ExpireDate = DateTime.Now.AddDays(license.TrialAllowDays);
                                licenseStatus.Registered = false;
                                licenseStatus.LicenseValid = license.LicenseValid;
                            }
                            else
                            {
                                licenseStatus.Registered = false;
                                licenseStatus.ExpireDate = DateTime.Now.AddDays(license.TrialAllowDays);
                                licenseStatus.Category = ToLicenseCategory(license.License.LicenseCategory);
                                licenseStatus.LicenseValid = license.LicenseValid;
                            }
                        }
                    }
                    else
                    {
                        if (license.TrialLicense)
                        {
                            client.Licenses.GetCurrent(farmID).Category = LicenseCategory.Trial;
                            client.Licenses.GetCurrent(farmID).ExpireDate = DateTime.Now.AddDays(license.TrialAllowDays);
                        }
                        else
                        {
                            client.Licenses.GetCurrent(farmID).Category = ToLicenseCategory(license.License.LicenseCategory);
                            // On this path a registered client under a non-trial licence takes the
                            // licence's own invalid date as expiry, not a date counted from now.
                            client.Licenses.GetCurrent(farmID).ExpireDate = license.License.InvalidDate;
                        }
                        client.Licenses.GetCurrent(farmID).LicenseValid = license.LicenseValid;
                    }
                }
                else
                {
                    LicenseStatus licenseStatus = client.Licenses.GetCurrent(farmID);
                    if (licenseStatus != null)
                    {
                        licenseStatus.Registered = false;
                        licenseStatus.LicenseValid = license.LicenseValid;
                        if (license.TrialLicense)
                        {
                            licenseStatus.Category = LicenseCategory.Trial;
                            licenseStatus.ExpireDate = DateTime.Now.AddDays(license.TrialAllowDays);
                        }
                        else
                        {
                            licenseStatus.Category = ToLicenseCategory(license.License.LicenseCategory);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first site collection of an administration web application found among the
        /// farm's web services, or null when none is found.
        /// </summary>
        public static SPSite GetAdministrationSite(SPSite site)
        {
            SPSite _site = null;
            SPWebServiceCollection webservices = new SPWebServiceCollection(site.WebApplication.Farm);
            foreach (SPWebService webService in webservices)
            {
                foreach (SPWebApplication webApplication in webService.WebApplications)
                {
                    if (webApplication.IsAdministrationWebApplication)
                    {
                        _site = webApplication.Sites[0];
                        break;
                    }
                }
            }

            return _site;
        }

        public static PermissionSettingCollection GetPermissionSettingCollection(SPSite site)
        {
            PermissionSettingCollection result = null;
            string data = string.Empty;

            // Reads the setting as the current user first. Only on UnauthorizedAccessException
            // does it repeat the read elevated, reopening the site by its ID.
            ElriFen.SharePoint.SecurityUtility.RunWithoutAccessDenied(delegate
            {
                ElriFen.SharePoint.SecurityUtility.CodeToRunElevatedWithSite action = null;
                try
                {
                    data = (string)site.RootWeb.Properties[ElriFenOutlookIntegrationPermissionSettingKey];
                }
                catch (UnauthorizedAccessException)
                {
                    Guid id = site.ID;
                    if (action == null)
                    {
                        action = delegate(SPSite delegateSite)
                        {
                            data = (string)delegateSite.RootWeb.Properties[ElriFenOutlookIntegrationPermissionSettingKey];
                        };
                    }
                    ElriFen.SharePoint.SecurityUtility.RunWithElevatedPrivileges(id, action);
                }
            });
            try
            {
                // An absent property, a decrypt failure or bad XML is swallowed and leaves the
                // result null, so callers must treat null as no stored settings.
                result = XmlSerializerT<PermissionSettingCollection>.Deserialize(TripleDESEncrypt.Decrypt(data, FeatureId.ToString()));
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static void SavePermissionSettingCollection(SPSite site, PermissionSettingCollection permissions)
        {
            // Serialization and encryption happen before any write, so a failure there throws
            // before anything is stored.
            string settingsInfo = TripleDESEncrypt.Encrypt(XmlSerializerT<PermissionSettingCollection>.Serialize(permissions), FeatureId.ToString());

            ElriFen.SharePoint.SecurityUtility.RunWithoutAccessDenied(delegate
            {
                ElriFen.SharePoint.SecurityUtility.CodeToRunElevatedWithSite action = null;
                try
                {
                    site.RootWeb.Properties[ElriFenOutlookIntegrationPermissionSettingKey] = settingsInfo;
                    // AllowUnsafeUpdates is switched on just for the property update and switched
                    // back off right after it.
                    site.RootWeb.AllowUnsafeUpdates = true;
                    site.RootWeb.Properties.Update();
                    site.RootWeb.AllowUnsafeUpdates = false;
                }
                catch (UnauthorizedAccessException)
                {
                    Guid id = site.ID;
                    if (action == null)
                    {
                        action = delegateSite =>
                        {
                            delegateSite.RootWeb.AllowUnsafeUpdates = true;
                            delegateSite.RootWeb.Properties[ElriFenOutlookIntegrationPermissionSettingKey] = settingsInfo;
                            delegateSite.RootWeb.Properties.Update();
                            delegateSite.RootWeb.AllowUnsafeUpdates = false;
                        };
                    }
                    ElriFen.SharePoint.SecurityUtility.RunWithElevatedPrivileges(id, action);
                }
            });
        }

        /// <summary>
        /// The farm property is read under the process identity. If the property is missing, data
        /// stays null, ToString throws, and the catch returns null, as it does for any decrypt or
        /// parse failure.
        /// </summary>
        public static ClientCollection GetClientCollection(SPSite site)
        {
            ClientCollection result = null;
            object data = null;
            ElriFen.SharePoint.SecurityUtility.RunWithProcessIdentity(delegate()
            {
                SPFarm spFarm = SPFarm.Local;
                data = spFarm.Properties[ElriFenOutlookIntegrationLicenseClientKey];
            });

            try
            {
                result = XmlSerializerT<ClientCollection>.Deserialize(TripleDESEncrypt.Decrypt(data.ToString(), FeatureId.ToString()));
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static void SaveClientCollection(SPSite site, ClientCollection clients)
        {
            lock (lockedOject)
            {
                string _clients = TripleDESEncrypt.Encrypt(XmlSerializerT<ClientCollection>.Serialize(clients), FeatureId.ToString());

                try
                {
                    // The write runs as the system account against the first site of the central
                    // administration web application. Update on the farm object persists the
                    // property to the farm configuration.
                    SPSite staSite = SPAdministrationWebApplication.Local.Sites[0];
                    ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(staSite, delegate(SPSite delegateSite)
                    {
                        SPFarm spSite = SPFarm.Local;
                        site.RootWeb.AllowUnsafeUpdates = true;
                        spSite.Properties[ElriFenOutlookIntegrationLicenseClientKey] = _clients;
                        spSite.Update();
                    });
                }
                catch (Exception)
                {
                    // Unlike the read in GetClientCollection, any failure here reaches the caller.
                    throw;
                }

            };
        }

        /// <summary>
        /// Replaces the value if the key exists, otherwise adds it, then persists the object. Any
        /// failure, including in Update, is swallowed, so the caller gets no sign that the value
        /// was not saved.
        /// </summary>
        public static void SetPropertyValue(SPPersistedObject spObject, string key, string value)
        {
            try
            {
                if (spObject.Properties.ContainsKey(key))
                {
                    spObject.Properties[key] = value;
                }
                else
                {
                    spObject.Properties.Add(key, value);
                }

                spObject.Update();
            }
            catch (Exception)
            { }
        }
        public static string GetUPN(SPUser user)
        {
            string[] loginNameStrings = user.LoginName.Split('\\');
            Domain domain = Domain.GetCurrentDomain();

            return loginNameStrings[1] + "@" + domain.Name;
        }

        /// <summary>
        /// Inside central administration the site's own URL is returned. Elsewhere it is the
        /// default-zone incoming URL of the local administration web application.
        /// </summary>
        public static string GetFarmUrl(SPSite site)
        {
            string farmID = string.Empty;
            string farmUrl = string.Empty;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite impersonationSite)
            {
                farmID = impersonationSite.WebApplication.Farm.Id.ToString();
                if (impersonationSite.WebApplication.IsAdministrationWebApplication)
                {
                    farmUrl = impersonationSite.Url;
                }
                else
                {
                    farmUrl = SPAdministrationWebApplication.Local.AlternateUrls.GetResponseUrl(SPUrlZone.Default).IncomingUrl;
                }
            });

            return farmUrl;
        }

        /// <summary>
        /// Returns the farm's ID as a string, read as the system account. GetClientStatus and
        /// IsClientActivated look up client licence entries by this value.
        /// </summary>
        public static string GetFarmID(SPSite site)
        {
            string farmID = string.Empty;
            string farmUrl = string.Empty;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(site, delegate(SPSite impersonationSite)
            {
                farmID = impersonationSite.WebApplication.Farm.Id.ToString();
            });

            return farmID;
        }

        /// <summary>
        /// The licence library's category as the shared model's category.
        /// </summary>
        public static LicenseCategory ToLicenseCategory(FeatureLicenseCategory category)
        {
            // Regular maps to Official, while Trial, PO and NFR map to their namesakes. Any other
            // value becomes Invalid.
            switch (category)
            {
                case FeatureLicenseCategory.Regular:
                    return LicenseCategory.Official;
                case FeatureLicenseCategory.Trial:
                    return LicenseCategory.Trial;
                case FeatureLicenseCategory.PO:
                    return LicenseCategory.PO;
                case FeatureLicenseCategory.NFR:
                    return LicenseCategory.NFR;
                default:
                    return LicenseCategory.Invalid;
            }
        }

        /// <summary>
        /// Uses SPContext.Current, so it needs a request context. Under a trial it returns
        /// int.MaxValue in place of a licence amount; otherwise the licence's Amount is cast to
        /// int.
        /// </summary>
        public static int GetLicenseAmount()
        {
            int num = 0;
            ElriFen.SharePoint.SecurityUtility.RunWithSystemAccountPrivileges(SPContext.Current.Site, delegate(SPSite impersonationSite)
            {
                LicenseUtilityEx licenseUtility = GetLicenseUtility(impersonationSite);
                if (!licenseUtility.TrialLicense)
                {
                    num = (int)licenseUtility.License.Amount;
                }
                else
                {
                    num = int.MaxValue;
                }
            });

            return num;
        }
    }
}
