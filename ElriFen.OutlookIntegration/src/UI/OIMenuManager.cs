/*
 * Builds the add-in's Outlook menu and toolbar for one Explorer window and forwards their clicks
 * to the add-in's shared managers. The Copy and Move commands pass the explorer's current
 * selection to the process manager's upload, using the clicked button's Parameter as the target
 * and differing only in the final move flag. Refresh removes the menu bar and builds it again. The
 * delete helpers remove each control, null its field and then request a garbage collection.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using ElriFen.Office;
using System.Collections.Generic;

namespace ElriFen.OutlookIntegration.UI
{
    public partial class OIMenuManager : OIUIComponent
    {
        private CommandBarPopup mMenuBar;
        private CommandBarPopup mCopyMenu;
        private CommandBarPopup mMoveMenu;
        private List<CommandBarButton> mCopyCommands = new List<CommandBarButton>();
        private List<CommandBarButton> mMoveCommands = new List<CommandBarButton>();

        /// <summary>
        /// The Explorer whose Selection the copy and move handlers upload; it is set once, in the
        /// constructor.
        /// </summary>
        private Explorer mCurrentExplorer;
        private CommandBarButton mOpenInSharePointCommand;
        private CommandBarButton mRefreshCommand;
        private CommandBarButton mAboutCommand;
        private CommandBar mToolBar;
        private OutlookCommandBarManager mToolbarManager;
        private CommandBarButton mToolBarUploadCommand;
        private CommandBarButton mToolBarUploadCheckedoutFileCommand;

        /// <summary>
        /// The base component takes the Outlook application from the explorer it is given.
        /// </summary>
        public OIMenuManager(Explorer explorer)
            : base(explorer.Application)
        {
            mCurrentExplorer = explorer;
        }


        public override void BuildComponent()
        {
            Build2007UI();
        }

        
        #region Events
        /// <summary>
        /// The About, license and settings handlers each only open a form through the add-in's UI
        /// component manager.
        /// </summary>
        private void OnAboutClicked(CommandBarButton ctrl, ref bool cancelDefault)
        {
            OfficeIntegration.GetAddIn().UIComponentManager.ShowAboutForm();
        }

        public void registerMenuBarButton_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            OfficeIntegration.GetAddIn().UIComponentManager.ShowLicenseForm();
        }
        public void SettingsButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            OfficeIntegration.GetAddIn().UIComponentManager.ShowGeneralSettingsForm();
        }

        private void OnCopyToClicked(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            OIProcessManager processManager = OfficeIntegration.GetAddIn().ProcessManager;
            // Ctrl.Parameter carries the upload target. The final false means a normal upload; the
            // move handler passes true.
            processManager.ProcessUpload(Ctrl.Parameter, null, mCurrentExplorer.Selection, false);
        }
        /// <summary>
        /// Same call as the copy handler, except that the final argument is true, which marks the
        /// upload as a move.
        /// </summary>
        private void OnMoveToClicked(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            OIProcessManager processManager = OfficeIntegration.GetAddIn().ProcessManager;
            processManager.ProcessUpload(Ctrl.Parameter, null, mCurrentExplorer.Selection, true);
        }
        #endregion

        #region Methods
        
        private void DeleteMenuBarItems()
        {
            if (mMenuBar != null)
            {
                // Type.Missing fills Delete's optional argument; nulling the field means a second
                // call skips it.
                mMenuBar.Delete(Type.Missing);
                mMenuBar = null;
            }
            if (mCopyMenu != null)
            {
                mCopyMenu.Delete(Type.Missing);
                mCopyMenu = null;
            }
            // Requests a generation-2 collection in Optimized mode, which lets the runtime decide
            // whether to run it.
            GC.Collect(2, GCCollectionMode.Optimized);
        }

        private void BuildToolBar()
        {
            string toolBarName = StringResources.StringResource092();
            // mToolbarManager must already be set, or this line throws.
            mToolBar = mToolbarManager.AddToolBar(toolBarName);
            mToolBar.Visible = true;
            try
            {
                // Removes any buttons left from an earlier build; errors are ignored so the
                // toolbar stays visible anyway.
                DeleteToolBarButtons();
            }
            catch
            {
            }
        }

        private void DeleteToolBarButtons()
        {
            if (mToolBarUploadCommand != null)
            {
                mToolBarUploadCommand.Delete(Type.Missing);
                mToolBarUploadCommand = null;
            }
            if (mToolBarUploadCheckedoutFileCommand != null)
            {
                mToolBarUploadCheckedoutFileCommand.Delete(Type.Missing);
                mToolBarUploadCheckedoutFileCommand = null;
            }
            GC.Collect(2, GCCollectionMode.Optimized);
        }
        #endregion

        public override void Refresh()
        {
            // The menu is removed before it is built again, so Refresh does not leave a duplicate
            // menu behind.
            RemoveMenuBar();
            BuildMyMenu();
        }
    }
}
