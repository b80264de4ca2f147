/*
 * Keeps a serialized ClientStorageConfiguration in the farm property bag and, when a new
 * configuration is submitted, prepares the client data list in the root web of the target site
 * collection. SubmitConfigData drives the flow: it finds or creates the list, checks its tag and
 * field shapes, grants a custom permission level to the configured user, then detaches the list's
 * event receivers, saves the configuration, rebuilds a filter web part on the list's default view
 * page, copies rows from a previous site collection's list, migrates legacy client records and
 * reattaches the receivers. CheckListSettings and CreateOISettingsList write the list's web, ID
 * and field internal names into the configuration object, so one of them runs before
 * UpdateConfigData stores it. The web part helpers each open their own limited web part manager on
 * the page URL and find parts by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using System.Collections.Specialized;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebPartPages;
using ElriFen.SharePoint;
using ElriFen.Common.Xml;
using ElriFen.OutlookIntegrationService.Model;
using ElriFen.OutlookIntegrationService.Resources;
using ElriFen.OutlookIntegration.Common.Model;
using ElriFen.OutlookIntegrationService.BL.Helper;
using WebPart = System.Web.UI.WebControls.WebParts.WebPart;

namespace ElriFen.OutlookIntegrationService.BL
{
    /// <summary>
    /// Configuration in database
    /// </summary>
    public class ConfigrationLogic
    {
        #region const definition

        /// <summary>
        /// Serves two roles: it is the farm property key under which the serialized configuration
        /// is stored, and it is also both key and value of the tag written to the list root folder,
        /// which IsOIStorageList compares against this same constant.
        /// </summary>
        const string DataStorageKey = "OIDataStorageAFD620DA04724A62871D994A907106F3";

        /// <summary>
        /// Matched case-insensitively when receivers are removed, and registered together with the
        /// executing assembly's full name when they are added, so the receiver class has to be in
        /// this assembly.
        /// </summary>
        const string ListEventReceiverClassname = "ElriFen.OutlookIntegrationService.DataListEventReceiver";

        /// <summary>
        /// Item-level rights the custom role grants on the client data list: read, add, edit,
        /// delete, version handling, form pages and alerts.
        /// </summary>
        const SPBasePermissions ListPermissions = SPBasePermissions.ViewListItems
                    | SPBasePermissions.AddListItems
                    | SPBasePermissions.EditListItems
                    | SPBasePermissions.DeleteListItems
                    | SPBasePermissions.OpenItems
                    | SPBasePermissions.ViewVersions
                    | SPBasePermissions.DeleteVersions
                    | SPBasePermissions.ViewFormPages
                    | SPBasePermissions.CreateAlerts;

        /// <summary>
        /// Site-level rights the role includes so the user can open the site, browse it and reach
        /// the list through client integration and remote APIs.
        /// </summary>
        const SPBasePermissions SitePermissions = SPBasePermissions.Open
                    | SPBasePermissions.ViewPages
                    | SPBasePermissions.CreateSSCSite
                    | SPBasePermissions.BrowseDirectories
                    | SPBasePermissions.BrowseUserInfo
                    | SPBasePermissions.UseClientIntegration
                    | SPBasePermissions.UseRemoteAPIs
                    | SPBasePermissions.EditMyUserInfo;

        /// <summary>
        /// Rights over personal views and personal web parts only.
        /// </summary>
        const SPBasePermissions PersionalPermissions = SPBasePermissions.ManagePersonalViews
                    | SPBasePermissions.AddDelPrivateWebParts
                    | SPBasePermissions.UpdatePersonalWebParts;

        /// <summary>
        /// Union of the three groups; EmptyMask adds no bits. EnsureOIPermissionLevel checks an
        /// existing role against this combined mask to decide whether to reset it.
        /// </summary>
        const SPBasePermissions OIManagerRolePermissions = SPBasePermissions.EmptyMask 
                    | ListPermissions
                    | SitePermissions
                    | PersionalPermissions;

        #endregion

        #region Public method
        /// <summary>
        /// Get configuration data in central administration
        /// </summary>
        /// <returns>client storage configuration data</returns>
        internal static ClientStorageConfiguration GetConfigData()
        {
            // Convert.ToString turns a missing property into an empty string, so an unset key
            // yields a null result here instead of a deserialization error.
            String xmlString = Convert.ToString(SPFarm.Local.Properties[DataStorageKey]);
            ClientStorageConfiguration configData = null;
            try
            {
                if (!String.IsNullOrEmpty(xmlString))
                {
                    // Any deserialization failure is rethrown unchanged to the caller.
                    configData = XmlSerializerT<ClientStorageConfiguration>.Deserialize(xmlString);
                }

            }
            catch
            {
                throw;
            }
            // Null when nothing has been stored yet.
            return configData;
        }


        /// <summary>
        /// save the configuration data to central administration
        /// </summary>
        /// <param name="configData">configuration data</param>
        /// <returns>save state</returns>
        internal static bool UpdateConfigData(ClientStorageConfiguration configData)
        {
            // Serialization happens before the farm is touched, so a serialization error leaves
            // the stored property unchanged.
            string xmlData = XmlSerializerT<ClientStorageConfiguration>.Serialize(configData);
            try
            {
                // The property assignment is only in memory until Update persists the farm object.
                SPFarm.Local.Properties[DataStorageKey] = xmlData;
                SPFarm.Local.Update();
            }
            catch
            {
                throw;
            }
            // The method either returns true or throws; it never returns false.
            return true;
        }

        /// <summary>
        /// submit new configuration for client data storage list
        /// </summary>
        /// <param name="newConfig">new configuration setting</param>
        /// <param name="oldConfig">old configuration setting</param>
        /// <returns>success state</returns>
        internal static bool SubmitConfigData(ClientStorageConfiguration newConfig, ClientStorageConfiguration oldConfig, out string message)
        {
            bool success = true;
            // Passed by ref to EnsurePermission, which overwrites it with the exception message on
            // failure; otherwise it is set directly from resource strings below.
            string errorMessage = string.Empty;

            #region update the data storage list configuration
            // The work runs in a delegate handed to SecurityUtility.RunWithElevatedPrivileges with
            // the new site collection ID; success and errorMessage are captured by the delegate
            // and read after the call returns.
            SecurityUtility.RunWithElevatedPrivileges(newConfig.SiteCollectionId, site =>
            {
                SPList clientDataList;
                // Step 1 resolves the list in the root web; clientDataList is declared outside so
                // step 2 can use it after this block.
                using (SPWeb rootWeb = site.RootWeb)
                {
                    success = true;
                    //1.Push dataStorage list seeting
                    clientDataList = GetCandidateList(rootWeb, newConfig, oldConfig);
                    // Null means neither the old configuration's list ID nor a title search found
                    // a list in this root web.
                    if (clientDataList == null)
                    {
                        //the list not exist, should create a new list now
                        clientDataList = CreateOISettingsList(newConfig, rootWeb);
                        // CreateOISettingsList has already filled newConfig with the new list's
                        // identity; if granting permission fails, step 2 is skipped but the
                        // created list remains.
                        success = EnsurePermission(clientDataList, newConfig, ref errorMessage);
                    }
                    else
                    {
                        // A list found only by title but lacking the tag belongs to something else
                        // and is not reused.
                        if (IsOIStorageList(clientDataList))
                        {
                            // Besides validating the three fields, CheckListSettings writes the
                            // list ID, web and field internal names into newConfig when it passes.
                            if (CheckListSettings(clientDataList, newConfig))
                            {
                                success = EnsurePermission(clientDataList, newConfig, ref errorMessage);
                            }
                            else
                            {
                                errorMessage = DataManagementFormRes.ErrorMessage_ClientListModified;
                                success = false;
                            }
                        }
                        else
                        {
                            // The error names the expected list title and the site URL where the
                            // conflicting list sits.
                            errorMessage = string.Format(DataManagementFormRes.ErrorMessage_ClientListExist, ClientListConfig.ListTitle, site.Url);
                            success = false;
                        }
                    }
                }
                // Step 2 runs only when the list was found or created, carries the tag, has valid
                // fields and received the permission assignment.
                if (success)
                {
                    //2.Save new configuration
                    DetachEvenReceiver(clientDataList);
                    // By now newConfig carries the list ID and internal field names set in step 1,
                    // so these are what gets stored.
                    ConfigrationLogic.UpdateConfigData(newConfig);
                    // EnsureSearchWebPart swallows its own errors, so a web part failure does not
                    // stop the rest of step 2.
                    EnsureSearchWebPart(clientDataList, newConfig);

                    // Rows are copied only when the storage moves to another site collection;
                    // within the same site collection GetCandidateList already reused the old
                    // list.
                    if (oldConfig != null && oldConfig.SiteCollectionId != newConfig.SiteCollectionId)
                    {
                        CopyClientDataToNewList(oldConfig, newConfig);
                    }
                    // Runs on every successful submit; clients migrated earlier carry the "1"
                    // marker and are skipped.
                    MigrateOldClientData(newConfig);
                    //3.Update search and event receiver job

                    AttachEvenReceiver(clientDataList);
                }
            });
            // The out message is the resource success text or whichever error was recorded in step
            // 1.
            message = success ? DataManagementFormRes.SuccessMessage : errorMessage;
            return success;
            #endregion
        }
        #endregion


        #region private method
        #region Migrate old data

        /// <summary>
        /// Converts legacy Client entries into ClientInfo records added through ClientStorageLogic,
        /// then marks each added entry so later runs skip it, and saves the collection back.
        /// </summary>
        private static void MigrateOldClientData(ClientStorageConfiguration newConfig)
        {
            // The legacy collection is read from the current request's site through
            // SPContext.Current, not from the site in newConfig, so this depends on running within
            // a SharePoint request.
            ClientCollection oldClients = ProjectGlobal.GetClientCollection(SPContext.Current.Site);
            if (oldClients == null)
            {
                return;
            }
            ClientStorageLogic logic = new ClientStorageLogic();
            RegistrationLogic regLogic = new RegistrationLogic();
            foreach (Client client in oldClients.Clients)
            {
                // "1" in MacAddress is the marker set below after a successful add; those clients
                // were migrated before.
                if (!string.Equals(client.MacAddress, "1", StringComparison.OrdinalIgnoreCase))
                {
                    ClientInfo info = new ClientInfo();
                    info.ComputerName = client.HostName;
                    info.ClientCode = client.ClientCode;
                    // The license entry is looked up by the farm ID of the current web application
                    // as a string.
                    LicenseStatus licenseStatus = client.Licenses.GetCurrent(SPContext.Current.Site.WebApplication.Farm.Id.ToString());
                    if (licenseStatus != null)
                    {
                        // Mapping example: Registered true and Available true gives Registered;
                        // Registered false and Available true gives Unregistered; any entry with
                        // Available false ends as Blocked; no license entry at all gives
                        // Unregistered.
                        info.ClientStatus = licenseStatus.Registered ? Model.ClientStatus.Registered : Model.ClientStatus.Unregistered;
                        if (!licenseStatus.Available)
                        {
                            info.ClientStatus = Model.ClientStatus.Blocked;
                        }
                    }
                    else
                    {
                        info.ClientStatus = Model.ClientStatus.Unregistered;

                    }
                    // The marker is set only when AddClient reports success, so a client that
                    // failed to add is tried again on the next submit.
                    if (logic.AddClient(info))
                    {
                        client.MacAddress = "1";
                    }
                }
            }


            // The whole collection is saved, which persists the new markers; it is saved even when
            // nothing changed.
            ProjectGlobal.SaveClientCollection(SPContext.Current.Site, oldClients);
        }
        #endregion


        #region Event receiver

        /// <summary>
        /// ensure the event handler on data storge list
        /// </summary>
        /// <param name="clientDataList"></param>
        private static void AttachEvenReceiver(SPList clientDataList)
        {
            if (clientDataList != null)
            {
                // SubmitConfigData removes receivers of this class earlier in the same submit, so
                // after a submit whose deletions succeed the list holds one ItemAdding and one
                // ItemUpdating registration of the class.
                clientDataList.EventReceivers.Add(SPEventReceiverType.ItemAdding, System.Reflection.Assembly.GetExecutingAssembly().FullName, ListEventReceiverClassname);
                clientDataList.EventReceivers.Add(SPEventReceiverType.ItemUpdating, System.Reflection.Assembly.GetExecutingAssembly().FullName, ListEventReceiverClassname);
            }
        }

        private static void DetachEvenReceiver(SPList clientDataList)
        {
            if (clientDataList != null)
            {
                // Matching receivers are gathered first and deleted in a second loop, because
                // deleting inside the foreach would change the collection being enumerated.
                List<SPEventReceiverDefinition> receiversToDelete = new List<SPEventReceiverDefinition>();

                foreach (SPEventReceiverDefinition receiver in clientDataList.EventReceivers)
                {
                    // Matching is by class name alone, so every registration of that class goes,
                    // whatever its event type or assembly string.
                    if (string.Equals(receiver.Class, ListEventReceiverClassname, StringComparison.OrdinalIgnoreCase))
                    {
                        receiversToDelete.Add(receiver);
                    }
                }

                foreach (SPEventReceiverDefinition deleted in receiversToDelete)
                {
                    try
                    {
                        // A failed delete is ignored and that receiver stays registered.
                        deleted.Delete();
                    }
                    catch
                    {
                    }
                }
            }
        }
        #endregion

        #region private method



        #region Security prepare
        /// <summary>
        /// ensure security on the data storge list
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="newConfig"></param>
        private static bool EnsurePermission(SPList dataList, ClientStorageConfiguration newConfig, ref string errorMessage)
        {
            // The configured account name is resolved with EnsureUser, which adds the user to the
            // web when not already known.
            string serverConfigureUserName = newConfig.Username;
            bool success = true;
            try
            {
                // A null list is skipped and still counts as success.
                if (dataList != null)
                {
                    SPUser serverConfigureUser = dataList.ParentWeb.EnsureUser(serverConfigureUserName);
                    // The custom role is created or its mask corrected before inheritance is
                    // broken, so the assignment below can bind it.
                    SPRoleDefinition permisionLevel = EnsureOIPermissionLevel(dataList.ParentWeb);

                    // Passing true copies the parent's role assignments onto the list, so existing
                    // users keep their access and the configured user gets an additional
                    // assignment.
                    dataList.BreakRoleInheritance(true);
                    SPRoleAssignment roleAssignment = new SPRoleAssignment(serverConfigureUser);
                    roleAssignment.RoleDefinitionBindings.Add(permisionLevel);
                    // The binding applies to this list only, not to the parent web.
                    dataList.RoleAssignments.Add(roleAssignment);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unresolvable user or a role that could not be created,
                // is reported through errorMessage instead of being thrown.
                errorMessage = ex.Message;
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Finds the role definition by exact, case-sensitive name among the web's definitions,
        /// creates it when absent, and resets its mask when required bits are missing.
        /// </summary>
        private static SPRoleDefinition EnsureOIPermissionLevel(SPWeb web)
        {
            string name = "Outlook Integration Clients Manager";
            string description = "Can view, add, update and delete list items outlook integration settings list.";

            SPRoleDefinition role = null;
            // The loop does not stop at a match; if several definitions shared the name, the last
            // one would be used.
            foreach (SPRoleDefinition item in web.RoleDefinitions)
            {
                if (item.Name == name)
                {
                    role = item;
                }
            }

            if (role == null)
            {
                try
                {
                    role = new SPRoleDefinition();
                    role.Name = name;
                    role.Description = description;
                    role.BasePermissions = OIManagerRolePermissions;
                    web.RoleDefinitions.Add(role);
                    // The role is read back by name from the collection, so the returned object is
                    // the definition the web holds rather than the local one passed to Add.
                    role = web.RoleDefinitions[name];
                }
                catch (Exception ex)
                {
                    // EnsurePermission catches this and reports its message as the submit error.
                    throw new Exception("Failed to create outlook integration role.", ex);
                }
            }

            // Only missing bits trigger a reset; a role holding every required bit plus extra ones
            // is kept as is, while a role lacking for example CreateAlerts is overwritten with
            // exactly OIManagerRolePermissions, dropping any extras.
            if ((role.BasePermissions & OIManagerRolePermissions) != OIManagerRolePermissions)
            {
                role.BasePermissions = OIManagerRolePermissions;
                role.Update();
            }

            return role;
        }

        #endregion


        #region Migrate old storage list data

        /// <summary>
        /// Reads the old list into a DataTable and the trial date from the old root web, detaches
        /// receivers from the old list, then empties the new list and writes the old rows into it.
        /// </summary>
        private static void CopyClientDataToNewList(ClientStorageConfiguration oldConfig, ClientStorageConfiguration newConfig)
        {
            DataTable oldData = null;
            string expireTime = null;
            // Key made from the feature ID followed by "_Trial_Date"; its value is carried over to
            // the new root web.
            string expirePropertyKey = ProjectGlobal.FeatureId.ToString() + "_Trial_Date";
            //1.Get old data
            try
            {
                // Any error while reading the old site or list is ignored, in which case nothing
                // is copied and the submit still succeeds.
                using (SPSite oldSite = new SPSite(oldConfig.SiteCollectionId))
                {
                    using (SPWeb oldRootWeb = oldSite.RootWeb)
                    {
                        SPList oldList = oldRootWeb.Lists[oldConfig.ListId];
                        // An empty old list leaves oldData null, so step 2 is skipped and the new
                        // list keeps its existing items.
                        if (oldList.ItemCount > 0)
                        {
                            oldData = oldList.Items.GetDataTable();
                        }
                        if (oldRootWeb.Properties.ContainsKey(expirePropertyKey))
                        {
                            expireTime = oldRootWeb.Properties[expirePropertyKey];
                        }

                        // The old list stops running this class's receivers once the data has
                        // moved.
                        DetachEvenReceiver(oldList);
                    }
                }
            }
            catch
            { }

            //2.Write to new list.
            if (oldData != null && oldData.Rows.Count > 0)
            {
                // The new site collection is opened separately by ID, outside the delegate's site
                // object.
                using (SPSite site = new SPSite(newConfig.SiteCollectionId))
                {
                    using (SPWeb rootWeb = site.RootWeb)
                    {
                        try
                        {
                            SPList dataStorageList = rootWeb.Lists[newConfig.ListId];
                            if (dataStorageList.ItemCount > 0)
                            {
                                // Deleting index 0 until the count is zero removes every existing
                                // item, for example three deletes for three items, so the new list
                                // ends up holding only the copied rows.
                                while (dataStorageList.Items.Count > 0)
                                {
                                    dataStorageList.Items.Delete(0);
                                }
                            }
                            foreach (DataRow row in oldData.Rows)
                            {
                                // Each row becomes a new item; Title-style fields not listed below
                                // are left empty.
                                SPListItem newItem = dataStorageList.Items.Add();
                                // Old rows are read using the new configuration's internal names,
                                // so both lists must use the same internal field names. If a
                                // column is missing, the exception ends the copy and the submit.
                                newItem[newConfig.ComputerNameInternalName] = row[newConfig.ComputerNameInternalName];
                                newItem[newConfig.ClientCodeInternalName] = row[newConfig.ClientCodeInternalName];
                                newItem[newConfig.StatusInternalName] = row[newConfig.StatusInternalName];
                                //No update Modified time
                                newItem.SystemUpdate(false);
                            }
                            try
                            {
                                // Failure to store the trial date is ignored and does not undo the
                                // copied rows.
                                WebUtility.SaveWebProperty(rootWeb, expirePropertyKey, expireTime);
                            }
                            catch
                            { }

                        }
                        catch
                        {
                            // A failed copy fails the submit, so an empty or partial list is not
                            // reported as saved.
                            throw;
                        }
                    }
                }
            }
        }
        #endregion

        #region Check list configuration
        /// <summary>
        /// check whether the configure list has been modified and update the configuration setting accordingly.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        private static bool CheckListSettings(SPList list, ClientStorageConfiguration config)
        {
            // Fields are matched by display title and accepted only when their type and limits
            // fit; a field with the right title but wrong shape is ignored.
            SPField computerNameField = null;
            SPField clientCodeField = null;
            SPField statusField = null;

            foreach (SPField field in list.Fields)
            {
                if (field.Title == ClientListConfig.FieldTitle_ComputerName)
                {
                    SPFieldText textField = field as SPFieldText;
                    // Requires a text field with MaxLength of at least 64; for example 255 passes
                    // and 50 does not.
                    if (textField != null && textField.MaxLength > 63)
                    {
                        computerNameField = textField;
                        continue;
                    }
                }
                else if (field.Title == ClientListConfig.FieldTitle_ClientCode)
                {
                    SPFieldText textField = field as SPFieldText;
                    // Requires at least 65 characters, one more than the computer name field.
                    if (textField != null && textField.MaxLength > 64)
                    {
                        clientCodeField = textField;
                        continue;
                    }
                }
                else if (field.Title == ClientListConfig.FieldTitle_Status)
                {
                    SPFieldChoice choiceField = field as SPFieldChoice;
                    // All three status choices must be present; extra choices are allowed.
                    if (choiceField != null
                        && choiceField.Choices.Contains(ClientListConfig.StatusChoice_Registered)
                        && choiceField.Choices.Contains(ClientListConfig.StatusChoice_Unregistered)
                        && choiceField.Choices.Contains(ClientListConfig.StatusChoice_Blocked)
                        )
                    {
                        statusField = choiceField;
                        continue;
                    }
                }
            }

            // If any of the three fields is missing or does not fit, the method returns false and
            // SubmitConfigData reports ErrorMessage_ClientListModified.
            if (computerNameField != null && clientCodeField != null && statusField != null)
            {
                // Keeps the list out of search crawling; Update is called only when the flag
                // actually changes.
                if (!list.NoCrawl)
                {
                    list.NoCrawl = true;
                    list.Update();
                }
                // The configuration is changed only on this success path, so a failed check leaves
                // newConfig untouched.
                config.WebUrl = list.ParentWeb.Url;
                config.WebId = list.ParentWeb.ID;
                config.ListId = list.ID;
                config.ComputerNameInternalName = computerNameField.InternalName;
                config.ClientCodeInternalName = clientCodeField.InternalName;
                config.StatusInternalName = statusField.InternalName;
                return true;
            }
            return false;
        }
        #endregion
        #endregion


        #region Check the ODL Storage list
        /// <summary>
        /// Check the configuration list
        /// </summary>
        /// <param name="web">site which contains the configuration list</param>
        /// <returns>candidate list , null if not found</returns>
        private static SPList GetCandidateList(SPWeb web, ClientStorageConfiguration newConfig, ClientStorageConfiguration oldConfig)
        {
            // Prefers the old configuration's list when the site collection is unchanged, then
            // falls back to a title search in the root web.
            SPList list = null;

            try
            {
                // The stored list ID is tried only within the same site collection, since it
                // refers to a list there.
                if (oldConfig != null && newConfig.SiteCollectionId == oldConfig.SiteCollectionId)
                {
                    // A missing list raises an exception here, which the empty catch absorbs so
                    // the title search below runs instead.
                    list = web.Lists.GetList(oldConfig.ListId, false);
                    if (!IsOIStorageList(list))
                    {
                        list = null;
                    }
                }
            }
            catch
            {
            }
            // The first list with an exact title match is taken; it may lack the tag, which
            // SubmitConfigData checks with IsOIStorageList.
            if (list == null)
            {
                foreach (SPList candidate in web.Lists)
                {
                    if (candidate.Title == ClientListConfig.ListTitle)
                    {
                        list = candidate;
                        break;
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// check the list type
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static bool IsOIStorageList(SPList list)
        {
            // False for a null list; true only when the root folder carries the tag written by
            // CreateOISettingsList.
            bool success = false;
            if (list != null)
            {
                // Convert.ToString maps a missing property to an empty string, which never equals
                // the key.
                string tag = Convert.ToString(list.RootFolder.Properties[DataStorageKey]);
                success = (tag == DataStorageKey);
            }
            return success;
        }


        /// <summary>
        /// create the client data storage list
        /// </summary>
        /// <param name="config">configuration settings</param>
        /// <param name="web">who receive the new list</param>
        private static SPList CreateOISettingsList(ClientStorageConfiguration config, SPWeb web)
        {
            // Created as a generic list in the given web with the fixed title and description.
            Guid id = web.Lists.Add(ClientListConfig.ListTitle, ClientListConfig.ListDescription, SPListTemplateType.GenericList);
            SPList list = web.Lists[id];
            // The tag lives in the root folder property bag; RootFolder.Update persists it.
            list.RootFolder.Properties[DataStorageKey] = DataStorageKey;
            list.RootFolder.Update();

            SPField titleField = list.Fields.GetField(ClientListConfig.FieldName_Title);
            titleField.Title = ClientListConfig.FieldTitle_ComputerName;
            titleField.Update();

            // Fields.Add returns the internal name, which can differ from the display title, so it
            // is kept for the configuration.
            string clientCodeInternalName = list.Fields.Add(ClientListConfig.FieldTitle_ClientCode, SPFieldType.Text, true);

            StringCollection choices = new StringCollection();
            choices.AddRange(new string[] { ClientListConfig.StatusChoice_Registered, ClientListConfig.StatusChoice_Unregistered, ClientListConfig.StatusChoice_Blocked });
            // Created as required, with the three status values as the allowed choices.
            string statusInternalName = list.Fields.Add(ClientListConfig.FieldTitle_Status, SPFieldType.Choice, true, false, choices);
            // The default view is fetched through Views by ID so that the added view fields are
            // saved when Update is called.
            SPView defaultView = list.Views[list.DefaultView.ID];
            defaultView.ViewFields.Add(list.Fields.GetFieldByInternalName(clientCodeInternalName));
            defaultView.ViewFields.Add(list.Fields.GetFieldByInternalName(statusInternalName));
            defaultView.Update();

            // Keeps the new list out of search crawling, the same as CheckListSettings does for an
            // existing list.
            list.NoCrawl = true;
            list.Update();

            // The renamed Title field keeps its original internal name, which becomes the computer
            // name field in the configuration.
            config.WebUrl = web.Url;
            config.WebId = web.ID;
            config.ListId = list.ID;
            config.ComputerNameInternalName = titleField.InternalName;
            config.ClientCodeInternalName = clientCodeInternalName;
            config.StatusInternalName = statusInternalName;
            return list;
        }

        #endregion

        #region Search result web part
        /// <summary>
        /// Clears old filter parts and their connections from the list's default view page and adds
        /// a fresh text filter bound to the client code field; every error is swallowed, so a
        /// failure leaves the page partly changed without stopping the submit.
        /// </summary>
        private static void EnsureSearchWebPart(SPList list, ClientStorageConfiguration config)
        {
            try
            {
                string webUrl = list.ParentWeb.Url.TrimEnd(new char[] { '/' });
                // Trimming the slash off the web URL and off the start of the view URL makes the
                // two join with exactly one slash.
                string pageUrl = webUrl + "/" + list.DefaultView.Url.TrimStart(new char[] { '/' });
                string listViewWebPartID = "";
                List<WebPart> filterWPs = new List<WebPart>();

                using (SPLimitedWebPartManager webPartsManager = list.ParentWeb.GetLimitedWebPartManager(pageUrl, PersonalizationScope.Shared))
                {

                    // Filter parts are recognised by the simple name of their runtime type; if
                    // several list view parts exist, the last one seen supplies the ID.
                    foreach (WebPart wp in webPartsManager.WebParts)
                    {
                        Type t = wp.GetType();

                        if (wp is ListViewWebPart)
                        {
                            listViewWebPartID = wp.ID;
                        }
                        else if (t.Name == ClientListConfig.FilterWebPartTypeName)
                        {
                            filterWPs.Add(wp);
                        }
                    }

                    // Connections whose consumer is the list view part are removed before the
                    // filter parts are deleted; each disconnect failure is ignored.
                    if (webPartsManager.SPWebPartConnections.Count > 0)
                    {
                        List<SPWebPartConnection> cons = new List<SPWebPartConnection>();
                        foreach (SPWebPartConnection c in webPartsManager.SPWebPartConnections)
                        {
                            if (c.ConsumerID == listViewWebPartID)
                            {
                                cons.Add(c);
                            }
                        }
                        if (cons.Count > 0)
                        {
                            cons.ForEach(c =>
                            {
                                try
                                {
                                    webPartsManager.SPDisconnectWebParts(c);
                                }
                                catch
                                {
                                }
                            });
                        }
                    }
                    // Removing the existing filter parts keeps repeated submits from stacking
                    // several filters on the page.
                    filterWPs.ForEach(filter =>
                    {
                        try
                        {
                            webPartsManager.DeleteWebPart(filter);
                        }
                        catch
                        {

                        }
                    });
                };
                // Runs after the manager above is disposed; AddTextFilterWebPart and its helpers
                // open their own managers on the same page.
                AddTextFilterWebPart(list, ClientListConfig.ClientCodeFilterWebPartName, config.ClientCodeInternalName, pageUrl, listViewWebPartID);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Adds a filter part from the catalog at index 0 of the "Main" zone, sets its title and
        /// filter name to webPartName, and connects it to the list view through a transformer that
        /// maps that filter name onto the field's internal name.
        /// </summary>
        private static void AddTextFilterWebPart(SPList list, string webPartName, string fieldToFilter, string pageUrl, string listViewWebPartId)
        {
            string filterWebPartId = AddWebPartToPage(list.ParentWeb, pageUrl, ClientListConfig.FilterWebPartFileName, "Main", 0);
            // An empty ID means the catalog held no web part file with that name, so nothing else
            // is done.
            if (!string.IsNullOrEmpty(filterWebPartId))
            {
                SetWebPartProperty(list.ParentWeb, pageUrl, filterWebPartId, ClientListConfig.FilterWebPartProperty_Title, webPartName);
                SetWebPartProperty(list.ParentWeb, pageUrl, filterWebPartId, ClientListConfig.FilterWebPartProperty_FilterName, webPartName);

                var transformer = new TransformableFilterValuesToParametersTransformer();
                // NonPublic is included so the property lookup succeeds whether or not the
                // properties are public.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
                var consumerFieldNameProperty = typeof(TransformableFilterValuesToParametersTransformer).GetProperty("ConsumerFieldNames", flags);
                var providerFieldNameProperty = typeof(TransformableFilterValuesToParametersTransformer).GetProperty("ProviderFieldNames", flags);
                if (consumerFieldNameProperty != null && providerFieldNameProperty != null)
                {
                    consumerFieldNameProperty.SetValue(transformer, new string[] { fieldToFilter }, null);
                    providerFieldNameProperty.SetValue(transformer, new string[] { webPartName }, null);
                    AddWebPartConnection(list.ParentWeb, pageUrl, filterWebPartId, listViewWebPartId, ClientListConfig.ProviderConnectionPointName, ClientListConfig.ConsumerConnectionPointName, transformer);
                }
                else
                {
                    // EnsureSearchWebPart swallows this, leaving the filter part on the page
                    // without a connection.
                    throw new Exception("Failed to add web part connection, cannot set TransformableFilterValuesToParametersTransformer fields.");

                }
            }
        }

        /// <summary>
        /// 添加WebPart到网页上
        /// </summary>
        /// <param name="web">网站</param>
        /// <param name="pageUrl">页面url为当前SPContext.Web.Url加上相对路径</param>
        /// <param name="webPartName">WebPart名称</param>
        /// <param name="zoneID">区域ID</param>
        /// <param name="zoneIndex">索引号</param>
        /// <returns></returns>
        public static string AddWebPartToPage(SPWeb web, string pageUrl, string webPartName, string zoneID,
            int zoneIndex)
        {
            // Returns an empty string when CreateWebPart finds nothing; otherwise the ID of the
            // added part, which later calls use to find the saved copy on the page.
            using (WebPart myWebPart = CreateWebPart(web, webPartName))
            {
                using (SPLimitedWebPartManager existingPartManager = web.GetLimitedWebPartManager(pageUrl,
                                            PersonalizationScope.Shared))
                {
                    if (myWebPart != null)
                    {
                        existingPartManager.AddWebPart(myWebPart, zoneID, zoneIndex);
                        return myWebPart.ID;
                    }
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Looks up a public property by name on the part's runtime type and converts the string to
        /// that property's type with Convert.ChangeType, for example "true" to a bool property.
        /// </summary>
        public static void SetWebPartProperty(SPWeb web, string pageUrl, string webPartID, string propertyName,
            string propertyValue)
        {
            using (SPLimitedWebPartManager sourceManager = web.GetLimitedWebPartManager(pageUrl,
                                        PersonalizationScope.Shared))
            {
                WebPart sourceWebPart = sourceManager.WebParts[webPartID];
                Type t = sourceWebPart.GetType();
                PropertyInfo property = t.GetProperty(propertyName);
                // An empty value skips the change and leaves the current property value in place.
                if (propertyValue != string.Empty)
                {
                    object convertedValue = Convert.ChangeType(propertyValue, property.PropertyType);
                    property.SetValue(sourceWebPart, convertedValue, null);
                    sourceManager.SaveChanges(sourceWebPart);
                }
            }
        }

        /// <summary>
        /// Create Web part
        /// </summary>
        /// <param name="web"></param>
        /// <param name="webPartName"></param>
        /// <returns></returns>
        private static WebPart CreateWebPart(SPWeb web, string webPartName)
        {
            WebPart webPart = null;
            // CAML query matching catalog items whose file name equals webPartName.
            SPQuery q = new SPQuery();
            q.Query =
                string.Format(
                    "<Where><Eq><FieldRef Name='FileLeafRef'/><Value Type='File'>{0}</Value></Eq></Where>",
                    webPartName);
            SPList catalog = null;
            // A root web uses its own catalog; any other web uses its parent's catalog, which is
            // only one level up.
            if (web.ParentWeb == null)
            {
                catalog = web.GetCatalog(SPListTemplateType.WebPartCatalog);
            }
            else
            {
                catalog = web.ParentWeb.GetCatalog(SPListTemplateType.WebPartCatalog);
            }

            SPListItemCollection result = catalog.GetItems(q);
            if (result.Count > 0)
            {
                // Only the first match is used; its stored type and assembly names are loaded by
                // name and the part is created through its default constructor.
                string typeName = result[0].GetFormattedValue("WebPartTypeName");
                string assemblyName = result[0].GetFormattedValue("WebPartAssembly");

                ObjectHandle handle = Activator.CreateInstance(assemblyName, typeName);
                webPart = (WebPart)handle.Unwrap();
            }

            return webPart;
        }

        /// <summary>
        /// Add a web part connection
        /// </summary>
        /// <param name="pageUrl"></param>
        /// <param name="providerWebPartID"></param>
        /// <param name="consumerWebPartID"></param>
        /// <param name="providerConnectionPointName">provider connection point name</param>
        /// <param name="consumerConnectionPointName">consumer connection point name</param>
        public static void AddWebPartConnection(SPWeb web, string pageUrl, string providerWebPartID,
            string consumerWebPartID,
            string providerConnectionPointName, string consumerConnectionPointName, WebPartTransformer transformer)
        {
            // Connection points are matched by display name, ignoring case, taking the first match
            // on each side; a transformer is passed only when one is given.
            using (SPLimitedWebPartManager destinationManager = web.GetLimitedWebPartManager(pageUrl,
                                            PersonalizationScope.Shared))
            {
                WebPart providerWebPart = destinationManager.WebParts[providerWebPartID];
                WebPart consumerWebPart = destinationManager.WebParts[consumerWebPartID];
                ProviderConnectionPointCollection ps =
                    destinationManager.GetProviderConnectionPoints(providerWebPart);
                ConsumerConnectionPointCollection cs = destinationManager.GetConsumerConnectionPoints(consumerWebPart);
                ProviderConnectionPoint p = null;
                foreach (ProviderConnectionPoint cp in ps)
                {
                    if (string.Equals(providerConnectionPointName, cp.DisplayName, StringComparison.OrdinalIgnoreCase))
                    {
                        p = cp;
                        break;
                    }
                }
                ConsumerConnectionPoint c = null;
                foreach (ConsumerConnectionPoint cc in cs)
                {
                    if (string.Equals(consumerConnectionPointName, cc.DisplayName, StringComparison.OrdinalIgnoreCase))
                    {
                        c = cc;
                        break;
                    }
                }
                if (transformer != null)
                {
                    destinationManager.SPConnectWebParts(providerWebPart, p, consumerWebPart, c, transformer);
                }
                else
                {
                    destinationManager.SPConnectWebParts(providerWebPart, p, consumerWebPart, c);
                }
            }
        }
        #endregion


        #region get web part
        /// <summary>
        /// Returns the Password of the given configuration unchanged.
        /// </summary>
        public static string GetAccountPassword(ClientStorageConfiguration config)
        {
            return config.Password;
        }
        #endregion
        #endregion
    }

}
