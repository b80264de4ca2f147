// Stand-in for SharePoint 2010's UserGroup web service (_vti_bin/UserGroup.asmx): the current user's permissions
// on the web and the roles that grant them.
using System;
using System.Globalization;
using System.Web.Services;
using System.Xml;
using Microsoft.SharePoint;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = DirectoryNamespace)]
    [WebServiceBinding(Name = "UserGroupSoap", Namespace = DirectoryNamespace)]
    public class UserGroup : SoapService
    {
        public const string DirectoryNamespace = SoapNamespace + "directory/";

        protected override string Namespace
        {
            get { return DirectoryNamespace; }
        }

        /// <summary>Permissions Value is the user's permission mask on the web (site administrators: the full mask).</summary>
        [WebMethod]
        public XmlNode GetRolesAndPermissionsForCurrentUser()
        {
            SPUser user = Web.CurrentUser;
            ulong mask = 0;
            foreach (SPBasePermissions permission in Enum.GetValues(typeof(SPBasePermissions)))
            {
                if (permission != SPBasePermissions.EmptyMask && Web.DoesUserHavePermissions(permission))
                {
                    mask |= (ulong)permission;
                }
            }
            XmlElement answer = Element("RolesAndPermissions");
            answer.AppendChild(Element("Permissions", "Value", mask.ToString(CultureInfo.InvariantCulture)));
            XmlElement roles = Element("Roles");
            foreach (SPRoleDefinition definition in Web.RoleDefinitions)
            {
                if ((user.IsSiteAdmin && definition.Type == SPRoleType.Administrator) || IsBound(user, definition))
                {
                    // Order and Hidden are fixed here, whereas SharePoint takes them from each
                    // role definition.
                    roles.AppendChild(Element("Role", "ID", definition.Id, "Name", definition.Name, "Description", definition.Description,
                        "Order", "0", "Hidden", "False", "Type", definition.Type, "BasePermissions", (ulong)definition.BasePermissions));
                }
            }
            answer.AppendChild(roles);
            return answer;
        }

        private bool IsBound(SPUser user, SPRoleDefinition definition)
        {
            foreach (SPRoleAssignment assignment in Web.RoleAssignments)
            {
                if (string.Equals(assignment.Member.LoginName, user.LoginName, StringComparison.OrdinalIgnoreCase)
                    && assignment.RoleDefinitionBindings.Contains(definition))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
