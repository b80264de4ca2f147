// Stand-in for Office core (Microsoft.Office.Core): the Outlook 2007 command bars (menus, toolbars, buttons with
// their Click event, raised by Execute) and the ribbon interfaces, in memory. The host implements IRibbonUI and
// IRibbonControl.
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }

    public enum MsoBarPosition { msoBarTop = 1 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
        void Invalidate();
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    /// <summary>An explorer's bars: the menu bar (File ... Help) and the Standard toolbar to begin with.</summary>
    public class CommandBars : OutlookCollection<CommandBar>
    {
        internal CommandBars()
        {
            // The seven menus are empty pop-ups here; in Outlook they hold its built-in commands.
            CommandBar menuBar = Add("Menu Bar", MsoBarPosition.msoBarTop, true, Type.Missing);
            menuBar.Visible = true;
            foreach (string menu in new string[] { "&File", "&Edit", "&View", "&Go", "&Tools", "&Actions", "&Help" })
            {
                menuBar.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Caption = menu;
            }
            Add("Standard", MsoBarPosition.msoBarTop, false, Type.Missing).Visible = true;
        }

        public CommandBar ActiveMenuBar
        {
            get { return list.Find(bar => bar.IsMenuBar); }
        }

        protected override string KeyOf(CommandBar member)
        {
            return member.Name;
        }

        /// <summary>A new bar, not visible; throws when the name is in use.</summary>
        public CommandBar Add([Optional] object Name, [Optional] object Position, [Optional] object MenuBar, [Optional] object Temporary)
        {
            string name = Given(Name) ? (string)Name : "Custom " + (Count + 1);
            lock (list)
            {
                if (list.Exists(bar => string.Equals(bar.Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ArgumentException("A command bar named " + name + " exists.", "Name");
                }
            }
            CommandBar added = new CommandBar(name);
            added.IsMenuBar = Given(MenuBar) && (bool)MenuBar;
            AddMember(added);
            return added;
        }
    }

    public class CommandBar
    {
        private readonly CommandBarControls controls;

        internal CommandBar(string name)
        {
            controls = new CommandBarControls(this);
            Name = name;
            Enabled = true;
        }

        internal bool IsMenuBar { get; set; }

        public string Name { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }

        public CommandBarControls Controls
        {
            get { return controls; }
        }

        /// <summary>
        /// The first control matching every criterion given (type, id, tag); with Visible true only visible ones, with
        /// Recursive true also those inside pop-up menus. Null when none matches.
        /// </summary>
        public CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible, [Optional] object Recursive)
        {
            foreach (CommandBarControl control in controls)
            {
                if ((!OutlookCollection<CommandBar>.Given(Type) || control.Type == (MsoControlType)Type)
                    && (!OutlookCollection<CommandBar>.Given(Id) || control.Id == Convert.ToInt32(Id))
                    && (!OutlookCollection<CommandBar>.Given(Tag) || control.Tag == (string)Tag)
                    && (!OutlookCollection<CommandBar>.Given(Visible) || !(bool)Visible || control.Visible))
                {
                    return control;
                }
                CommandBarPopup popup = control as CommandBarPopup;
                if (popup != null && OutlookCollection<CommandBar>.Given(Recursive) && (bool)Recursive)
                {
                    CommandBarControl found = popup.CommandBar.FindControl(Type, Id, Tag, Visible, Recursive);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public class CommandBarControls : OutlookCollection<CommandBarControl>
    {
        private readonly CommandBar bar;

        internal CommandBarControls(CommandBar bar)
        {
            this.bar = bar;
        }

        /// <summary>A control found by its caption, the accelerator "&amp;" ignored.</summary>
        protected override string KeyOf(CommandBarControl member)
        {
            return member.Caption == null ? null : member.Caption.Replace("&", string.Empty);
        }

        /// <summary>A new button, pop-up menu or other control, placed before the 1-based position Before (default: last).</summary>
        public CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary)
        {
            MsoControlType type = Given(Type) ? (MsoControlType)Type : MsoControlType.msoControlButton;
            CommandBarControl control = type == MsoControlType.msoControlButton ? new CommandBarButton()
                : type == MsoControlType.msoControlPopup ? new CommandBarPopup() : new CommandBarControl();
            control.Type = type;
            control.Id = Given(Id) ? Convert.ToInt32(Id) : 1;
            control.Parameter = Parameter as string;
            control.Parent = bar;
            lock (list)
            {
                int before = Given(Before) ? Convert.ToInt32(Before) : list.Count + 1;
                list.Insert(Math.Max(0, Math.Min(before - 1, list.Count)), control);
            }
            return control;
        }
    }

    public class CommandBarControl
    {
        internal CommandBarControl()
        {
            Visible = true;
        }

        public MsoControlType Type { get; internal set; }
        public int Id { get; internal set; }
        public string Caption { get; set; }
        public string Tag { get; set; }
        public string Parameter { get; set; }
        public bool Visible { get; set; }

        /// <summary>The bar holding the control.</summary>
        public CommandBar Parent { get; internal set; }

        /// <summary>1-based position on its bar.</summary>
        public int Index
        {
            get { return Parent.Controls.PositionOf(this); }
        }

        public void Delete([Optional] object Temporary)
        {
            Parent.Controls.RemoveMember(this);
        }

        /// <summary>Runs the control as a click does.</summary>
        public virtual void Execute()
        {
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton()
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>Raises Click.</summary>
        public override void Execute()
        {
            // Office runs a built-in button's own action after Click unless a handler sets
            // CancelDefault; these buttons have no action, so the value set is dropped.
            bool cancelDefault = false;
            if (Click != null)
            {
                Click(this, ref cancelDefault);
            }
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        private readonly CommandBar commandBar;

        internal CommandBarPopup()
        {
            commandBar = new CommandBar(null);
        }

        /// <summary>The menu's own bar.</summary>
        public CommandBar CommandBar
        {
            get { return commandBar; }
        }

        public CommandBarControls Controls
        {
            get { return commandBar.Controls; }
        }
    }
}
