/*
 * Checks OutlookCommandBarManager on the command bars of a fresh explorer: where a new menu is
 * placed, that menus, menu buttons and toolbars are reused when requested again under the same
 * caption, that removing a menu by tag can be repeated, and that toolbar buttons are always new
 * controls.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace ElriFen.Office.Tests
{
    public class OutlookCommandBarManagerTests
    {
        [Fact]
        public void AddMenuPutsTheMenuBeforeTheLastOneAndReusesItByCaption()
        {
            Explorer explorer = new Application(null).ActiveExplorer();
            OutlookCommandBarManager manager = new OutlookCommandBarManager(explorer);
            CommandBarControls menus = explorer.CommandBars.ActiveMenuBar.Controls;
            int count = menus.Count;

            // With count menus the new one takes index count and pushes the last menu, Help, to
            // count + 1; for example, five menus give the new menu index 5 and Help index 6.
            CommandBarPopup menu = manager.AddMenu("SharePoint");

            Assert.Equal(count, menu.Index);
            Assert.Equal("&Help", menus[count + 1].Caption);
            // A second AddMenu with the same caption returns the same popup and adds no control.
            Assert.Same(menu, manager.AddMenu("SharePoint"));
            Assert.Equal(count + 1, menus.Count);
            Assert.True(manager.OIMenuExist("SharePoint"));
            Assert.False(manager.OIMenuExist("Missing"));
        }

        [Fact]
        public void MenuButtonsAreAddedOnceAndGoWithTheirMenu()
        {
            Explorer explorer = new Application(null).ActiveExplorer();
            OutlookCommandBarManager manager = new OutlookCommandBarManager(explorer);
            CommandBarPopup menu = manager.AddMenu("SharePoint");
            // RemoveMenu finds menus by Tag, so the tag has to be set before removal.
            menu.Tag = "ElriFenMenu";
            CommandBarButton button = manager.AddCommandButtonInMenu(menu, MsoControlType.msoControlButton, "Settings");
            int clicks = 0;
            button.Click += delegate(CommandBarButton ctrl, ref bool cancelDefault) { clicks++; };

            Assert.Same(button, manager.AddCommandButtonInMenu(menu, MsoControlType.msoControlButton, "Settings"));
            Assert.Equal(1, menu.Controls.Count);
            // Executing the control raises the Click handler attached above exactly once, even
            // after the repeated AddCommandButtonInMenu call.
            menu.Controls["Settings"].Execute();
            Assert.Equal(1, clicks);

            manager.RemoveMenu("ElriFenMenu");
            // The second removal finds no menu and completes without error.
            manager.RemoveMenu("ElriFenMenu");

            Assert.False(manager.OIMenuExist("SharePoint"));
        }

        [Fact]
        public void AddToolBarCreatesTheBarOnceAndEveryToolbarButtonIsNew()
        {
            Explorer explorer = new Application(null).ActiveExplorer();
            OutlookCommandBarManager manager = new OutlookCommandBarManager(explorer);
            int bars = explorer.CommandBars.Count;

            CommandBar toolBar = manager.AddToolBar("SharePoint Tools");
            CommandBarButton first = manager.AddCommandButtonInToolBar(toolBar, MsoControlType.msoControlButton);
            CommandBarButton second = manager.AddCommandButtonInToolBar(toolBar, MsoControlType.msoControlButton);

            Assert.Same(toolBar, manager.AddToolBar("SharePoint Tools"));
            Assert.Equal(bars + 1, explorer.CommandBars.Count);
            // A newly added toolbar starts hidden.
            Assert.False(toolBar.Visible);
            Assert.NotSame(first, second);
            // Once the first button is deleted the second moves to index 1, which shows the two
            // calls created distinct controls on the bar.
            first.Delete(true);
            Assert.Same(second, Assert.IsType<CommandBarButton>(toolBar.Controls[1]));
        }
    }
}
