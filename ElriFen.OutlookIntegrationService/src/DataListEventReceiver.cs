/*
 * Runs a license check whenever items are added to or updated in the one list whose id is stored
 * in configuration. Both handlers load the configuration, ignore events from other lists, and read
 * the status from the item's submitted values. They then pass that status and the current site
 * collection to RegistrationLogic.CheckRegisterStatus. ProcessLicenseError turns the two license
 * error codes into a cancelled event with a resource message. Any exception inside a handler is
 * swallowed, so a failure there leaves the add or update uncancelled.
 */
using System;
using System.Security.Permissions;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Security;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.Workflow;
using Microsoft.SharePoint.WebControls;
using ElriFen.OutlookIntegrationService.BL;
using ElriFen.OutlookIntegrationService.Model;

namespace ElriFen.OutlookIntegrationService
{
    public class DataListEventReceiver : SPItemEventReceiver
    {
        public override void ItemAdding(SPItemEventProperties properties)
        {
            try
            {
                ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
                // Without stored configuration no list is watched, so the add goes through.
                if (config != null)
                {
                    Guid configListId = config.ListId;

                    if(properties.ListId == config.ListId)
                    {
                        // AfterProperties holds the values being submitted. If the status field is
                        // absent, ToString throws, and the empty catch lets the add proceed.
                        string status = properties.AfterProperties[config.StatusInternalName].ToString();

                        RegistrationLogic registrationLogic = new RegistrationLogic();
                        OIServerErrorCode errorCode = OIServerErrorCode.NoError;
                        // The web is opened only to reach its site collection and is disposed as
                        // soon as the check returns.
                        using(SPWeb web = properties.OpenWeb())
                        {
                            errorCode =  registrationLogic.CheckRegisterStatus(web.Site, status);
                        }
                        // Called after the using block, so the event is cancelled only after the
                        // web has been disposed.
                        ProcessLicenseError(errorCode, properties);
                    }
                }
            }
            catch
            { }
        }

        public override void ItemUpdating(SPItemEventProperties properties)
        {
            try
            {
                ClientStorageConfiguration config = ConfigrationLogic.GetConfigData();
                if (config != null)
                {
                        Guid configListId = config.ListId;

                        if (properties.ListId == config.ListId)
                        {
                            // ListItem holds the stored value before the change, while
                            // AfterProperties holds the value being submitted.
                            string oldStatus = properties.ListItem[config.StatusInternalName].ToString();
                            string newStatus = properties.AfterProperties[config.StatusInternalName].ToString();

                            // An item that is already registered is not checked again, whatever
                            // its new status. For example, Registered to Blocked skips the check,
                            // while Unregistered to Registered runs it.
                            if (!string.Equals(oldStatus, ClientListConfig.StatusChoice_Registered, StringComparison.OrdinalIgnoreCase))
                            {
                                RegistrationLogic registrationLogic = new RegistrationLogic();
                                OIServerErrorCode errorCode = OIServerErrorCode.NoError;
                                using (SPWeb web = properties.OpenWeb())
                                {
                                    errorCode = registrationLogic.CheckRegisterStatus(web.Site, newStatus);
                                   
                                }
                                ProcessLicenseError(errorCode, properties);
                            }
                        }
                }
            }
            catch
            { }
        }

        private void ProcessLicenseError(OIServerErrorCode errorCode, SPItemEventProperties properties)
        {
            // Only LicenseInvalid and ExceedLicenseNumber cancel the event. NoError and any other
            // code leave properties untouched, so the change is kept.
            switch (errorCode)
            {
                case OIServerErrorCode.LicenseInvalid:
                    properties.ErrorMessage = DataListEventReceiverRes.ErrorMessage_LicenseInvalid;
                    // Setting CancelWithError together with Cancel makes SharePoint reject the
                    // change and show ErrorMessage to the user.
                    properties.Status = SPEventReceiverStatus.CancelWithError;
                    properties.Cancel = true;
                    break;
                case OIServerErrorCode.ExceedLicenseNumber:
                    properties.ErrorMessage = DataListEventReceiverRes.ErrorMessage_LicenseAmountExceeded;
                    properties.Status = SPEventReceiverStatus.CancelWithError;
                    properties.Cancel = true;
                    break;
            }
            
        }
    }
}
