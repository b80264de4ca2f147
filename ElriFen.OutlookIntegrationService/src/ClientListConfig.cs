/*
 * Provides the names used for a client list. Fixed internal names cover the title field and a text
 * filter web part with its connection points. Display titles, status choices and filter web part
 * names are read from ClientListConfigRes on each access. The status column's internal name comes
 * instead from stored configuration: it is read the first time it is asked for and then kept in a
 * static field shared by every caller in the process.
 */
using Microsoft.SharePoint;
using ElriFen.OutlookIntegrationService.BL;
using ElriFen.OutlookIntegrationService.Model;
using ElriFen.SharePoint;

namespace ElriFen.OutlookIntegrationService
{
    public class ClientListConfig
    {
        public static readonly string FieldName_Title = "Title";

        /// <summary>
        /// Read from ClientListConfigRes on every access rather than cached, as are the other
        /// resource-backed properties below.
        /// </summary>
        public static string ListTitle
        {
            get
            {
                return ClientListConfigRes.ListTitle;
            }
        }

        public static string ListDescription
        {
            get
            {
                return ClientListConfigRes.ListDescription;
            }
        }

        public static string FieldTitle_ComputerName
        {
            get
            {
                return ClientListConfigRes.FieldTitle_ComputerName;
            }
        }

        public static string FieldTitle_ClientCode
        {
            get
            {
                return ClientListConfigRes.FieldTitle_ClientCode;
            }
        }

        public static string FieldTitle_Status
        {
            get
            {
                return ClientListConfigRes.FieldTitle_Status;
            }
        }

        /// <summary>
        /// DataListEventReceiver.ItemUpdating compares an item's stored status with this text,
        /// ignoring case. An item whose old status equals it skips the license check.
        /// </summary>
        public static string StatusChoice_Registered
        {
            get
            {
                return ClientListConfigRes.StatusChoice_Registered;
            }
        }
        public static string StatusChoice_Unregistered
        {
            get
            {
                return ClientListConfigRes.StatusChoice_Unregistered;
            }
        }

        public static string StatusChoice_Blocked
        {
            get
            {
                return ClientListConfigRes.StatusChoice_Blocked;
            }
        }

        /// <summary>
        /// These are fixed strings rather than resource lookups, so they stay the same whatever
        /// resource text is in use. They name the text filter web part, its properties and the
        /// provider and consumer connection points.
        /// </summary>
        public static readonly string FilterWebPartTypeName = "SPSlicerTextWebPart";
        public static readonly string FilterWebPartFileName = "TextFilter.dwp";
        public static readonly string FilterWebPartProperty_Title = "Title";
        public static readonly string FilterWebPartProperty_FilterName = "FilterName";
        public static readonly string ProviderConnectionPointName = "Filter Values";
        public static readonly string ConsumerConnectionPointName = "Get Sort/Filter From";

        public static string ClientCodeFilterWebPartName
        {
            get
            {
                return ClientListConfigRes.ClientCodeFilterWebPartName;
            }
        }

        public static string ComputerNameFilterWebPartName
        {
            get
            {
                return ClientListConfigRes.ComputerNameFilterWebPartName;
            }
        }

        /// <summary>
        /// Cache for StatusInternalName; an empty value means it has not been loaded yet.
        /// </summary>
        private static string statusInternalName = string.Empty;
        public static string StatusInternalName
        {
            get
            {
                // Null or empty also covers a missing configuration or one with an empty name. In
                // that case the lookup is retried on the next access until a non-empty value is
                // stored.
                if (string.IsNullOrEmpty(statusInternalName))
                {
                    // The configuration is read inside a delegate passed to
                    // SecurityUtility.RunWithElevatedPrivileges, and the cached field is written
                    // from inside that delegate.
                    SecurityUtility.RunWithElevatedPrivileges(delegate()
                    {
                        ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
                        if (config != null)
                        {
                            statusInternalName = config.StatusInternalName;
                        }
                    });
                }
                // With no configuration this returns string.Empty. If the configuration holds a
                // null name, it returns null, not an exception.
                return statusInternalName;
            }
        }

    }
}
