using System;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;


namespace ElriFen.Office
{
    /// <summary>
    /// Use to manage the outlook command bar, including menu, toolbar etc.
    /// </summary>
    public class OutlookCommandBarManager
    {
        private Explorer explorer = null;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="explorer">the current window explorer</param>
        public OutlookCommandBarManager(Explorer explorer)
        {
            this.explorer = explorer;
        }

        /// <summary>
        /// Add a menu in outlook
        /// </summary>
        /// <param name="caption">the dispaly name of the menu item, which will be shown in outlook menu</param>
        /// <returns>the CommandBarPopup control which is added in outlook menu</returns>
        public CommandBarPopup AddMenu(String caption)
        {
            //Get the active menubar
            CommandBar cbs = this.explorer.CommandBars.ActiveMenuBar;
            CommandBarPopup m = null;

            int Index = 0;

            //check if current menu exsit.
            try
            {
                // The indexer throws when no control has this caption. The exception is swallowed
                // and Index stays 0, which no control has because positions start at 1.
                Index = cbs.Controls[caption].Index;
            }
            catch (System.Exception) { }

            //if exist, refresh the caption. 
            if (Index > 0)
            {
                // The cast throws if a control with this caption exists but is not a popup.
                m = (CommandBarPopup)cbs.Controls[caption];
                //re-assign the caption again. 
                m.Caption = caption;
            }
            //Create the menu item
            else
            {
                // Passing the count as the position puts the new popup before the current last
                // control: with 8 controls it becomes the 8th and the old 8th moves to 9th. The
                // final true makes it temporary, so it does not survive closing Outlook.
                int nc = cbs.Controls.Count;
                try
                {
                    m = (CommandBarPopup)cbs.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, nc, true);
                    m.Caption = caption;
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
            }
            return m;
        }

        /// <summary>
        /// Remove the menu with specified tag in current menu bar.
        /// </summary>
        /// <param name="menuTag"></param>
        public void RemoveMenu(string menuTag)
        {
            // Looks up by Tag among visible controls, searching nested bars too, and deletes only
            // the first match. AddMenu sets only the caption, so a menu is found here only if the
            // caller gave it a Tag. Any failure is ignored, so a missing menu is a no-op.
            try
            {
                //Get the active menubar
                CommandBarPopup m =
                    (CommandBarPopup)explorer.CommandBars.ActiveMenuBar.FindControl(
                    MsoControlType.msoControlPopup, Type.Missing,
                    menuTag, true, true);

                if (m != null)
                    m.Delete(true);
            }
            catch { }
        }

        /// <summary>
        /// Create button on the specified menu.
        /// </summary>
        /// <param name="menu">the menu to create the button</param>
        /// <param name="buttonType">the button type, msoControlButton is default.</param>
        /// <param name="caption">button display text</param>
        /// <returns></returns>
        /// 
        public CommandBarButton AddCommandButtonInMenu(
                CommandBarPopup menu,
                MsoControlType buttonType,
                String caption)
        {

            //check if the button is exist
            CommandBarButton cbb = null;

            int Index = 0;

            //check if current menu exsit.
            try
            {
                Index = menu.Controls[caption].Index;
            }
            catch { }

            //if exist, refresh the caption
            if (Index > 0)
            {
                // An existing control is reused as it is: buttonType is ignored, and the cast
                // throws if the control is not a button.
                cbb = (CommandBarButton)menu.Controls[caption];
                cbb.Caption = caption;
            }
            else
            {
                //create a new one and set the caption for it 
                cbb = (CommandBarButton)menu.Controls.Add(buttonType, Type.Missing, Type.Missing, Type.Missing, true);
                cbb.Caption = caption;
            }

            return cbb;
        }

        /// <summary>
        /// Add a specified command bar tool.
        /// </summary>
        /// <param name="name">the name of the command bar tool</param>
        /// <returns>the command bar tool</returns>
        public CommandBar AddToolBar(String name)
        {
            CommandBars cbs = this.explorer.CommandBars;
            CommandBar ct = null;
            try
            {
                // The indexer throws for an unknown name, which leaves ct null so a new bar is
                // created.
                ct = cbs[name];
            }
            catch { }
            if (ct == null)
            {
                // Not a menu bar and not temporary, so the toolbar persists between sessions. It
                // is not made visible here.
                ct = cbs.Add(name, MsoBarPosition.msoBarTop, false, false);
            }

            return ct;
        }

        /// <summary>
        /// Add a new button in the command bar toolbar.
        /// </summary>
        /// <param name="toolBar">the toolbar to add the button</param>
        /// <param name="buttonType">the button type</param>
        /// <returns></returns>
        public CommandBarButton AddCommandButtonInToolBar(
                CommandBar toolBar,
                MsoControlType buttonType)
        {

            // There is no check for an existing button, so each call adds another one. It is
            // temporary.
            return (CommandBarButton)
                    toolBar.Controls.Add(buttonType, Type.Missing,
                    Type.Missing, Type.Missing, true);
        }

        /// <summary>
        /// Verify if the menu exist in Outlook active menu.
        /// </summary>
        /// <param name="menuCaption">the caption of the menu control</param>
        /// <returns>TRUE if the menu exist, or FALSE if not.</returns>
        public bool OIMenuExist(String menuCaption)
        {
            CommandBar cbs = this.explorer.CommandBars.ActiveMenuBar;
            int Index = 0;

            //check if current menu exsit.
            try
            {
                // Same lookup as AddMenu. Any failure, including a missing caption, reads as
                // false.
                Index = cbs.Controls[menuCaption].Index;
            }
            catch (System.Exception) { }
            return Index > 0 ? true : false;
        }
    }
}
