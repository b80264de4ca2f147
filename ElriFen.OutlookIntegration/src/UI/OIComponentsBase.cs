/*
 * Chooses and drives the add-in's UI for the running Outlook version. OIComponentFactory returns
 * the menu variant for Outlook 2007 and the ribbon variant for any other version. Both variants
 * share the base class's folder manager. Callers build the component before refreshing it. Each
 * override does the folder work first through base, then its own menus or ribbon. The ribbon
 * variant can only redraw after Outlook has passed its IRibbonUI to LoadRibbonUI.
 */
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ElriFen.OutlookIntegration.UI
{
    using Office = Microsoft.Office.Core;

    /// <summary>
    /// The add-in's UI in one Outlook version: the mapped folders plus either the ribbon (2010 and
    /// later) or the command-bar menus (2007).
    /// </summary>
    public abstract class OIComponentsBase
    {
        private OIFolderManager folderManager;

        protected OIComponentsBase(Outlook.Application outlook)
        {
            folderManager = new OIFolderManager(outlook);
        }

        public OIFolderManager FolderManager
        {
            get { return folderManager; }
        }

        public virtual void BuildComponent()
        {
            folderManager.BuildComponent();
        }

        public virtual void Refresh()
        {
            folderManager.Refresh();
        }

        public abstract Office.IRibbonExtensibility GetRibbonDefination();

        public abstract void LoadRibbonUI(Office.IRibbonUI ribbonUI);
    }

    /// <summary>
    /// Outlook 2010 and later: the ribbon, invalidated on refresh so its menus are asked for again.
    /// </summary>
    public class OIRibbonComponent : OIComponentsBase
    {
        private Ribbon ribbon = new Ribbon();
        private Office.IRibbonUI ribbonUI;

        public OIRibbonComponent(Outlook.Application outlook)
            : base(outlook)
        {
        }

        public override void Refresh()
        {
            base.Refresh();
            // Until Outlook has loaded the ribbon and passed its IRibbonUI to LoadRibbonUI, a
            // refresh updates only the folders.
            if (ribbonUI != null)
            {
                ribbonUI.Invalidate();
            }
        }

        public override Office.IRibbonExtensibility GetRibbonDefination()
        {
            return ribbon;
        }

        public override void LoadRibbonUI(Office.IRibbonUI ribbonUI)
        {
            this.ribbonUI = ribbonUI;
        }
    }

    /// <summary>
    /// Outlook 2007: the command-bar menus of the active explorer, rebuilt on refresh; no ribbon.
    /// </summary>
    public class OIMenuComponent : OIComponentsBase
    {
        private OIMenuManager menuManager;

        public OIMenuComponent(Outlook.Application outlook)
            : base(outlook)
        {
            // The menus belong to the explorer that is active when this component is created, not
            // to explorers opened later.
            menuManager = new OIMenuManager(outlook.ActiveExplorer());
        }

        public override void BuildComponent()
        {
            // The folders are built first and the menus after them; Refresh below keeps the same
            // order.
            base.BuildComponent();
            menuManager.BuildComponent();
        }

        public override void Refresh()
        {
            base.Refresh();
            menuManager.Refresh();
        }

        public override Office.IRibbonExtensibility GetRibbonDefination()
        {
            return null;
        }

        /// <summary>
        /// No ribbon exists in this variant, so the IRibbonUI Outlook passes is ignored.
        /// </summary>
        public override void LoadRibbonUI(Office.IRibbonUI ribbonUI)
        {
        }
    }

    public static class OIComponentFactory
    {
        public static OIComponentsBase CreateOIComponent(Outlook.Application outlook)
        {
            if (outlook.Version.StartsWith("12."))
            {
                return new OIMenuComponent(outlook);
            }
            return new OIRibbonComponent(outlook);
        }
    }
}
