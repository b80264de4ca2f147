// Stand-in for SharePoint's permission model: base permissions, role definitions and role assignments.
// A user holds the permissions of the role definitions bound to the assignments naming that user on the securable
// (a list with broken inheritance, else its web); site administrators and the system account hold all.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.SharePoint
{
    [Flags]
    public enum SPBasePermissions : ulong
    {
        EmptyMask = 0x0,
        /// <summary>
        /// This stub defines only part of SharePoint's SPBasePermissions: flags such as
        /// CancelCheckout (0x100) are absent, though FullMask still covers their bits.
        /// </summary>
        ViewListItems = 0x1,
        AddListItems = 0x2,
        EditListItems = 0x4,
        DeleteListItems = 0x8,
        ApproveItems = 0x10,
        OpenItems = 0x20,
        ViewVersions = 0x40,
        DeleteVersions = 0x80,
        ManagePersonalViews = 0x200,
        ManageLists = 0x800,
        ViewFormPages = 0x1000,
        Open = 0x10000,
        ViewPages = 0x20000,
        CreateSSCSite = 0x400000,
        BrowseDirectories = 0x4000000,
        BrowseUserInfo = 0x8000000,
        AddDelPrivateWebParts = 0x10000000,
        UpdatePersonalWebParts = 0x20000000,
        ManageWeb = 0x40000000,
        UseClientIntegration = 0x1000000000,
        UseRemoteAPIs = 0x2000000000,
        CreateAlerts = 0x8000000000,
        EditMyUserInfo = 0x10000000000,
        EnumeratePermissions = 0x4000000000000000,
        FullMask = 0x7FFFFFFFFFFFFFFF
    }

    public enum SPRoleType
    {
        /// <summary>
        /// SharePoint also defines WebDesigner (4), which this stub lacks.
        /// </summary>
        None = 0,
        Guest = 1,
        Reader = 2,
        Contributor = 3,
        Administrator = 5
    }

    public class SPRoleDefinition
    {
        public SPRoleDefinition()
        {
        }

        internal SPRoleDefinition(int id, string name, SPRoleType type, SPBasePermissions permissions)
        {
            Id = id;
            Name = name;
            Type = type;
            BasePermissions = permissions;
            Description = string.Empty;
        }

        public int Id { get; internal set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public SPRoleType Type { get; private set; }

        public SPBasePermissions BasePermissions { get; set; }

        public void Update()
        {
        }
    }

    public class SPRoleDefinitionCollection : IEnumerable<SPRoleDefinition>
    {
        private const SPBasePermissions Read = SPBasePermissions.ViewListItems | SPBasePermissions.OpenItems | SPBasePermissions.ViewVersions
            | SPBasePermissions.ViewFormPages | SPBasePermissions.Open | SPBasePermissions.ViewPages | SPBasePermissions.BrowseUserInfo
            | SPBasePermissions.UseClientIntegration | SPBasePermissions.UseRemoteAPIs | SPBasePermissions.CreateAlerts;

        private const SPBasePermissions Contribute = Read | SPBasePermissions.AddListItems | SPBasePermissions.EditListItems
            | SPBasePermissions.DeleteListItems | SPBasePermissions.DeleteVersions | SPBasePermissions.BrowseDirectories
            | SPBasePermissions.EditMyUserInfo | SPBasePermissions.ManagePersonalViews | SPBasePermissions.AddDelPrivateWebParts
            | SPBasePermissions.UpdatePersonalWebParts;

        private readonly List<SPRoleDefinition> definitions = new List<SPRoleDefinition>();

        internal SPRoleDefinitionCollection()
        {
            definitions.Add(new SPRoleDefinition(1073741829, "Full Control", SPRoleType.Administrator, SPBasePermissions.FullMask));
            definitions.Add(new SPRoleDefinition(1073741827, "Contribute", SPRoleType.Contributor, Contribute));
            definitions.Add(new SPRoleDefinition(1073741826, "Read", SPRoleType.Reader, Read));
            definitions.Add(new SPRoleDefinition(1073741825, "Limited Access", SPRoleType.Guest, SPBasePermissions.Open | SPBasePermissions.BrowseUserInfo));
        }

        public int Count
        {
            get { return definitions.Count; }
        }

        public SPRoleDefinition this[string name]
        {
            get
            {
                foreach (SPRoleDefinition definition in definitions)
                {
                    if (definition.Name == name)
                    {
                        return definition;
                    }
                }
                throw new SPException("Permission level " + name + " cannot be found.");
            }
        }

        public void Add(SPRoleDefinition role)
        {
            role.Id = 1073741830 + definitions.Count;
            definitions.Add(role);
        }

        public IEnumerator<SPRoleDefinition> GetEnumerator()
        {
            return new List<SPRoleDefinition>(definitions).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPRoleDefinitionBindingCollection : List<SPRoleDefinition>
    {
    }

    public class SPRoleAssignment
    {
        private readonly SPRoleDefinitionBindingCollection bindings = new SPRoleDefinitionBindingCollection();

        public SPRoleAssignment(SPUser user)
        {
            Member = user;
        }

        public SPUser Member { get; private set; }

        public SPRoleDefinitionBindingCollection RoleDefinitionBindings
        {
            get { return bindings; }
        }
    }

    public class SPRoleAssignmentCollection : List<SPRoleAssignment>
    {
    }

    internal static class SPPermissions
    {
        public static bool Has(SPSite site, SPRoleAssignmentCollection assignments, string loginName, SPBasePermissions permissions)
        {
            if (loginName == null)
            {
                return false;
            }
            SPUser user = site.Users.Find(loginName);
            if (loginName == SPUser.SystemLoginName || (user != null && user.IsSiteAdmin))
            {
                return true;
            }
            SPBasePermissions granted = SPBasePermissions.EmptyMask;
            foreach (SPRoleAssignment assignment in assignments)
            {
                if (string.Equals(assignment.Member.LoginName, loginName, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (SPRoleDefinition definition in assignment.RoleDefinitionBindings)
                    {
                        granted |= definition.BasePermissions;
                    }
                }
            }
            return (granted & permissions) == permissions;
        }
    }
}
