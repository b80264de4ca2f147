/*
 * Builds the Outlook 2007 command-bar UI: the command-bar manager first, then the toolbar, then
 * the menu, which needs the manager. The menu holds a Copy to and a Move to submenu with one
 * button per mapping folder, plus Settings, Licence and About. Each folder button carries the
 * folder's name in Parameter, so a single click handler serves all copy buttons and another serves
 * all move buttons. RemoveMenuBar deletes the menu items and empties the button lists so that a
 * later build starts fresh.
 */
using System;
using Microsoft.Office.Core;
using ElriFen.Office;
using ElriFen.OutlookIntegration.Model;

namespace ElriFen.OutlookIntegration.UI
{
    /// <summary>
    /// Outlook 2007: the add-in's menu on the menu bar (copy to / move to each mapping folder,
    /// settings, licence, about) and its toolbar.
    /// </summary>
    public partial class OIMenuManager
    {
        private CommandBarButton mSettingsCommand;
        private CommandBarButton mLicenseCommand;

        private void Build2007UI()
        {
            mToolbarManager = new OutlookCommandBarManager(mCurrentExplorer);
            BuildToolBar();
            BuildMyMenu();
        }

        private void BuildMyMenu()
        {
            mMenuBar = mToolbarManager.AddMenu(StringResources.StringResource092());
            mCopyMenu = AddPopup(mMenuBar, "Copy to");
            mMoveMenu = AddPopup(mMenuBar, "Move to");
            // With no settings loaded, both submenus stay empty but the other commands are still
            // added.
            if (ClientContext.Current.OISettings != null)
            {
                foreach (MappingFolderSettings folder in ClientContext.Current.OISettings.AllMappingFolders)
                {
                    // The copy and move buttons of a folder get the same caption; only their
                    // submenu and handler differ.
                    string caption = UITextHelper.FormatCaption(folder.MappingFolderName);
                    CommandBarButton copy = mToolbarManager.AddCommandButtonInMenu(mCopyMenu, MsoControlType.msoControlButton, caption);
                    copy.Parameter = folder.MappingFolderName;
                    copy.Click += new _CommandBarButtonEvents_ClickEventHandler(OnCopyToClicked);
                    // The buttons are kept in these lists, and the others in fields, so that the
                    // COM objects whose Click events are hooked stay referenced.
                    mCopyCommands.Add(copy);
                    CommandBarButton move = mToolbarManager.AddCommandButtonInMenu(mMoveMenu, MsoControlType.msoControlButton, caption);
                    move.Parameter = folder.MappingFolderName;
                    move.Click += new _CommandBarButtonEvents_ClickEventHandler(OnMoveToClicked);
                    mMoveCommands.Add(move);
                }
            }
            mSettingsCommand = mToolbarManager.AddCommandButtonInMenu(mMenuBar, MsoControlType.msoControlButton, "Settings...");
            mSettingsCommand.Click += new _CommandBarButtonEvents_ClickEventHandler(SettingsButton_Click);
            mLicenseCommand = mToolbarManager.AddCommandButtonInMenu(mMenuBar, MsoControlType.msoControlButton, "Licence...");
            mLicenseCommand.Click += new _CommandBarButtonEvents_ClickEventHandler(registerMenuBarButton_Click);
            mAboutCommand = mToolbarManager.AddCommandButtonInMenu(mMenuBar, MsoControlType.msoControlButton, "About...");
            mAboutCommand.Click += new _CommandBarButtonEvents_ClickEventHandler(OnAboutClicked);
        }

        private static CommandBarPopup AddPopup(CommandBarPopup menu, string caption)
        {
            // The last argument marks the popup as temporary, so Office does not keep it after the
            // session. The missing id, parameter and position arguments append a plain popup at
            // the end of the menu.
            CommandBarPopup popup = (CommandBarPopup)menu.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            popup.Caption = caption;
            return popup;
        }

        private void RemoveMenuBar()
        {
            DeleteMenuBarItems();
            // The lists are emptied after the menu items are deleted, so the next BuildMyMenu does
            // not keep references to removed buttons.
            mCopyCommands.Clear();
            mMoveCommands.Clear();
        }
    }
}
